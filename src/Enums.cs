/*
 * Enumerations in which every member has an explicit numeric value, so reordering members does not
 * change the stored numbers. Most are backed by uint, and the cmdlets use them as parameter types
 * (LimitNotify, AllowURLAndMailRedirection) and as a type selector (RASPubObjects).
 */
using System;

namespace PSAdmin
{
    public enum AcceptedSSLVersions : uint
    {
        TLSv1_2 = 0,
        TLSv1_1 = 1,
        TLSv1 = 2,
        SSLv3 = 3,
        SSLv2 = 4,
    }

    public enum AdminNotify : uint
    {
        None = 0,
        Email = 1,
    }

    public enum AdminType : uint
    {
        User = 0,
        Group = 1,
        UserGroup = 2,
    }

    public enum AllowMultiMonitor : uint
    {
        Enabled = 0,
        Disabled = 1,
        UseClientSettings = 2,
    }

    public enum AllowURLAndMailRedirection : uint
    {
        Disabled = 0,
        Enabled = 1,
        EnabledWithAppRegistration = 2,
    }

    public enum CipherStrength : uint
    {
        Low = 0,
        Medium = 1,
        High = 2,
        Custom = 3,
    }

    /// <summary>
    /// Marked [Flags] so the value can be combined with other bits by bitwise OR; it is internal
    /// and int-backed, unlike the public uint enums.
    /// </summary>
    [Flags]
    internal enum DBObjFlags : int
    {
        MarkForDeletion = 536870912,
    }

    /// <summary>
    /// UseAvailableArea and FullScreen take 0 and 1, the fixed sizes run 2 through 24 in member
    /// order, and Custom is 25.
    /// </summary>
    public enum DesktopSizes : uint
    {
        UseAvailableArea = 0,
        FullScreen = 1,
        W640xH480 = 2,
        W800xH600 = 3,
        W854xH480 = 4,
        W1024xH576 = 5,
        W1024xH768 = 6,
        W1152xH864 = 7,
        W1280xH720 = 8,
        W1280xH768 = 9,
        W1280xH800 = 10,
        W1280xH960 = 11,
        W1280xH1024 = 12,
        W1360xH768 = 13,
        W1366xH768 = 14,
        W1400xH1050 = 15,
        W1440xH900 = 16,
        W1600xH900 = 17,
        W1600xH1024 = 18,
        W1600xH1200 = 19,
        W1680xH1050 = 20,
        W1920xH1080 = 21,
        W1920xH1200 = 22,
        W1920xH1440 = 23,
        W2048xH1152 = 24,
        Custom = 25,
    }

    /// <summary>
    /// Members are grouped by family. Each group starts at its Unknown member's value and counts up
    /// by one, except that one group skips two values after its Unknown member. Source order is not
    /// numeric order; for example, the 655360 group is listed after the 1048576 group.
    /// </summary>
    public enum HypervisorType : uint
    {
        HyperVUnknown = 589824,
        HyperVWin2008Std = 589825,
        HyperVWin2008Ent = 589826,
        HyperVWin2008Dtc = 589827,
        HyperV = 589828,
        HyperVWin2012Std = 589829,
        HyperVWin2012Dtc = 589830,
        HyperVWin2012Srv = 589831,
        HyperVWin2008R2Std = 589832,
        HyperVWin2008R2Ent = 589833,
        HyperVWin2008R2Dtc = 589834,
        HyperVWin2012R2Std = 589835,
        HyperVWin2012R2Dtc = 589836,
        HyperVWin2012R2Srv = 589837,
        HyperVWin2016Std = 589838,
        HyperVWin2016Dtc = 589839,
        HyperVWin2016Srv = 589840,
        HyperVFailoverClusterUnknown = 1048576,
        HyperVFailoverClusterEnt = 1048577,
        HyperVFailoverClusterDtc = 1048578,
        HyperVFailoverClusterWin2012 = 1048579,
        HyperVFailoverClusterWin2012R2 = 1048580,
        VmwareESXUnknown = 655360,
        VmwareESXi4_0 = 655363,
        VmwareESX4_0 = 655364,
        VmwareESXi4_1 = 655365,
        VmwareESX4_1 = 655366,
        VmwareESXi5_0 = 655367,
        VmwareESXi5_1 = 655368,
        VmwareESXi5_5 = 655369,
        VmwareESXi6_0 = 655370,
        VmwareESXi6_5 = 655371,
        VmwareVCenterUnknown = 983040,
        VmwareVCenter4_0 = 983041,
        VmwareVCenter4_1 = 983042,
        VmwareVCenter5_0 = 983043,
        VmwareVCenter5_1 = 983044,
        VmwareVCenter5_5 = 983045,
        VmwareVCenter6_0 = 983046,
        VmwareVCenter6_5 = 983047,
        CitrixXenUnknown = 720896,
        CitrixXen5_0 = 720897,
        CitrixXen5_5 = 720898,
        CitrixXen5_6 = 720899,
        CitrixXen5_6_1 = 720900,
        CitrixXen6_0 = 720901,
        CitrixXen6_1 = 720902,
        CitrixXen6_2 = 720903,
        CitrixXen6_5 = 720904,
        CitrixXen7_0 = 720905,
        QemuKvmUnknown = 1114112,
        QemuKvm1_2_14 = 1114113,
        NutanixUnknown = 1179648,
        Nutanix5_0 = 1179649,
    }

    public enum IPVersion : uint
    {
        Version4 = 0,
        Version6 = 1,
        BothVersions = 2,
    }

    public enum LaunchMethod : uint
    {
        ParallelsClientAndHTML5 = 0,
        ParallelsClient = 1,
        HTML5 = 2,
    }

    public enum LimitNotify : uint
    {
        WarnUserAndNoStart = 0,
        WarnUserAndStart = 1,
        NotifyAdminAndStart = 2,
        NotifyUserAdminAndStart = 3,
        NotifyUserAdminAndNoStart = 4,
    }

    public enum MailboxTLS : uint
    {
        No = 0,
        Yes = 1,
        YesIfAvailable = 2,
    }

    public enum OSType : uint
    {
        Unknown = 0,
        Windows = 1,
        Linux = 2,
    }

    public enum PrnNameFormat : uint
    {
        PrnFormat_PRN_CMP_SES = 0,
        PrnFormat_SES_CMP_PRN = 1,
        PrnFormat_PRN_REDSES = 2,
    }

    public enum PublishFrom : uint
    {
        All = 0,
        Group = 1,
        Server = 2,
    }

    public enum RASAgentOSType : uint
    {
        Win32 = 0,
        Win64 = 1,
        /// <summary>
        /// 4294901766 is above int.MaxValue, which the uint backing allows.
        /// </summary>
        Appliance = 4294901766,
    }

    /// <summary>
    /// Its 28 is the same number as RASObjects.VDI; the two enums are separate types, so a raw 28
    /// can only be read once its enum is known.
    /// </summary>
    public enum RASDefaultObjects : uint
    {
        RDSAgentSettings = 28,
        PubSettings = 38,
    }

    public enum RASObjects : uint
    {
        RDS = 1,
        VDIHost = 2,
        GW = 3,
        VDITemplate = 5,
        PA = 7,
        Site = 9,
        Publishing = 17,
        RDSGroup = 19,
        LoadBalancer = 22,
        Connection = 23,
        System = 26,
        VDI = 28,
        Admin = 33,
        HALB = 40,
        GWDefaultSettings = 110,
        VDIPool = 150,
        RDSSchedule = 160,
        Notification = 170,
        NotificationScript = 171,
        Certificate = 172,
        InvitationEmail = 173,
        NotificationDefaults = 174,
    }

    /// <summary>
    /// Int-backed. Any = 0 is also the default of an unset RASPubObjects value, so an unset PubType
    /// matches every item in the cmdlets' type checks.
    /// </summary>
    public enum RASPubObjects : int
    {
        Any = 0,
        Folder = 1,
        RDSApp = 2,
        RDSDesktop = 3,
        VDIDesktop = 4,
        PCDesktop = 5,
        PCApp = 6,
        VDIApp = 7,
    }

    public enum RASVDIObjects : uint
    {
        VDIDefGuestAgentSett = 100,
        VDISettings = 101,
        VDITemplateSett = 102,
    }

    internal enum SettingsFlags : int
    {
        All = 0,
        Global = 1,
        Farm = 2,
    }

    public enum VDICloneMethod : uint
    {
        FullClone = 0,
        LinkedClone = 1,
    }

    /// <summary>
    /// No member has the value 1, so casting 1 to this type gives a value that matches no name.
    /// </summary>
    public enum VDIDisconnectMode : uint
    {
        KeepCurrentState = 0,
        Stop = 2,
        Reset = 3,
        Suspend = 4,
    }

    /// <summary>
    /// The single member, RDP = 0, is also the type's default value.
    /// </summary>
    public enum VDIGuestProtocol : uint
    {
        RDP = 0,
    }

    public enum VDIImagePrepTool : uint
    {
        RASPrep = 0,
        SysPrep = 1,
    }

    public enum VDILicenseType : uint
    {
        KMS = 0,
        MAK = 1,
    }

    public enum VDIMatchingMode : uint
    {
        AnyGuest = 0,
        SpecificGuest = 1,
        Guest = 2,
        SpecificRASTemplate = 3,
    }

    public enum VDINameRule : uint
    {
        Username = 0,
        IPAddress = 1,
    }
}
