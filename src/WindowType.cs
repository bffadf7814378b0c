namespace PSAdmin
{
    /// <summary>
    /// Window state
    /// </summary>
    public enum WindowType : uint
    {
        /// <summary>
        /// Normal
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Maximized
        /// </summary>
        Maximized = 1,
        /// <summary>
        /// Minimized
        /// </summary>
        Minimized = 2
    }
}
