/*
 * Supplies the Russian wording of every text the search palette shows, as overrides of Texte:
 * column headers, tooltips, settings, scope names, count lines and error messages. Fixed labels
 * are constant properties, and messages that take a reason, name or path join it unchanged to a
 * fixed sentence. Both count texts turn the number into invariant-culture digits. The private Form
 * helper then picks the grammatical form from the last one and last two digits, so Trefferzahl and
 * MindestlaengeHinweis share one plural rule.
 */
using System.Globalization;

namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Russische Texte der Suchpalette.
/// </summary>
public sealed class TexteRu : Texte
{
    public override string SpalteArt => "Часть";
    public override string SpalteTag => "Тег";
    public override string SpalteKlasse => "Класс";
    public override string SpalteGroesse => "Размер";
    public override string SpalteZeichnung => "Чертеж";
    public override string SpalteBeschreibung => "Описание";
    public override string SpalteTrefferIn => "Найдено в";

    public override string HinweisSuchfeld =>
        "Ищет во всех текстовых полях проекта, без выбора свойства.";

    public override string PlatzhalterSuchfeld => "Введите текст для поиска";

    public override string HinweisZoom =>
        "Вид при переходе: 1x заполняет экран объектом, меньшие значения показывают больше окружения.";

    public override string HinweisBereich =>
        "Ограничивает поиск одной частью проекта или открытым чертежом.";

    public override string HinweisKlassenfilter => "Какие классы показываются в списке результатов.";
    public override string HinweisProjektteilUmschalten => "Показать или скрыть всю часть проекта";
    public override string HinweisAktualisieren => "Перечитать объекты (F5)";
    public override string FilterZuruecksetzen => "Сбросить по умолчанию";
    public override string HinweisEinstellungen => "Настройки";
    public override string EinstellungTastenkombination => "Сочетание клавиш";
    public override string EinstellungKeineTasten => "нет";

    public override string EinstellungTastenHinweis =>
        "Нажмите, чтобы изменить сочетание. Ctrl + F по умолчанию занято объектной привязкой AutoCAD.";

    public override string TasteStrg => "Ctrl";
    public override string TasteUmschalt => "Shift";

    public override string TastenbelegungFehlgeschlagen(string grund) =>
        "Не удалось изменить сочетание клавиш: " + grund;

    public override string VerweisPluginAnfragen =>
        "Запросить плагин на www.plugins.example";

    public override string PalettenTitel => "Поиск DalbeFen.de";

    public override string PalettenAnsicht => "Поиск";

    /// <summary>
    /// The four named kinds get a label, with P&amp;ID and 3D untranslated; any other
    /// ProjectPartKind value reads "Прочее".
    /// </summary>
    public override string Projektteil(ProjectPartKind art) => art switch
    {
        ProjectPartKind.Pid => "P&ID",
        ProjectPartKind.Model => "3D",
        ProjectPartKind.Iso => "Изо",
        ProjectPartKind.Ortho => "Орто",
        _ => "Прочее"
    };

    public override string BereichAktuelleZeichnung => "Текущий чертеж";
    public override string BereichProjektdaten => "Данные проекта";

    /// <summary>
    /// Built on Projektteil, so Iso gives "Данные проекта Изо" and an unnamed kind gives "Данные
    /// проекта Прочее".
    /// </summary>
    public override string BereichProjektteil(ProjectPartKind art) =>
        "Данные проекта " + Projektteil(art);

    public override string SuchfeldKlasse => "Класс";

    /// <summary>
    /// Russian plural: 1, 21 … take "совпадение", 2 to 4, 22 to 24 … "совпадения", all others,
    /// 11 to 14 included, "совпадений". A capped count reads as "999+ совпадений".
    /// </summary>
    public override string Trefferzahl(int anzahl, bool gedeckelt)
    {
        // InvariantCulture keeps plain ASCII digits and minus sign, whatever the thread culture
        // is.
        var zahl = anzahl.ToString(CultureInfo.InvariantCulture);
        // The cap is tested first and always uses the "many" form: (999, true) gives "999+
        // совпадений", and (0, true) gives "0+ совпадений", not the no-match text.
        if (gedeckelt) return zahl + "+ совпадений";
        // Zero is handled here rather than by Form, which would map it to the "many" ending and
        // give "0 совпадений".
        if (anzahl == 0) return "Нет совпадений";

        // Form looks at n % 10 and n % 100. 1 and 21 give 0 (" совпадение"); 2, 3 and 22 give 1 ("
        // совпадения"). 5, 11, 12 and 112 give 2 (" совпадений"), because 11 to 14 are excluded
        // from both earlier arms. A negative count has a negative remainder, so -1 also falls to
        // the last arm.
        return zahl + (Form(anzahl) switch
        {
            0 => " совпадение",
            1 => " совпадения",
            _ => " совпадений"
        });
    }

    /// <summary>
    /// "не менее" takes the genitive: 1, 21 … "символа", all others "символов".
    /// </summary>
    public override string MindestlaengeHinweis(int zeichen) =>
        "Введите не менее " + zeichen.ToString(CultureInfo.InvariantCulture)
        + (Form(zeichen) == 0 ? " символа." : " символов.");

    public override string KeinProjektGeoeffnet => "Нет открытого проекта Plant 3D.";

    public override string KeineZeichnungGeoeffnet => "Нет открытого чертежа.";

    public override string KeineDurchsuchbarenObjekte =>
        "Проект не содержит объектов для поиска.";

    /// <summary>
    /// The quoted scope must stay the same as BereichAktuelleZeichnung.
    /// </summary>
    public override string KeineZeichnungszuordnung =>
        "Привязки к чертежам не прочитаны; область «Текущий чертеж» поэтому остается пустой.";

    /// <summary>
    /// The reason is appended verbatim after the colon with nothing after it, like the other
    /// messages that take grund.
    /// </summary>
    public override string IndexFehlgeschlagen(string grund) =>
        "Не удалось построить индекс проекта: " + grund;

    public override string SprungFehlgeschlagen(string grund) =>
        "Не удалось перейти: " + grund;

    public override string ObjektOhneZeichnung =>
        "Этот объект не относится ни к одному чертежу, поэтому к нему нельзя перейти.";

    public override string KeineObjektverknuepfungen =>
        "Для этой части проекта нет связей объектов.";

    public override string ProjektteilNichtGefunden(string name) =>
        "Часть проекта \"" + name + "\" не найдена.";

    public override string ZeichnungNichtImProjekt(string name) =>
        "Чертеж " + name + " не входит в проект; в нем нечего искать.";

    public override string ZeichnungNichtGefunden(string pfad) =>
        "Чертеж не найден: " + pfad;

    /// <summary>
    /// Both values are inserted as given: the name in straight double quotes, and the reason in
    /// parentheses at the end of the second sentence.
    /// </summary>
    public override string ZeichnungNichtGeoeffnet(string name, string grund) =>
        $"Не удалось открыть чертеж \"{name}\". " +
        $"Возможно, он взят на изменение другим пользователем. ({grund})";

    public override string VerknuepfungUnlesbar =>
        "Не удалось прочитать связь между записью проекта и объектом чертежа.";

    public override string KeinObjektInZeichnung =>
        "Для этой записи в чертеже нет объекта.";

    public override string ObjektGeloescht =>
        "Связанный объект чертежа больше не существует или был удален.";

    public override string KeineZeichenbareEntitaet =>
        "Связанный объект не является графическим примитивом.";

    public override string AusdehnungUnbekannt =>
        "Не удалось определить габариты объекта; масштабирование невозможно.";

    public override string PaletteNichtGeoeffnet(string grund) =>
        "Не удалось открыть поиск: " + grund;

    /// <summary>0 for the "one" form, 1 for "few", 2 for "many".</summary>
    private static int Form(int anzahl) =>
        (anzahl % 10, anzahl % 100) switch
        {
            (1, not 11) => 0,
            (>= 2 and <= 4, < 12 or > 14) => 1,
            _ => 2
        };
}
