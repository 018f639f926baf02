namespace DalbeFen.QuickFind.Core
{
    /// <summary>
    /// Jump to an exactly determined object in the open drawing, or
    /// highlight it.
    /// </summary>
    public interface IObjectNavigator
    {
        /// <summary>
        /// Scrolls the view to the object and zooms it with the given
        /// zoom scale.
        /// </summary>
        void GoTo(ObjectLocator locator, double zoomScale);

        /// <summary>
        /// Highlights the object in the drawing.
        /// </summary>
        void Highlight(ObjectLocator locator);
    }
}
