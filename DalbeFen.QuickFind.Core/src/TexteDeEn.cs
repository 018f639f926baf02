/*
 * Provides the German and English palette texts. Each member returns a fixed string or builds one
 * from its arguments by concatenation or interpolation. Numbers are formatted with the invariant
 * culture, so counts read the same under any thread culture. Both classes use the same labels for
 * P&ID, 3D, Iso and Ortho and differ only in the generic part label and the surrounding words.
 * Sprachwahl.Fuer creates TexteDe for German and TexteEn for English and for any language without
 * its own case.
 */
using System.Globalization;

namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Deutsche Texte der Suchpalette.
/// </summary>
public sealed class TexteDe : Texte
{
    /// <summary>
    /// These column headers use the same member order as TexteEn. Only the part column differs in
    /// meaning: Art here, Part there.
    /// </summary>
    public override string SpalteArt => "Art";
    public override string SpalteTag => "Tag";
    public override string SpalteKlasse => "Klasse";
    public override string SpalteGroesse => "Größe";
    public override string SpalteZeichnung => "Zeichnung";
    public override string SpalteBeschreibung => "Beschreibung";
    public override string SpalteTrefferIn => "Treffer in";

    public override string HinweisSuchfeld =>
        "Sucht über alle Textfelder des Projekts, ohne Auswahl eines Properties.";

    public override string PlatzhalterSuchfeld => "Suchtext eingeben";

    public override string HinweisZoom =>
        "Ausschnitt beim Sprung: 1x füllt das Objekt, kleinere Werte zeigen mehr Umfeld.";

    public override string HinweisBereich =>
        "Schränkt die Suche auf einen Projektteil oder die geöffnete Zeichnung ein.";

    public override string HinweisKlassenfilter =>
        "Welche Klassen in der Trefferliste erscheinen.";

    public override string HinweisProjektteilUmschalten =>
        "Das ganze Projektteil ein- oder ausblenden";

    public override string HinweisAktualisieren => "Objekte neu einlesen (F5)";
    public override string FilterZuruecksetzen => "Auf Standard zurücksetzen";
    public override string HinweisEinstellungen => "Einstellungen";
    public override string EinstellungTastenkombination => "Tastenkombination";
    public override string EinstellungKeineTasten => "kein Kürzel";

    /// <summary>
    /// Ctrl + F is written out as Strg + F in this sentence. It does not use TasteStrg, so changing
    /// TasteStrg leaves this hint unchanged.
    /// </summary>
    public override string EinstellungTastenHinweis =>
        "Klicken, um die Kombination zu ändern. Strg + F gehört ab Werk dem Objektfang von AutoCAD.";

    public override string TasteStrg => "Strg";
    public override string TasteUmschalt => "Umschalt";

    public override string TastenbelegungFehlgeschlagen(string grund) =>
        "Die Tastenbelegung liess sich nicht ändern: " + grund;

    public override string VerweisPluginAnfragen =>
        "Plugin anfragen auf www.plugins.example";

    public override string PalettenTitel => "DalbeFen.de Suche";

    public override string PalettenAnsicht => "Suche";

    /// <summary>
    /// P&amp;ID, 3D, Iso and Ortho are identical in both languages. Any other ProjectPartKind
    /// becomes Sonstige.
    /// </summary>
    public override string Projektteil(ProjectPartKind art) => art switch
    {
        ProjectPartKind.Pid => "P&ID",
        ProjectPartKind.Model => "3D",
        ProjectPartKind.Iso => "Iso",
        ProjectPartKind.Ortho => "Ortho",
        _ => "Sonstige"
    };

    public override string BereichAktuelleZeichnung => "Aktuelle Zeichnung";
    public override string BereichProjektdaten => "Projektdaten";

    /// <summary>
    /// Joins the part label with a hyphen. For example, Model gives 3D-Projektdaten and Pid gives
    /// P&amp;ID-Projektdaten.
    /// </summary>
    public override string BereichProjektteil(ProjectPartKind art) =>
        Projektteil(art) + "-Projektdaten";

    public override string SuchfeldKlasse => "Klasse";

    /// <summary>
    /// The capped case is checked before the count. For example, anzahl 500 with gedeckelt true
    /// gives 500+ Treffer. With gedeckelt true, anzahl 0 gives 0+ Treffer, not Kein Treffer.
    /// </summary>
    public override string Trefferzahl(int anzahl, bool gedeckelt)
    {
        // The invariant culture keeps the digits and minus sign independent of the thread culture.
        var zahl = anzahl.ToString(CultureInfo.InvariantCulture);
        if (gedeckelt) return zahl + "+ Treffer";

        // German uses Treffer for one and for many. The 1 arm yields the same form as the general
        // arm, and only zero gets its own wording. For example, 7 gives 7 Treffer.
        return anzahl switch
        {
            0 => "Kein Treffer",
            1 => "1 Treffer",
            _ => zahl + " Treffer"
        };
    }

    /// <summary>
    /// With zeichen 3 the text is "Mindestens 3 Zeichen eingeben."
    /// </summary>
    public override string MindestlaengeHinweis(int zeichen) =>
        "Mindestens " + zeichen.ToString(CultureInfo.InvariantCulture) + " Zeichen eingeben.";

    public override string KeinProjektGeoeffnet =>
        "Es ist kein Plant-3D-Projekt geöffnet.";

    public override string KeineZeichnungGeoeffnet => "Es ist keine Zeichnung geöffnet.";

    public override string KeineDurchsuchbarenObjekte =>
        "Das Projekt enthält keine durchsuchbaren Objekte.";

    /// <summary>
    /// German low and high quotation marks enclose the scope name. The name inside matches
    /// BereichAktuelleZeichnung.
    /// </summary>
    public override string KeineZeichnungszuordnung =>
        "Keine Zeichnungszuordnung gelesen; der Suchbereich „Aktuelle Zeichnung“ bleibt deshalb leer.";

    public override string IndexFehlgeschlagen(string grund) =>
        "Der Projektindex konnte nicht aufgebaut werden: " + grund;

    public override string SprungFehlgeschlagen(string grund) =>
        "Der Sprung ist fehlgeschlagen: " + grund;

    public override string ObjektOhneZeichnung =>
        "Dieses Objekt ist keiner Zeichnung zugeordnet und kann deshalb nicht angesprungen werden.";

    public override string KeineObjektverknuepfungen =>
        "Für diesen Projektteil sind keine Objektverknüpfungen verfügbar.";

    /// <summary>
    /// The part name is enclosed in straight double quotes, which are escaped inside the literal.
    /// </summary>
    public override string ProjektteilNichtGefunden(string name) =>
        "Der Projektteil \"" + name + "\" wurde nicht gefunden.";

    public override string ZeichnungNichtImProjekt(string name) =>
        "Die Zeichnung " + name + " gehört nicht zum Projekt; in ihr ist nichts zu finden.";

    public override string ZeichnungNichtGefunden(string pfad) =>
        "Die Zeichnung wurde nicht gefunden: " + pfad;

    /// <summary>
    /// Two interpolated strings are joined with +. The name is quoted in the first, and the reason
    /// closes the second in parentheses. For example, name A and reason X gives a text ending in
    /// "(X)".
    /// </summary>
    public override string ZeichnungNichtGeoeffnet(string name, string grund) =>
        $"Die Zeichnung \"{name}\" konnte nicht geöffnet werden. " +
        $"Möglicherweise ist sie von einem anderen Anwender ausgecheckt. ({grund})";

    public override string VerknuepfungUnlesbar =>
        "Die Verknüpfung zwischen Projektdatensatz und Zeichnungsobjekt konnte nicht gelesen werden.";

    public override string KeinObjektInZeichnung =>
        "Zu diesem Datensatz existiert kein Objekt in der Zeichnung.";

    public override string ObjektGeloescht =>
        "Das verknüpfte Zeichnungsobjekt existiert nicht mehr oder wurde gelöscht.";

    public override string KeineZeichenbareEntitaet =>
        "Das verknüpfte Objekt ist keine zeichenbare Entität.";

    public override string AusdehnungUnbekannt =>
        "Die Ausdehnung des Objekts konnte nicht ermittelt werden; ein Zoom ist nicht möglich.";

    public override string PaletteNichtGeoeffnet(string grund) =>
        "Die Suche konnte nicht geöffnet werden: " + grund;
}

/// <summary>
/// Englische Texte der Suchpalette.
/// </summary>
public sealed class TexteEn : Texte
{
    /// <summary>
    /// The English column headers, in the same order as in TexteDe.
    /// </summary>
    public override string SpalteArt => "Part";
    public override string SpalteTag => "Tag";
    public override string SpalteKlasse => "Class";
    public override string SpalteGroesse => "Size";
    public override string SpalteZeichnung => "Drawing";
    public override string SpalteBeschreibung => "Description";
    public override string SpalteTrefferIn => "Matched in";

    public override string HinweisSuchfeld =>
        "Searches every text field in the project, with no property to pick.";

    public override string PlatzhalterSuchfeld => "Enter search text";

    public override string HinweisZoom =>
        "View on jump: 1x fills the screen with the object, smaller values show more of its surroundings.";

    public override string HinweisBereich =>
        "Limits the search to one project part or to the open drawing.";

    public override string HinweisKlassenfilter => "Which classes appear in the result list.";
    public override string HinweisProjektteilUmschalten => "Show or hide the whole project part";
    public override string HinweisAktualisieren => "Read objects again (F5)";
    public override string FilterZuruecksetzen => "Reset to defaults";
    public override string HinweisEinstellungen => "Settings";
    public override string EinstellungTastenkombination => "Shortcut";
    public override string EinstellungKeineTasten => "none";

    public override string EinstellungTastenHinweis =>
        "Click to change the shortcut. Ctrl + F belongs to AutoCAD object snap by default.";

    public override string TasteStrg => "Ctrl";
    public override string TasteUmschalt => "Shift";

    public override string TastenbelegungFehlgeschlagen(string grund) =>
        "The shortcut could not be changed: " + grund;

    public override string VerweisPluginAnfragen =>
        "Request a plugin at www.plugins.example";

    public override string PalettenTitel => "DalbeFen.de Find";

    public override string PalettenAnsicht => "Find";

    /// <summary>
    /// Uses the same labels as TexteDe except the fallback, which is Other.
    /// </summary>
    public override string Projektteil(ProjectPartKind art) => art switch
    {
        ProjectPartKind.Pid => "P&ID",
        ProjectPartKind.Model => "3D",
        ProjectPartKind.Iso => "Iso",
        ProjectPartKind.Ortho => "Ortho",
        _ => "Other"
    };

    public override string BereichAktuelleZeichnung => "Current drawing";
    public override string BereichProjektdaten => "Project data";

    /// <summary>
    /// Joins with a space instead of a hyphen. For example, Iso gives "Iso project data" and Pid
    /// gives "P&amp;ID project data".
    /// </summary>
    public override string BereichProjektteil(ProjectPartKind art) =>
        Projektteil(art) + " project data";

    public override string SuchfeldKlasse => "Class";

    /// <summary>
    /// The capped case comes first, as in TexteDe, so 1000 capped gives "1000+ matches". Otherwise
    /// 0 gives "No matches", 1 gives "1 match" and 2 gives "2 matches".
    /// </summary>
    public override string Trefferzahl(int anzahl, bool gedeckelt)
    {
        // Formats with the invariant culture, as in TexteDe, so the digits do not follow the
        // thread culture.
        var zahl = anzahl.ToString(CultureInfo.InvariantCulture);
        if (gedeckelt) return zahl + "+ matches";

        return anzahl switch
        {
            0 => "No matches",
            1 => "1 match",
            _ => zahl + " matches"
        };
    }

    /// <summary>
    /// With zeichen 2 the text is "Enter at least 2 characters." The noun stays "characters"
    /// whatever the number.
    /// </summary>
    public override string MindestlaengeHinweis(int zeichen) =>
        "Enter at least " + zeichen.ToString(CultureInfo.InvariantCulture) + " characters.";

    public override string KeinProjektGeoeffnet =>
        "No Plant 3D project is open.";

    public override string KeineZeichnungGeoeffnet => "No drawing is open.";

    public override string KeineDurchsuchbarenObjekte =>
        "The project contains no searchable objects.";

    /// <summary>
    /// Straight double quotes, escaped in the literal, enclose the scope name. The German text uses
    /// „ and “ here.
    /// </summary>
    public override string KeineZeichnungszuordnung =>
        "No drawing assignments were read; the scope \"Current drawing\" stays empty.";

    public override string IndexFehlgeschlagen(string grund) =>
        "The project index could not be built: " + grund;

    public override string SprungFehlgeschlagen(string grund) =>
        "The jump failed: " + grund;

    public override string ObjektOhneZeichnung =>
        "This object belongs to no drawing and therefore cannot be jumped to.";

    public override string KeineObjektverknuepfungen =>
        "No object links are available for this project part.";

    public override string ProjektteilNichtGefunden(string name) =>
        "The project part \"" + name + "\" was not found.";

    public override string ZeichnungNichtImProjekt(string name) =>
        "The drawing " + name + " is not part of the project; there is nothing to find in it.";

    public override string ZeichnungNichtGefunden(string pfad) =>
        "The drawing was not found: " + pfad;

    /// <summary>
    /// Follows the German structure: the name in quotes, a fixed sentence about a possible
    /// checkout, and the reason in parentheses at the end.
    /// </summary>
    public override string ZeichnungNichtGeoeffnet(string name, string grund) =>
        $"The drawing \"{name}\" could not be opened. " +
        $"It may be checked out by another user. ({grund})";

    public override string VerknuepfungUnlesbar =>
        "The link between the project record and the drawing object could not be read.";

    public override string KeinObjektInZeichnung =>
        "No object exists in the drawing for this record.";

    public override string ObjektGeloescht =>
        "The linked drawing object no longer exists or was deleted.";

    public override string KeineZeichenbareEntitaet =>
        "The linked object is not a drawable entity.";

    public override string AusdehnungUnbekannt =>
        "The extents of the object could not be determined; zooming is not possible.";

    /// <summary>
    /// The reason is appended after the colon exactly as passed in.
    /// </summary>
    public override string PaletteNichtGeoeffnet(string grund) =>
        "Find could not be opened: " + grund;
}
