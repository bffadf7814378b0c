namespace PSAdmin
{
    /// <summary>
    /// Application published from a PC
    /// </summary>
    public class PubPCApp : PubApp
    {
        public PubPCApp()
            : base()
        {
            // Set after the base constructor runs, so this Type replaces whatever the base
            // assigned.
            Type = RASPubObjects.PCApp;
        }

        internal override string GetObjectTableDesc()
        {
            return "Published PC Application";
        }
    }

    /// <summary>
    /// Desktop published from a PC
    /// </summary>
    public class PubPCDesktop : PubDesktop
    {
        public PubPCDesktop()
            : base()
        {
            // Overrides the Type set by the PubDesktop constructor.
            Type = RASPubObjects.PCDesktop;
        }

        internal override string GetObjectTableDesc()
        {
            return "Published PC Desktop";
        }
    }
}
