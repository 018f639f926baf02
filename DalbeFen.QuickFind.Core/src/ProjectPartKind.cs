namespace DalbeFen.QuickFind.Core
{
    /// <summary>
    /// The parts of a plant project.
    /// </summary>
    public enum ProjectPartKind
    {
        /// <summary>
        /// One value per kind of drawing part in the project.
        /// </summary>
        Pid,
        Model,
        Iso,
        Ortho,
        Misc,
    }
}
