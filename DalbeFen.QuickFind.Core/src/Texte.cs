/*
 * Keeps the palette language as shared static state. Sprachwahl holds the current Sprache and a
 * matching Texte instance, both starting as English. Texte declares every caption, hint and
 * message the search palette shows. Festlegen replaces both and then passes the language to
 * Starttexte.Festlegen, which keeps palette and startup texts in step. Messages that carry values
 * are abstract methods taking those values as arguments, so each language sets its own word order
 * around them.
 */
namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Wählt die Texte der Oberfläche nach Sprache.
/// </summary>
/// <remarks>
/// <see cref="Festlegen"/> setzt zugleich die <see cref="Starttexte"/>.
/// </remarks>
public static class Sprachwahl
{
    /// <summary>
    /// Die wirksame Sprache.
    /// </summary>
    public static Sprache Aktuelle { get; private set; } = Sprache.En;

    /// <summary>
    /// Die Texte der wirksamen Sprache.
    /// </summary>
    public static Texte Texte { get; private set; } = Fuer(Sprache.En);

    /// <summary>
    /// Each call builds new Texte and Starttexte objects. A reference to Texte taken before the
    /// call keeps showing the old language.
    /// </summary>
    public static void Festlegen(Sprache sprache)
    {
        Aktuelle = sprache;
        Texte = Fuer(sprache);
        Starttexte.Festlegen(sprache);
    }

    /// <summary>
    /// Uses the same mapping as Starttexte.Fuer. The discard arm covers Sprache.En and any unlisted
    /// value, so an unknown language gets English texts.
    /// </summary>
    public static Texte Fuer(Sprache sprache) => sprache switch
    {
        Sprache.De => new TexteDe(),
        Sprache.Fr => new TexteFr(),
        Sprache.Ru => new TexteRu(),
        Sprache.Ja => new TexteJa(),
        Sprache.Ko => new TexteKo(),
        Sprache.ZhCn => new TexteZhCn(),
        _ => new TexteEn()
    };
}

/// <summary>
/// Die Texte der Suchpalette in einer Sprache.
/// </summary>
public abstract class Texte
{
    public abstract string SpalteArt { get; }
    public abstract string SpalteTag { get; }
    public abstract string SpalteKlasse { get; }
    public abstract string SpalteGroesse { get; }
    public abstract string SpalteZeichnung { get; }
    public abstract string SpalteBeschreibung { get; }
    public abstract string SpalteTrefferIn { get; }

    public abstract string HinweisSuchfeld { get; }
    public abstract string PlatzhalterSuchfeld { get; }
    public abstract string HinweisZoom { get; }
    public abstract string HinweisBereich { get; }
    public abstract string HinweisKlassenfilter { get; }
    public abstract string HinweisProjektteilUmschalten { get; }
    public abstract string HinweisAktualisieren { get; }
    public abstract string FilterZuruecksetzen { get; }
    public abstract string HinweisEinstellungen { get; }
    public abstract string EinstellungTastenkombination { get; }
    public abstract string EinstellungKeineTasten { get; }
    public abstract string EinstellungTastenHinweis { get; }
    public abstract string TasteStrg { get; }
    public abstract string TasteUmschalt { get; }

    /// <summary>
    /// In the German and English classes, the reason is appended after a fixed sentence and a
    /// colon.
    /// </summary>
    public abstract string TastenbelegungFehlgeschlagen(string grund);

    public abstract string VerweisPluginAnfragen { get; }
    public abstract string PalettenTitel { get; }
    public abstract string PalettenAnsicht { get; }

    /// <summary>
    /// Gives the short label of a project part. In German and English, BereichProjektteil builds
    /// its scope label from it, and kinds without their own case get a generic label.
    /// </summary>
    public abstract string Projektteil(ProjectPartKind art);

    public abstract string BereichAktuelleZeichnung { get; }
    public abstract string BereichProjektdaten { get; }

    public abstract string BereichProjektteil(ProjectPartKind art);

    public abstract string SuchfeldKlasse { get; }

    /// <summary>
    /// gedeckelt marks a count that stopped at a limit. The German and English versions then append
    /// a plus sign and skip the zero and singular wording.
    /// </summary>
    public abstract string Trefferzahl(int anzahl, bool gedeckelt);
    /// <summary>
    /// The implementations format the character count with the invariant culture and put it inside
    /// a fixed sentence.
    /// </summary>
    public abstract string MindestlaengeHinweis(int zeichen);

    public abstract string KeinProjektGeoeffnet { get; }
    public abstract string KeineZeichnungGeoeffnet { get; }
    public abstract string KeineDurchsuchbarenObjekte { get; }
    public abstract string KeineZeichnungszuordnung { get; }

    public abstract string IndexFehlgeschlagen(string grund);
    public abstract string SprungFehlgeschlagen(string grund);

    public abstract string ObjektOhneZeichnung { get; }
    public abstract string KeineObjektverknuepfungen { get; }

    public abstract string ProjektteilNichtGefunden(string name);
    public abstract string ZeichnungNichtImProjekt(string name);
    public abstract string ZeichnungNichtGefunden(string pfad);
    /// <summary>
    /// In German and English, the name appears in quotes and the reason in parentheses at the end.
    /// </summary>
    public abstract string ZeichnungNichtGeoeffnet(string name, string grund);

    public abstract string VerknuepfungUnlesbar { get; }
    public abstract string KeinObjektInZeichnung { get; }
    public abstract string ObjektGeloescht { get; }
    public abstract string KeineZeichenbareEntitaet { get; }
    public abstract string AusdehnungUnbekannt { get; }

    public abstract string PaletteNichtGeoeffnet(string grund);
}
