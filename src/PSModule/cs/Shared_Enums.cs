using System.Linq;

namespace PSAdmin.Commands
{
    public enum LaunchMethod
    {
        ParallelsClientAndHTML5,
        ParallelsClient,
        HTML5,
    }

    public enum DesktopSizes
    {
        UseAvailableArea,
        FullScreen,
        W640xH480,
        W800xH600,
        W854xH480,   // 16:9
        W1024xH576,  // 16:9
        W1024xH768,
        W1152xH864,
        W1280xH720,  // 16:9
        W1280xH768,
        W1280xH800,
        W1280xH960,
        W1280xH1024,
        W1360xH768,  // 16:9
        W1366xH768,  // 16:9
        W1400xH1050,
        W1440xH900,
        W1600xH900,  // 16:9
        W1600xH1024,
        W1600xH1200,
        W1680xH1050, // 16:10
        W1920xH1080, // 16:9 
        W1920xH1200, // 16:10
        W1920xH1440,
        W2048xH1152,
        Custom,
    }

    public enum PublishFrom
    {
        All,          // Specify list of groups or servers
        Group,        // Publish from list of group(s)
        Server,       // Publish from list of server(s)
    }


    public enum WindowType
    {
        Normal,
        Maximized,
        Minimized,
    }

    public enum AllowURLAndMailRedirection
    {
        Disabled,
        Enabled,
        EnabledWithAppRegistration,
    }

    public enum IPVersion
    {
        Version4,
        Version6,
        BothVersions,
    }

    public enum AcceptedSSLVersions
    {
        SSLv2,
        SSLv3, 
        TLSv1,
        TLSv1_1,
        TLSv1_2,
    }

    public enum CipherStrength
    {
        Low,
        Medium,
        High,
        Custom,
    }

    public enum LimitNotify
    {
        WarnUserAndNoStart,
        WarnUserAndStart,
        NotifyAdminAndStart,
        NotifyUserAdminAndStart,
        NotifyUserAdminAndNoStart,
    }

    public enum AllowMultiMonitor
    {
        Enabled,
        Disabled,
        UseClientSettings,
    }
}
