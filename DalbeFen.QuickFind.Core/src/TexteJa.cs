/*
 * Supplies the Japanese wording of every text the search palette shows, as overrides of Texte,
 * from column headers and tooltips to scope names and error messages. Fixed labels are constant
 * properties, and messages that take a reason, name or path join it unchanged to a fixed sentence.
 * Japanese marks no plural, so the count and minimum-length texts only put invariant-culture
 * digits before a fixed counter or phrase; zero results is the one case with its own wording.
 */
using System.Globalization;

namespace DalbeFen.QuickFind.Core;

/// <summary>
/// 日本語 user interface.
/// </summary>
public sealed class TexteJa : Texte
{
    public override string SpalteArt => "パート";
    public override string SpalteTag => "タグ";
    public override string SpalteKlasse => "クラス";
    public override string SpalteGroesse => "サイズ";
    public override string SpalteZeichnung => "図面";
    public override string SpalteBeschreibung => "説明";
    public override string SpalteTrefferIn => "一致箇所";

    public override string HinweisSuchfeld => "プロパティを選ばずに、プロジェクトのすべてのテキスト フィールドを検索します。";
    public override string PlatzhalterSuchfeld => "検索テキストを入力";

    public override string HinweisZoom => "ジャンプ時の表示: 1x ではオブジェクトが画面いっぱいに表示され、値が小さいほど周囲が広く表示されます。";

    public override string HinweisBereich => "検索をプロジェクトの 1 つのパートまたは開いている図面に限定します。";

    public override string HinweisKlassenfilter => "結果リストに表示するクラスです。";
    public override string HinweisProjektteilUmschalten => "プロジェクト パート全体の表示/非表示";
    public override string HinweisAktualisieren => "オブジェクトを再読み込み (F5)";
    public override string FilterZuruecksetzen => "既定値にリセット";
    public override string HinweisEinstellungen => "設定";
    public override string EinstellungTastenkombination => "ショートカット キー";
    public override string EinstellungKeineTasten => "なし";

    public override string EinstellungTastenHinweis => "クリックしてショートカットを変更します。Ctrl + F は既定で AutoCAD のオブジェクト スナップに割り当てられています。";

    public override string TasteStrg => "Ctrl";
    public override string TasteUmschalt => "Shift";

    /// <summary>
    /// The reason follows the colon verbatim, with nothing added after it; the other failure
    /// messages that take grund follow the same pattern.
    /// </summary>
    public override string TastenbelegungFehlgeschlagen(string grund) =>
        "ショートカットを変更できませんでした: " + grund;

    public override string VerweisPluginAnfragen => "www.plugins.example でプラグインをリクエスト";

    public override string PalettenTitel => "DalbeFen.de 検索";
    public override string PalettenAnsicht => "検索";

    /// <summary>
    /// The four named kinds get their own label, with P&amp;ID and 3D left untranslated; any other
    /// ProjectPartKind value reads "その他".
    /// </summary>
    public override string Projektteil(ProjectPartKind art) => art switch
    {
        ProjectPartKind.Pid => "P&ID",
        ProjectPartKind.Model => "3D",
        ProjectPartKind.Iso => "アイソメ",
        ProjectPartKind.Ortho => "オルソ",
        _ => "その他",
    };

    public override string BereichAktuelleZeichnung => "現在の図面";
    public override string BereichProjektdaten => "プロジェクト データ";
    /// <summary>
    /// The part label comes first, then the fixed phrase: Iso gives "アイソメ プロジェクト データ", and an
    /// unnamed kind gives "その他 プロジェクト データ".
    /// </summary>
    public override string BereichProjektteil(ProjectPartKind art) => Projektteil(art) + " プロジェクト データ";
    public override string SuchfeldKlasse => "クラス";

    /// <summary>
    /// Japanese has no plural; the counter 件 follows the number, and a capped count reads "999+ 件".
    /// </summary>
    public override string Trefferzahl(int anzahl, bool gedeckelt)
    {
        // InvariantCulture keeps plain ASCII digits and minus sign, whatever the thread culture
        // is.
        var zahl = anzahl.ToString(CultureInfo.InvariantCulture);
        // This is checked before zero, so a capped count never gets the no-match text: (0, true)
        // gives "0+ 件".
        if (gedeckelt) return zahl + "+ 件";
        // Zero has its own phrase; every other count, 1 and negatives included, is the number
        // followed by the counter, e.g. 1 gives "1 件".
        return anzahl == 0 ? "一致なし" : zahl + " 件";
    }

    /// <summary>
    /// The count only precedes a fixed phrase, so 1 and 5 differ only in the digit: 5 gives "5
    /// 文字以上入力してください。".
    /// </summary>
    public override string MindestlaengeHinweis(int zeichen) =>
        zeichen.ToString(CultureInfo.InvariantCulture) + " 文字以上入力してください。";

    public override string KeinProjektGeoeffnet => "Plant 3D プロジェクトが開かれていません。";
    public override string KeineZeichnungGeoeffnet => "図面が開かれていません。";
    public override string KeineDurchsuchbarenObjekte => "このプロジェクトには検索可能なオブジェクトがありません。";

    /// <summary>
    /// The quoted scope name must stay identical to BereichAktuelleZeichnung.
    /// </summary>
    public override string KeineZeichnungszuordnung =>
        "図面の割り当てを読み取れませんでした。検索範囲「現在の図面」は空のままです。";

    public override string IndexFehlgeschlagen(string grund) =>
        "プロジェクトのインデックスを作成できませんでした: " + grund;

    public override string SprungFehlgeschlagen(string grund) =>
        "ジャンプできませんでした: " + grund;

    public override string ObjektOhneZeichnung =>
        "このオブジェクトはどの図面にも属していないため、ジャンプできません。";

    public override string KeineObjektverknuepfungen =>
        "このプロジェクト パートで使用できるオブジェクト リンクはありません。";

    public override string ProjektteilNichtGefunden(string name) =>
        "プロジェクト パート \"" + name + "\" が見つかりませんでした。";

    public override string ZeichnungNichtImProjekt(string name) =>
        "図面 " + name + " はプロジェクトに属していないため、検索対象がありません。";

    public override string ZeichnungNichtGefunden(string pfad) =>
        "図面が見つかりませんでした: " + pfad;

    /// <summary>
    /// The two interpolated sentences are joined with no space between them. The name sits in
    /// straight double quotes and the reason in parentheses at the end.
    /// </summary>
    public override string ZeichnungNichtGeoeffnet(string name, string grund) =>
        $"図面 \"{name}\" を開けませんでした。" +
        $"他のユーザーがチェックアウトしている可能性があります。({grund})";

    public override string VerknuepfungUnlesbar =>
        "プロジェクト レコードと図面オブジェクトのリンクを読み取れませんでした。";

    public override string KeinObjektInZeichnung =>
        "このレコードに対応するオブジェクトが図面にありません。";

    public override string ObjektGeloescht =>
        "リンクされた図面オブジェクトは存在しないか、削除されています。";

    public override string KeineZeichenbareEntitaet =>
        "リンクされたオブジェクトは作図可能な図形ではありません。";

    public override string AusdehnungUnbekannt =>
        "オブジェクトの範囲を特定できないため、ズームできません。";

    public override string PaletteNichtGeoeffnet(string grund) =>
        "検索を開けませんでした: " + grund;
}
