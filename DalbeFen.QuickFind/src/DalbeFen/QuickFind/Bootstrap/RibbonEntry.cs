/*
 * Immutable record of the strings that describe one ribbon entry.
 */
namespace DalbeFen.QuickFind.Bootstrap;

/// <summary>
/// Equality compares all seven values; both images default to null.
/// </summary>
internal sealed record RibbonEntry(
    string Text,
    string Command,
    string KeyTip,
    string ToolTip,
    string Icon,
    string? SmallImage = null,
    string? LargeImage = null);
