namespace PSAdmin
{
    /// <summary>
    /// Virtual machine power actions
    /// </summary>
    public enum VMPowerActions : uint
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// Start the virtual machine    
        /// </summary>
        Start = 1,
        /// <summary>
        /// Stop the virtual machine
        /// </summary>
        Stop = 2,
        /// <summary>
        /// Reset the virtual machine
        /// </summary>
        Reset = 3,
        /// <summary>
        /// Suspend the virtual machine
        /// </summary>
        Suspend = 4
    }

    /// <summary>
    /// Virtual machine power states
    /// </summary>
    public enum VMState : uint
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// powered on
        /// </summary>
        On = 1,
        /// <summary>
        /// powered off
        /// </summary>
        Off = 2,
        /// <summary>
        /// paused
        /// </summary>
        Paused = 3
    }
}
