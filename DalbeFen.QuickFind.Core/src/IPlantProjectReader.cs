namespace DalbeFen.QuickFind.Core
{
    /// <summary>
    /// Reads the contents of the currently open plant project.
    /// </summary>
    public interface IPlantProjectReader
    {
        /// <summary>
        /// Whether a project is open.
        /// </summary>
        bool IsProjectOpen { get; }

        /// <summary>
        /// Reads the contents of the open project.
        /// </summary>
        ProjectContents Read();
    }
}
