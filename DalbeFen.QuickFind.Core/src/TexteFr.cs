/*
 * Supplies the French wording of every text the search palette shows, as overrides of Texte:
 * column headers, tooltips, settings labels, scope names, count lines and error messages. Fixed
 * labels are constant properties, and messages that take a reason, name or path append it
 * unchanged to a fixed sentence. Counts become digits with the invariant culture before the
 * singular or plural wording is picked, and the per-part scope text reuses Projektteil.
 */
using System.Globalization;

namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Französische Texte der Suchpalette.
/// </summary>
public sealed class TexteFr : Texte
{
    public override string SpalteArt => "Partie";
    public override string SpalteTag => "Repère";
    public override string SpalteKlasse => "Classe";
    public override string SpalteGroesse => "Taille";
    public override string SpalteZeichnung => "Dessin";
    public override string SpalteBeschreibung => "Description";
    public override string SpalteTrefferIn => "Trouvé dans";

    public override string HinweisSuchfeld =>
        "Recherche dans tous les champs texte du projet, sans choisir de propriété.";

    public override string PlatzhalterSuchfeld => "Saisir le texte à rechercher";

    public override string HinweisZoom =>
        "Vue lors du saut : 1x remplit l'écran avec l'objet, les valeurs plus petites montrent davantage son environnement.";

    public override string HinweisBereich =>
        "Limite la recherche à une partie du projet ou au dessin ouvert.";

    public override string HinweisKlassenfilter => "Classes affichées dans la liste des résultats.";
    public override string HinweisProjektteilUmschalten => "Afficher ou masquer toute la partie du projet";
    public override string HinweisAktualisieren => "Relire les objets (F5)";
    public override string FilterZuruecksetzen => "Rétablir les valeurs par défaut";
    public override string HinweisEinstellungen => "Paramètres";
    public override string EinstellungTastenkombination => "Raccourci clavier";
    public override string EinstellungKeineTasten => "aucun";

    public override string EinstellungTastenHinweis =>
        "Cliquer pour modifier le raccourci. Ctrl + F est attribué par défaut à l'accrochage aux objets d'AutoCAD.";

    public override string TasteStrg => "Ctrl";
    public override string TasteUmschalt => "Maj";

    /// <summary>
    /// The reason is appended verbatim after the colon, with nothing added after it, so the message
    /// ends however grund ends; IndexFehlgeschlagen, SprungFehlgeschlagen and PaletteNichtGeoeffnet
    /// follow the same pattern.
    /// </summary>
    public override string TastenbelegungFehlgeschlagen(string grund) =>
        "Impossible de modifier le raccourci : " + grund;

    public override string VerweisPluginAnfragen =>
        "Demander un plugin sur www.plugins.example";

    public override string PalettenTitel => "Recherche DalbeFen.de";

    public override string PalettenAnsicht => "Recherche";

    /// <summary>
    /// Only the four named kinds get their own label; every other ProjectPartKind value falls to
    /// "Autres". P&amp;ID and 3D stay untranslated, and Iso and Ortho read the same in French as
    /// the short forms.
    /// </summary>
    public override string Projektteil(ProjectPartKind art) => art switch
    {
        ProjectPartKind.Pid => "P&ID",
        ProjectPartKind.Model => "3D",
        ProjectPartKind.Iso => "Iso",
        ProjectPartKind.Ortho => "Ortho",
        _ => "Autres"
    };

    public override string BereichAktuelleZeichnung => "Dessin actuel";
    public override string BereichProjektdaten => "Données du projet";

    /// <summary>
    /// Built on Projektteil, so it always agrees with the part labels: Iso gives "Données du projet
    /// Iso", and any unnamed kind gives "Données du projet Autres".
    /// </summary>
    public override string BereichProjektteil(ProjectPartKind art) =>
        "Données du projet " + Projektteil(art);

    public override string SuchfeldKlasse => "Classe";

    /// <summary>
    /// French counts 0 and 1 as singular; a capped count is always plural.
    /// </summary>
    public override string Trefferzahl(int anzahl, bool gedeckelt)
    {
        // InvariantCulture keeps the number as plain digits and an ASCII minus sign, whatever the
        // thread culture is.
        var zahl = anzahl.ToString(CultureInfo.InvariantCulture);
        // The cap is checked before zero and always takes the plural: (999, true) gives "999+
        // résultats", and even (0, true) gives "0+ résultats" rather than "Aucun résultat".
        if (gedeckelt) return zahl + "+ résultats";

        // Zero gets its own sentence instead of a number, and 1 is singular. Everything else,
        // negatives included, takes the plural, e.g. 5 gives "5 résultats".
        return anzahl switch
        {
            0 => "Aucun résultat",
            1 => "1 résultat",
            _ => zahl + " résultats"
        };
    }

    /// <summary>
    /// Only counts above 1 take the plural: 1 gives "Saisir au moins 1 caractère." and 3 gives "...
    /// 3 caractères.". A count of 0 or a negative count keeps the singular.
    /// </summary>
    public override string MindestlaengeHinweis(int zeichen) =>
        "Saisir au moins " + zeichen.ToString(CultureInfo.InvariantCulture)
        + (zeichen > 1 ? " caractères." : " caractère.");

    public override string KeinProjektGeoeffnet => "Aucun projet Plant 3D n'est ouvert.";

    public override string KeineZeichnungGeoeffnet => "Aucun dessin n'est ouvert.";

    public override string KeineDurchsuchbarenObjekte =>
        "Le projet ne contient aucun objet consultable.";

    /// <summary>
    /// The quoted scope must stay the same as BereichAktuelleZeichnung.
    /// </summary>
    public override string KeineZeichnungszuordnung =>
        "Aucune affectation de dessin n'a été lue ; la zone « Dessin actuel » reste donc vide.";

    public override string IndexFehlgeschlagen(string grund) =>
        "Impossible de créer l'index du projet : " + grund;

    public override string SprungFehlgeschlagen(string grund) =>
        "Le saut a échoué : " + grund;

    public override string ObjektOhneZeichnung =>
        "Cet objet n'appartient à aucun dessin et ne peut donc pas être atteint.";

    public override string KeineObjektverknuepfungen =>
        "Aucun lien d'objet n'est disponible pour cette partie du projet.";

    public override string ProjektteilNichtGefunden(string name) =>
        "La partie du projet \"" + name + "\" est introuvable.";

    public override string ZeichnungNichtImProjekt(string name) =>
        "Le dessin " + name + " ne fait pas partie du projet ; il n'y a rien à y trouver.";

    public override string ZeichnungNichtGefunden(string pfad) =>
        "Dessin introuvable : " + pfad;

    /// <summary>
    /// Both values are inserted as given: the name inside straight double quotes, and the reason in
    /// parentheses at the very end, after a second sentence.
    /// </summary>
    public override string ZeichnungNichtGeoeffnet(string name, string grund) =>
        $"Impossible d'ouvrir le dessin \"{name}\". " +
        $"Il est peut-être extrait par un autre utilisateur. ({grund})";

    public override string VerknuepfungUnlesbar =>
        "Le lien entre l'enregistrement du projet et l'objet du dessin n'a pas pu être lu.";

    public override string KeinObjektInZeichnung =>
        "Aucun objet du dessin ne correspond à cet enregistrement.";

    public override string ObjektGeloescht =>
        "L'objet de dessin lié n'existe plus ou a été supprimé.";

    public override string KeineZeichenbareEntitaet =>
        "L'objet lié n'est pas une entité dessinable.";

    public override string AusdehnungUnbekannt =>
        "L'étendue de l'objet n'a pas pu être déterminée ; le zoom est impossible.";

    public override string PaletteNichtGeoeffnet(string grund) =>
        "Impossible d'ouvrir la recherche : " + grund;
}
