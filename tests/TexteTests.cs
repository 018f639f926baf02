/*
 * Checks that every Sprache has its own palette and start text classes, named after the language,
 * whose messages agree with each other, and that Russian count texts pick their plural form by the
 * number.
 */
using DalbeFen.QuickFind.Core;
using Xunit;

namespace DalbeFen.QuickFind.Tests;

public sealed class TexteTests
{
    [Theory]
    [InlineData(Sprache.De)]
    [InlineData(Sprache.En)]
    [InlineData(Sprache.Fr)]
    [InlineData(Sprache.Ru)]
    [InlineData(Sprache.Ja)]
    [InlineData(Sprache.Ko)]
    [InlineData(Sprache.ZhCn)]
    public void Each_language_has_its_own_texts_for_palette_and_start(Sprache sprache)
    {
        Sprachwahl.Festlegen(sprache);
        var texte = Sprachwahl.Texte;

        // Festlegen switches both the palette texts and the start texts, each class named after
        // the enum value.
        Assert.Equal("Texte" + sprache, texte.GetType().Name);
        Assert.Equal("Starttexte" + sprache, Starttexte.Aktuell.GetType().Name);
        Assert.Contains(texte.BereichAktuelleZeichnung, texte.KeineZeichnungszuordnung);
        Assert.Contains(texte.Projektteil(ProjectPartKind.Iso), texte.BereichProjektteil(ProjectPartKind.Iso));
        Assert.StartsWith("999+", texte.Trefferzahl(999, true));
        Assert.Contains("2", texte.MindestlaengeHinweis(2));
        Sprachwahl.Festlegen(Sprache.En);
    }

    [Theory]
    [InlineData(1, "1 совпадение")]
    [InlineData(3, "3 совпадения")]
    [InlineData(12, "12 совпадений")]
    [InlineData(22, "22 совпадения")]
    public void Russian_counts_take_the_plural_form_of_their_number(int count, string text)
    {
        // Russian plural by the last digits: 1 takes the singular form, 3 and 22 the few form,
        // while 12, though ending in 2, falls in 11 to 14 and takes the many form.
        Assert.Equal(text, new TexteRu().Trefferzahl(count, false));
    }
}
