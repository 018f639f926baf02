/*
 * Turns the LCID at the end of a product registry key into one of seven languages and supplies the
 * labels and messages the bootstrap shows in that language. AusProduktschluessel cuts out and
 * parses the hexadecimal number, AusLcid maps it, and anything unrecognised falls back to English.
 * Starttexte.Festlegen stores the chosen language and a matching text set in static properties
 * that callers read through Aktuell; until it is called, both hold English.
 */
namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Sprachcodes für die sichtbaren Texte, die der Bootstrap des Zusatzmoduls erzeugt.
/// </summary>
public enum Sprache
{
    De,
    En,
    Fr,
    Ru,
    Ja,
    Ko,
    ZhCn,
}

/// <summary>
/// Leitet die Sprache des Zusatzmoduls aus dem Produktschlüssel ab, den DalbeFen schreibt.
/// </summary>
public static class Sprachermittlung
{
    /// <summary>Sprache, wenn keine erkannt wird.</summary>
    public const Sprache Rueckfall = Sprache.En;

    /// <summary>
    /// Every value without its own case, including En, gives "en-US".
    /// </summary>
    public static string Kultur(Sprache sprache) =>
        sprache switch
        {
            Sprache.De => "de-DE",
            Sprache.Fr => "fr-FR",
            Sprache.Ru => "ru-RU",
            Sprache.Ja => "ja-JP",
            Sprache.Ko => "ko-KR",
            Sprache.ZhCn => "zh-CN",
            _ => "en-US",
        };

    /// <summary>
    /// Liest die LCID hinter dem letzten Doppelpunkt des Produktschlüssels als Hexadezimalzahl.
    /// </summary>
    public static Sprache AusProduktschluessel(string? produktschluessel)
    {
        // Null, empty or whitespace-only keys give the fallback without any parsing.
        if (string.IsNullOrWhiteSpace(produktschluessel))
            return Rueckfall;

        // Only the text after the last colon counts, so "A:B:407" reads "407"; a key without a
        // colon, or ending in one such as "A:", gives the fallback.
        var trenner = produktschluessel.LastIndexOf(':');
        if (trenner < 0 || trenner == produktschluessel.Length - 1)
            return Rueckfall;

        // HexNumber accepts no "0x" prefix and no sign, so a prefix is cut off first; a sign, or a
        // value beyond int range, fails to parse and gives the fallback. For example, "409" and
        // "0x409" are read as 0x409 = 1033, which gives English.
        var kennung = produktschluessel.Substring(trenner + 1).Trim();
        // The number is trimmed first, so " 0x407 " becomes "407", parses to 1031 and maps to De.
        return int.TryParse(
            kennung.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? kennung.Substring(2) : kennung,
            System.Globalization.NumberStyles.HexNumber,
            System.Globalization.CultureInfo.InvariantCulture,
            out var lcid)
            ? AusLcid(lcid)
            : Rueckfall;
    }

    /// <summary>
    /// The low ten bits select the language, so 1031 (0x407) and 2055 (0x807) both give De. 2052
    /// (0x804) and 4100 (0x1004) are tested first because their low bits, 0x04, have no case and
    /// would give En; other LCIDs with those low bits, such as 1028, still do.
    /// </summary>
    public static Sprache AusLcid(int lcid) =>
        lcid is 2052 or 4100 ? Sprache.ZhCn :
        (lcid & 0x3ff) switch
        {
            0x07 => Sprache.De,
            0x09 => Sprache.En,
            0x0C => Sprache.Fr,
            0x11 => Sprache.Ja,
            0x12 => Sprache.Ko,
            0x19 => Sprache.Ru,
            _ => Rueckfall,
        };
}

/// <summary>
/// Sichtbare Texte des Zusatzmoduls, soweit der Bootstrap sie selbst erzeugt.
/// </summary>
public abstract class Starttexte
{
    /// <summary>
    /// Names the command in failure messages; German gives P3D_SUCHE, every other language
    /// P3D_FIND, both registered by Commands.
    /// </summary>
    public abstract string BefehlName { get; }

    /// <summary>Ribbon-Bereich.</summary>
    public abstract string BereichName { get; }

    public abstract string KnopfSuchen { get; }

    /// <summary>
    /// Handed to RibbonEntry beside the label: "SU" for German, "RC" for French and "FD" for the
    /// rest.
    /// </summary>
    public abstract string KnopfSuchenKuerzel { get; }

    public abstract string KnopfSuchenHinweis { get; }

    /// <summary>
    /// Takes the resource name for the message thrown when the bootstrap finds no such resource.
    /// </summary>
    public abstract string EingebetteteAssemblyFehlt(string name);

    /// <summary>
    /// Used when the resource stream ends before its stated length.
    /// </summary>
    public abstract string EingebetteteAssemblyUnvollstaendig(string name);

    /// <summary>
    /// Receives the command name and the innermost exception message, giving for example "P3D_FIND
    /// failed: …" in English.
    /// </summary>
    public abstract string BefehlFehlgeschlagen(string befehl, string grund);

    /// <summary>
    /// Macht die ermittelte Sprache zur aktuellen.
    /// </summary>
    public static void Festlegen(Sprache sprache)
    {
        // Both properties are replaced together; Aktuell starts as English, so code that runs
        // before this call, or after a failed detection, still gets texts.
        AktuelleSprache = sprache;
        Aktuell = Fuer(sprache);
    }

    /// <summary>
    /// Unbekannte Sprachen erhalten Englisch.
    /// </summary>
    public static Starttexte Fuer(Sprache sprache) =>
        sprache switch
        {
            Sprache.De => new StarttexteDe(),
            Sprache.Fr => new StarttexteFr(),
            Sprache.Ru => new StarttexteRu(),
            Sprache.Ja => new StarttexteJa(),
            Sprache.Ko => new StarttexteKo(),
            Sprache.ZhCn => new StarttexteZhCn(),
            _ => new StarttexteEn(),
        };

    /// <summary>Rückfallsprache ohne erkannte Herkunft.</summary>
    public static Starttexte Aktuell { get; private set; } = new StarttexteEn();

    /// <summary>Zuletzt festgelegte Sprache.</summary>
    public static Sprache AktuelleSprache { get; private set; } = Sprache.En;
}

/// <summary>
/// The only text set that names P3D_SUCHE, the German command registered alongside P3D_FIND.
/// </summary>
public sealed class StarttexteDe : Starttexte
{
    public override string BefehlName => "P3D_SUCHE";

    public override string BereichName => "Suche";

    public override string KnopfSuchen => "Suchen";

    public override string KnopfSuchenKuerzel => "SU";

    public override string KnopfSuchenHinweis => "Öffnet die Suchpalette von DalbeFen.de";

    public override string EingebetteteAssemblyFehlt(string name) =>
        $"Die eingebettete Assembly {name} wurde nicht gefunden.";

    public override string EingebetteteAssemblyUnvollstaendig(string name) =>
        $"Die eingebettete Assembly {name} ist unvollständig.";

    public override string BefehlFehlgeschlagen(string befehl, string grund) =>
        $"{befehl} ist fehlgeschlagen: {grund}";
}

/// <summary>
/// Default set, returned by Fuer for En and any unmatched value and used as the initial value of
/// Aktuell.
/// </summary>
public sealed class StarttexteEn : Starttexte
{
    public override string BefehlName => "P3D_FIND";

    public override string BereichName => "Find";

    public override string KnopfSuchen => "Find";

    public override string KnopfSuchenKuerzel => "FD";

    public override string KnopfSuchenHinweis => "Opens the DalbeFen.de search palette";

    public override string EingebetteteAssemblyFehlt(string name) =>
        $"The embedded assembly {name} was not found.";

    public override string EingebetteteAssemblyUnvollstaendig(string name) =>
        $"The embedded assembly {name} is incomplete.";

    public override string BefehlFehlgeschlagen(string befehl, string grund) =>
        $"{befehl} failed: {grund}";
}

/// <summary>
/// Keeps P3D_FIND as command name but uses its own shortcut "RC".
/// </summary>
public sealed class StarttexteFr : Starttexte
{
    public override string BefehlName => "P3D_FIND";

    public override string BereichName => "Recherche";

    public override string KnopfSuchen => "Rechercher";

    public override string KnopfSuchenKuerzel => "RC";

    public override string KnopfSuchenHinweis => "Ouvre la palette de recherche de DalbeFen.de";

    public override string EingebetteteAssemblyFehlt(string name) =>
        $"L'assembly incorporé {name} est introuvable.";

    public override string EingebetteteAssemblyUnvollstaendig(string name) =>
        $"L'assembly incorporé {name} est incomplet.";

    public override string BefehlFehlgeschlagen(string befehl, string grund) =>
        $"Échec de {befehl} : {grund}";
}

public sealed class StarttexteRu : Starttexte
{
    public override string BefehlName => "P3D_FIND";

    public override string BereichName => "Поиск";

    public override string KnopfSuchen => "Найти";

    public override string KnopfSuchenKuerzel => "FD";

    public override string KnopfSuchenHinweis => "Открывает палитру поиска DalbeFen.de";

    public override string EingebetteteAssemblyFehlt(string name) =>
        $"Встроенная сборка {name} не найдена.";

    public override string EingebetteteAssemblyUnvollstaendig(string name) =>
        $"Встроенная сборка {name} неполная.";

    public override string BefehlFehlgeschlagen(string befehl, string grund) =>
        $"Не удалось выполнить {befehl}: {grund}";
}

public sealed class StarttexteJa : Starttexte
{
    public override string BefehlName => "P3D_FIND";

    public override string BereichName => "検索";

    public override string KnopfSuchen => "検索";

    public override string KnopfSuchenKuerzel => "FD";

    public override string KnopfSuchenHinweis => "DalbeFen.de の検索パレットを開きます";

    public override string EingebetteteAssemblyFehlt(string name) =>
        $"埋め込みアセンブリ {name} が見つかりませんでした。";

    public override string EingebetteteAssemblyUnvollstaendig(string name) =>
        $"埋め込みアセンブリ {name} が不完全です。";

    public override string BefehlFehlgeschlagen(string befehl, string grund) =>
        $"{befehl} を実行できませんでした: {grund}";
}

public sealed class StarttexteKo : Starttexte
{
    public override string BefehlName => "P3D_FIND";

    public override string BereichName => "검색";

    public override string KnopfSuchen => "찾기";

    public override string KnopfSuchenKuerzel => "FD";

    public override string KnopfSuchenHinweis => "DalbeFen.de 검색 팔레트를 엽니다";

    /// <summary>
    /// Both particle forms are written because the inserted name may end in either a consonant or a
    /// vowel.
    /// </summary>
    public override string EingebetteteAssemblyFehlt(string name) =>
        $"내장 어셈블리 {name}을(를) 찾을 수 없습니다.";

    public override string EingebetteteAssemblyUnvollstaendig(string name) =>
        $"내장 어셈블리 {name}이(가) 불완전합니다.";

    public override string BefehlFehlgeschlagen(string befehl, string grund) =>
        $"{befehl} 명령을 실행하지 못했습니다: {grund}";
}

/// <summary>
/// Reached from AusLcid only through the exact values 2052 and 4100.
/// </summary>
public sealed class StarttexteZhCn : Starttexte
{
    public override string BefehlName => "P3D_FIND";

    public override string BereichName => "查找";

    public override string KnopfSuchen => "查找";

    public override string KnopfSuchenKuerzel => "FD";

    public override string KnopfSuchenHinweis => "打开 DalbeFen.de 查找选项板";

    public override string EingebetteteAssemblyFehlt(string name) =>
        $"未找到嵌入的程序集 {name}。";

    public override string EingebetteteAssemblyUnvollstaendig(string name) =>
        $"嵌入的程序集 {name} 不完整。";

    public override string BefehlFehlgeschlagen(string befehl, string grund) =>
        $"{befehl} 执行失败：{grund}";
}
