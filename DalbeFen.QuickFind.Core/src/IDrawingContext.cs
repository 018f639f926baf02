namespace DalbeFen.QuickFind.Core
{
    /// <summary>
    /// Access to the drawing currently open in AutoCAD. It knows the file
    /// name of the active drawing.
    ///
    /// The interface exposes the name, not interpretations of it.
    /// </summary>
    public interface IDrawingContext
    {
        /// <summary>
        /// The active drawing's file name.
        /// </summary>
        string ActiveDrawingName { get; }
    }
}
