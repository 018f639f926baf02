/*
 * Supplies the Korean texts for the Texte base class: fixed labels for columns, tooltips,
 * settings, search scopes and messages, plus a few methods that build a sentence from
 * caller-supplied values. The methods only concatenate or interpolate, so any reason, name or path
 * passed in appears in the output unchanged, and counts are formatted with the invariant culture.
 */
namespace DalbeFen.QuickFind.Core;

/// <summary>
/// 한국어 (Hangul) user interface.
/// </summary>
public sealed class TexteKo : Texte
{
    public override string SpalteArt => "구분";
    public override string SpalteTag => "태그";
    public override string SpalteKlasse => "클래스";
    public override string SpalteGroesse => "크기";
    public override string SpalteZeichnung => "도면";
    public override string SpalteBeschreibung => "설명";
    public override string SpalteTrefferIn => "일치 항목";

    public override string HinweisSuchfeld => "특성을 선택하지 않고 프로젝트의 모든 텍스트 필드를 검색합니다.";
    public override string PlatzhalterSuchfeld => "검색할 텍스트 입력";

    public override string HinweisZoom => "이동 시 화면 범위: 1x는 객체가 화면에 가득 차고, 값이 작을수록 주변이 넓게 표시됩니다.";

    public override string HinweisBereich => "검색 범위를 프로젝트의 한 부분 또는 열려 있는 도면으로 제한합니다.";

    public override string HinweisKlassenfilter => "결과 목록에 표시할 클래스입니다.";

    public override string HinweisProjektteilUmschalten => "프로젝트 부분 전체를 표시하거나 숨기기";

    public override string HinweisAktualisieren => "객체 다시 읽기 (F5)";

    public override string FilterZuruecksetzen => "기본값으로 재설정";

    public override string HinweisEinstellungen => "설정";

    public override string EinstellungTastenkombination => "단축키";

    public override string EinstellungKeineTasten => "없음";

    public override string EinstellungTastenHinweis => "클릭하여 단축키를 변경합니다. Ctrl + F는 기본적으로 AutoCAD 객체 스냅에 지정되어 있습니다.";

    public override string TasteStrg => "Ctrl";

    public override string TasteUmschalt => "Shift";

    /// <summary>
    /// The caller's reason follows the colon as given, unescaped and untranslated; this pattern
    /// repeats for the index, jump and palette failure messages below.
    /// </summary>
    public override string TastenbelegungFehlgeschlagen(string grund) =>
        "단축키를 변경하지 못했습니다: " + grund;

    public override string VerweisPluginAnfragen => "www.toolportal.example에서 플러그인 요청";

    public override string PalettenTitel => "ToolPortal.example 검색";
    public override string PalettenAnsicht => "검색";
    /// <summary>
    /// Any enum value without its own case, including one added later, falls back to the generic
    /// label rather than throwing.
    /// </summary>
    public override string Projektteil(ProjectPartKind art) => art switch
    {
        ProjectPartKind.Pid => "P&ID",
        ProjectPartKind.Model => "3D",
        ProjectPartKind.Iso => "등각",
        ProjectPartKind.Ortho => "직교",
        _ => "기타",
    };
    public override string BereichAktuelleZeichnung => "현재 도면";
    public override string BereichProjektdaten => "프로젝트 데이터";
    /// <summary>
    /// The scope label is built on Projektteil, so a new project-part kind needs a case only there;
    /// for example, Iso yields the isometric label followed by the project-data suffix.
    /// </summary>
    public override string BereichProjektteil(ProjectPartKind art) => Projektteil(art) + " 프로젝트 데이터";
    public override string SuchfeldKlasse => "클래스";

    /// <summary>
    /// The capped flag is checked before zero, so (0, true) gives "0+개" rather than the no-match
    /// text; (250, true) gives "250+개", (3, false) gives "3개", and (0, false) gives "일치 없음".
    /// </summary>
    public override string Trefferzahl(int anzahl, bool gedeckelt)
    {
        // Invariant formatting keeps the number independent of the thread's current culture.
        var zahl = anzahl.ToString(System.Globalization.CultureInfo.InvariantCulture);
        if (gedeckelt) return zahl + "+개";
        return anzahl == 0 ? "일치 없음" : zahl + "개";
    }

    /// <summary>
    /// The count is placed before a fixed suffix, so 3 yields "3자 이상 입력하십시오.".
    /// </summary>
    public override string MindestlaengeHinweis(int zeichen) =>
        zeichen.ToString(System.Globalization.CultureInfo.InvariantCulture) + "자 이상 입력하십시오.";

    public override string KeinProjektGeoeffnet => "열려 있는 Plant 3D 프로젝트가 없습니다.";
    public override string KeineZeichnungGeoeffnet => "열려 있는 도면이 없습니다.";
    public override string KeineDurchsuchbarenObjekte => "이 프로젝트에는 검색할 수 있는 객체가 없습니다.";

    public override string KeineZeichnungszuordnung =>
        "도면 지정을 읽지 못했습니다. 검색 범위 \"현재 도면\"은 비어 있습니다.";

    public override string IndexFehlgeschlagen(string grund) =>
        "프로젝트 색인을 작성하지 못했습니다: " + grund;

    public override string SprungFehlgeschlagen(string grund) =>
        "이동하지 못했습니다: " + grund;

    public override string ObjektOhneZeichnung =>
        "이 객체는 도면에 연결되어 있지 않으므로 이동할 수 없습니다.";

    public override string KeineObjektverknuepfungen =>
        "이 프로젝트 부분에는 사용할 수 있는 객체 링크가 없습니다.";

    /// <summary>
    /// Because the name is only known at run time, the combined particle 을(를) is used so the
    /// sentence reads correctly whether the name ends in a consonant or a vowel; 은(는) below serves
    /// the same purpose.
    /// </summary>
    public override string ProjektteilNichtGefunden(string name) =>
        "프로젝트 부분 \"" + name + "\"을(를) 찾을 수 없습니다.";

    public override string ZeichnungNichtImProjekt(string name) =>
        "도면 " + name + "은(는) 프로젝트에 속하지 않습니다. 검색할 대상이 없습니다.";

    public override string ZeichnungNichtGefunden(string pfad) =>
        "도면을 찾을 수 없습니다: " + pfad;

    /// <summary>
    /// Two interpolated pieces are joined with +, and the reason is wrapped in parentheses after
    /// the checkout hint.
    /// </summary>
    public override string ZeichnungNichtGeoeffnet(string name, string grund) =>
        $"도면 \"{name}\"을(를) 열 수 없습니다. " +
        $"다른 사용자가 체크아웃했을 수 있습니다. ({grund})";

    public override string VerknuepfungUnlesbar =>
        "프로젝트 레코드와 도면 객체 간의 링크를 읽을 수 없습니다.";

    public override string KeinObjektInZeichnung =>
        "이 레코드에 해당하는 객체가 도면에 없습니다.";

    public override string ObjektGeloescht =>
        "연결된 도면 객체가 더 이상 존재하지 않거나 삭제되었습니다.";

    public override string KeineZeichenbareEntitaet =>
        "연결된 객체는 작도 가능한 도면요소가 아닙니다.";

    public override string AusdehnungUnbekannt =>
        "객체의 범위를 확인할 수 없어 줌할 수 없습니다.";

    public override string PaletteNichtGeoeffnet(string grund) =>
        "검색을 열 수 없습니다: " + grund;
}
