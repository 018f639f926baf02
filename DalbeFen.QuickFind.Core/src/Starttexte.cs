/*
 * Provides the texts needed before the palette texts exist: a command name, a panel name, a button
 * caption with its short form and hint, and messages about embedded assemblies and failed
 * commands. There is one sealed subclass per language. Callers read the shared instance in
 * Aktuell, which starts as English and is replaced through Festlegen. Sprachwahl.Festlegen calls
 * Festlegen, so setting the language there also switches these texts. Fuer builds a fresh instance
 * on every call, and any Sprache value without its own case gets StarttexteEn.
 */
namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Texte für Befehl, Schaltfläche und Meldungen zu eingebetteten Assemblys,
/// in sieben Sprachen.
/// </summary>
public abstract class Starttexte
{
    /// <summary>
    /// German returns P3D_SUCHE and every other language returns P3D_FIND. Code that reads this
    /// name from Aktuell therefore gets a different command name only when German is set.
    /// </summary>
    public abstract string BefehlName { get; }
    public abstract string BereichName { get; }
    public abstract string KnopfSuchen { get; }
    /// <summary>
    /// The short form of the search button is SU in German and RC in French. English and the four
    /// remaining languages all use FD.
    /// </summary>
    public abstract string KnopfSuchenKuerzel { get; }
    public abstract string KnopfSuchenHinweis { get; }

    /// <summary>
    /// The assembly name is concatenated into the sentence unchanged. No language adds quotes
    /// around it.
    /// </summary>
    public abstract string EingebetteteAssemblyFehlt(string name);
    public abstract string EingebetteteAssemblyUnvollstaendig(string name);
    /// <summary>
    /// The order and separator differ by language. English gives the command, " failed: " and then
    /// the reason, while French puts the command after "Échec de". Korean and Japanese put the
    /// command first and the reason after a colon.
    /// </summary>
    public abstract string BefehlFehlgeschlagen(string befehl, string grund);

    /// <summary>Die Starttexte der wirksamen Sprache.</summary>
    public static Starttexte Aktuell { get; private set; } = Fuer(Sprache.En);

    /// <summary>
    /// Die Sprache der aktuellen Starttexte.
    /// </summary>
    public static Sprache AktuelleSprache { get; private set; } = Sprache.En;

    /// <summary>
    /// AktuelleSprache is written first, then Aktuell gets a new instance from Fuer. Calling this
    /// directly leaves Sprachwahl and its Texte on their previous language. Sprachwahl.Festlegen
    /// updates both.
    /// </summary>
    public static void Festlegen(Sprache sprache)
    {
        AktuelleSprache = sprache;
        Aktuell = Fuer(sprache);
    }

    /// <summary>
    /// Returns a new object on each call rather than a cached one. The discard arm covers
    /// Sprache.En and any unlisted value, so an unknown language falls back to English.
    /// </summary>
    public static Starttexte Fuer(Sprache sprache) => sprache switch
    {
        Sprache.De => new StarttexteDe(),
        Sprache.Fr => new StarttexteFr(),
        Sprache.Ru => new StarttexteRu(),
        Sprache.Ja => new StarttexteJa(),
        Sprache.Ko => new StarttexteKo(),
        Sprache.ZhCn => new StarttexteZhCn(),
        _ => new StarttexteEn()
    };
}

/// <summary>
/// The only subclass whose BefehlName is not P3D_FIND.
/// </summary>
public sealed class StarttexteDe : Starttexte
{
    public override string BefehlName => "P3D_SUCHE";
    public override string BereichName => "Suche";
    public override string KnopfSuchen => "Suchen";
    public override string KnopfSuchenKuerzel => "SU";
    public override string KnopfSuchenHinweis => "Öffnet die Suchpalette von DalbeFen.de";

    public override string EingebetteteAssemblyFehlt(string name) =>
        "Die eingebettete Assembly " + name + " wurde nicht gefunden.";

    public override string EingebetteteAssemblyUnvollstaendig(string name) =>
        "Die eingebettete Assembly " + name + " ist unvollständig.";

    public override string BefehlFehlgeschlagen(string befehl, string grund) =>
        befehl + " ist fehlgeschlagen: " + grund;
}

public sealed class StarttexteEn : Starttexte
{
    public override string BefehlName => "P3D_FIND";
    public override string BereichName => "Find";
    public override string KnopfSuchen => "Find";
    public override string KnopfSuchenKuerzel => "FD";
    public override string KnopfSuchenHinweis => "Opens the DalbeFen.de search palette";

    public override string EingebetteteAssemblyFehlt(string name) =>
        "The embedded assembly " + name + " was not found.";

    public override string EingebetteteAssemblyUnvollstaendig(string name) =>
        "The embedded assembly " + name + " is incomplete.";

    public override string BefehlFehlgeschlagen(string befehl, string grund) =>
        befehl + " failed: " + grund;
}

public sealed class StarttexteFr : Starttexte
{
    public override string BefehlName => "P3D_FIND";
    public override string BereichName => "Recherche";
    public override string KnopfSuchen => "Rechercher";
    public override string KnopfSuchenKuerzel => "RC";
    public override string KnopfSuchenHinweis => "Ouvre la palette de recherche de DalbeFen.de";

    public override string EingebetteteAssemblyFehlt(string name) =>
        "L'assembly incorporé " + name + " est introuvable.";

    public override string EingebetteteAssemblyUnvollstaendig(string name) =>
        "L'assembly incorporé " + name + " est incomplet.";

    /// <summary>
    /// Sets a space before the colon, as French typography does.
    /// </summary>
    public override string BefehlFehlgeschlagen(string befehl, string grund) =>
        "Échec de " + befehl + " : " + grund;
}

public sealed class StarttexteRu : Starttexte
{
    public override string BefehlName => "P3D_FIND";
    public override string BereichName => "Поиск";
    public override string KnopfSuchen => "Найти";
    public override string KnopfSuchenKuerzel => "FD";
    public override string KnopfSuchenHinweis => "Открывает палитру поиска DalbeFen.de";

    public override string EingebetteteAssemblyFehlt(string name) =>
        "Встроенная сборка " + name + " не найдена.";

    public override string EingebetteteAssemblyUnvollstaendig(string name) =>
        "Встроенная сборка " + name + " неполная.";

    public override string BefehlFehlgeschlagen(string befehl, string grund) =>
        "Не удалось выполнить " + befehl + ": " + grund;
}

public sealed class StarttexteJa : Starttexte
{
    public override string BefehlName => "P3D_FIND";
    public override string BereichName => "検索";
    public override string KnopfSuchen => "検索";
    public override string KnopfSuchenKuerzel => "FD";
    public override string KnopfSuchenHinweis => "DalbeFen.de の検索パレットを開きます";

    public override string EingebetteteAssemblyFehlt(string name) =>
        "埋め込みアセンブリ " + name + " が見つかりませんでした。";

    public override string EingebetteteAssemblyUnvollstaendig(string name) =>
        "埋め込みアセンブリ " + name + " が不完全です。";

    public override string BefehlFehlgeschlagen(string befehl, string grund) =>
        befehl + " を実行できませんでした: " + grund;
}

public sealed class StarttexteKo : Starttexte
{
    public override string BefehlName => "P3D_FIND";
    public override string BereichName => "검색";
    public override string KnopfSuchen => "찾기";
    public override string KnopfSuchenKuerzel => "FD";
    public override string KnopfSuchenHinweis => "DalbeFen.de 검색 팔레트를 엽니다";

    /// <summary>
    /// Both particle forms, 을(를) and 이(가), are written out. The correct Korean particle depends on
    /// the last sound of the name, which these methods do not inspect.
    /// </summary>
    public override string EingebetteteAssemblyFehlt(string name) =>
        "내장 어셈블리 " + name + "을(를) 찾을 수 없습니다.";

    public override string EingebetteteAssemblyUnvollstaendig(string name) =>
        "내장 어셈블리 " + name + "이(가) 불완전합니다.";

    public override string BefehlFehlgeschlagen(string befehl, string grund) =>
        befehl + " 명령을 실행하지 못했습니다: " + grund;
}

public sealed class StarttexteZhCn : Starttexte
{
    public override string BefehlName => "P3D_FIND";
    public override string BereichName => "查找";
    public override string KnopfSuchen => "查找";
    public override string KnopfSuchenKuerzel => "FD";
    public override string KnopfSuchenHinweis => "打开 DalbeFen.de 查找选项板";

    /// <summary>
    /// The name sits before the full-width stop 。. BefehlFehlgeschlagen below uses a full-width
    /// colon after the command.
    /// </summary>
    public override string EingebetteteAssemblyFehlt(string name) =>
        "未找到嵌入的程序集 " + name + "。";

    public override string EingebetteteAssemblyUnvollstaendig(string name) =>
        "嵌入的程序集 " + name + " 不完整。";

    public override string BefehlFehlgeschlagen(string befehl, string grund) =>
        befehl + " 执行失败：" + grund;
}
