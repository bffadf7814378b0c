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

    /// <summary>
    /// Commands on the user session of a VDI guest
    /// </summary>
    public enum VDISessionCmd : uint
    {
        /// <summary>
        /// LogOff is 0, so an unset or default VDISessionCmd means LogOff. Keep the explicit
        /// numbers, since casts to and from uint depend on them.
        /// </summary>
        LogOff = 0,
        Disconnect = 1
    }

    /// <summary>
    /// Commands on a process running in a VDI guest
    /// </summary>
    public enum VDIProcessCmd : uint
    {
        /// <summary>
        /// Kill is 0, so a default VDIProcessCmd already requests a kill.
        /// </summary>
        Kill = 0
    }

    /// <summary>
    /// Commands on a VDI template
    /// </summary>
    public enum VDITemplateCmd : uint
    {
        /// <summary>
        /// Start the template's VM so that it can be changed
        /// </summary>
        EnterMaintenance = 0,
        /// <summary>
        /// Stop the template's VM
        /// </summary>
        ExitMaintenance = 1
    }

    /// <summary>
    /// State of the user session of a VDI guest
    /// </summary>
    public enum VDISessionState : uint
    {
        /// <summary>
        /// None is 0, so a default or unset state reads as None rather than Active.
        /// </summary>
        None = 0,
        Active = 1,
        Disconnected = 2
    }
}
