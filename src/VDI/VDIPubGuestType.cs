namespace PSAdmin
{
    /// <summary>
    /// Virtual machine or template
    /// </summary>
    public enum VDIPubGuestType : uint
    {
        /// <summary>
        /// Virtual machine guest
        /// </summary>
        VDIGuest = 0,
        /// <summary>
        /// Virtual machine template
        /// </summary>
        VDITemplate = 1
    }
}
