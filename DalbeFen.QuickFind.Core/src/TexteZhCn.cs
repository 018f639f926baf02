/*
 * Supplies the Simplified Chinese wording of every text the search palette shows, as overrides of
 * Texte, from column headers and tooltips to scope names and error messages. Fixed labels are
 * constant properties, and messages that take a reason, name or path join it unchanged to a fixed
 * sentence. With no plural to choose, the count and minimum-length texts only place
 * invariant-culture digits into fixed phrases; zero results is the one special case.
 */
using System.Globalization;

namespace DalbeFen.QuickFind.Core;

/// <summary>
/// 简体中文 user interface.
/// </summary>
public sealed class TexteZhCn : Texte
{
    public override string SpalteArt => "部分";
    public override string SpalteTag => "位号";
    public override string SpalteKlasse => "类";
    public override string SpalteGroesse => "尺寸";
    public override string SpalteZeichnung => "图形";
    public override string SpalteBeschreibung => "说明";
    public override string SpalteTrefferIn => "匹配位置";

    public override string HinweisSuchfeld => "搜索项目中的所有文字字段，无需选择特性。";
    public override string PlatzhalterSuchfeld => "输入搜索文字";

    public override string HinweisZoom => "跳转时的视图：1x 使对象充满屏幕，数值越小显示的周围范围越大。";

    public override string HinweisBereich => "将搜索限制在一个项目部分或打开的图形中。";

    public override string HinweisKlassenfilter => "结果列表中显示的类。";
    public override string HinweisProjektteilUmschalten => "显示或隐藏整个项目部分";
    public override string HinweisAktualisieren => "重新读取对象 (F5)";
    public override string FilterZuruecksetzen => "重置为默认值";
    public override string HinweisEinstellungen => "设置";
    public override string EinstellungTastenkombination => "快捷键";
    public override string EinstellungKeineTasten => "无";

    public override string EinstellungTastenHinweis => "单击以更改快捷键。Ctrl + F 默认属于 AutoCAD 对象捕捉。";

    public override string TasteStrg => "Ctrl";
    public override string TasteUmschalt => "Shift";

    /// <summary>
    /// The reason follows the full-width colon verbatim with nothing after it, the pattern shared
    /// by every message that takes grund.
    /// </summary>
    public override string TastenbelegungFehlgeschlagen(string grund) =>
        "无法更改快捷键：" + grund;

    public override string VerweisPluginAnfragen => "在 www.plugins.example 上申请插件";

    public override string PalettenTitel => "DalbeFen.de 查找";
    public override string PalettenAnsicht => "查找";

    /// <summary>
    /// P&amp;ID and 3D stay untranslated; any ProjectPartKind value other than the four named reads
    /// "其他".
    /// </summary>
    public override string Projektteil(ProjectPartKind art) => art switch
    {
        ProjectPartKind.Pid => "P&ID",
        ProjectPartKind.Model => "3D",
        ProjectPartKind.Iso => "等轴测",
        ProjectPartKind.Ortho => "正交",
        _ => "其他",
    };

    public override string BereichAktuelleZeichnung => "当前图形";
    public override string BereichProjektdaten => "项目数据";
    /// <summary>
    /// The part label comes first, then the fixed phrase: Iso gives "等轴测 项目数据".
    /// </summary>
    public override string BereichProjektteil(ProjectPartKind art) => Projektteil(art) + " 项目数据";
    public override string SuchfeldKlasse => "类";

    /// <summary>
    /// Chinese has no plural; a capped count reads "999+ 个结果".
    /// </summary>
    public override string Trefferzahl(int anzahl, bool gedeckelt)
    {
        // InvariantCulture keeps plain ASCII digits and minus sign, whatever the thread culture
        // is.
        var zahl = anzahl.ToString(CultureInfo.InvariantCulture);
        // This is tested before zero, so (0, true) gives "0+ 个结果" rather than the no-match text.
        if (gedeckelt) return zahl + "+ 个结果";
        // Every nonzero count, negatives included, is the number plus the counter phrase, e.g. 1
        // gives "1 个结果".
        return anzahl == 0 ? "无匹配项" : zahl + " 个结果";
    }

    public override string MindestlaengeHinweis(int zeichen) =>
        "请至少输入 " + zeichen.ToString(CultureInfo.InvariantCulture) + " 个字符。";

    public override string KeinProjektGeoeffnet => "未打开 Plant 3D 项目。";
    public override string KeineZeichnungGeoeffnet => "未打开图形。";
    public override string KeineDurchsuchbarenObjekte => "此项目不包含可搜索的对象。";

    /// <summary>
    /// The quoted scope name must stay identical to BereichAktuelleZeichnung.
    /// </summary>
    public override string KeineZeichnungszuordnung =>
        "未读取到图形分配；因此搜索范围“当前图形”为空。";

    public override string IndexFehlgeschlagen(string grund) =>
        "无法创建项目索引：" + grund;

    public override string SprungFehlgeschlagen(string grund) =>
        "跳转失败：" + grund;

    public override string ObjektOhneZeichnung =>
        "此对象不属于任何图形，因此无法跳转。";

    public override string KeineObjektverknuepfungen =>
        "此项目部分没有可用的对象链接。";

    /// <summary>
    /// The name sits inside full-width Chinese quotation marks, inserted as given.
    /// </summary>
    public override string ProjektteilNichtGefunden(string name) =>
        "未找到项目部分“" + name + "”。";

    public override string ZeichnungNichtImProjekt(string name) =>
        "图形 " + name + " 不属于该项目，其中没有可查找的内容。";

    public override string ZeichnungNichtGefunden(string pfad) =>
        "未找到图形：" + pfad;

    /// <summary>
    /// The name goes in full-width quotes and the reason in parentheses after the second sentence;
    /// the two parts join with no space.
    /// </summary>
    public override string ZeichnungNichtGeoeffnet(string name, string grund) =>
        $"无法打开图形“{name}”。" +
        $"它可能已被其他用户签出。({grund})";

    public override string VerknuepfungUnlesbar =>
        "无法读取项目记录与图形对象之间的链接。";

    public override string KeinObjektInZeichnung =>
        "图形中没有与此记录对应的对象。";

    public override string ObjektGeloescht =>
        "链接的图形对象已不存在或已被删除。";

    public override string KeineZeichenbareEntitaet =>
        "链接的对象不是可绘制的图元。";

    public override string AusdehnungUnbekannt =>
        "无法确定对象的范围，因此无法缩放。";

    public override string PaletteNichtGeoeffnet(string grund) =>
        "无法打开查找：" + grund;
}
