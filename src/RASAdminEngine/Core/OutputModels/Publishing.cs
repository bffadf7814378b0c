using System.Xml;
using PSAdmin;

namespace RASAdminEngine.Core.OutputModels
{
    /// <summary>
    /// What a published RDS application starts on one server (item of SrvAtt in the app's site settings).
    /// </summary>
    public class PubAppAttr
    {
        public uint ServerId { get; internal set; }
        public string Target { get; internal set; } = "";
        public string StartIn { get; internal set; } = "";
        public string Parameters { get; internal set; } = "";

        public void Serialize(bool bLoad, XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "ServerId", "ServerID");
            RASSerialize.Property(this, bLoad, ref parentNode, "Target");
            RASSerialize.Property(this, bLoad, ref parentNode, "StartIn", "Sartin");
            RASSerialize.Property(this, bLoad, ref parentNode, "Parameters");
        }
    }

    /// <summary>
    /// A file extension a published application opens, with the parameters it is started with (item of FileExt).
    /// </summary>
    public class PubAppFileExt
    {
        public string Extension { get; internal set; } = "";
        public string Parameters { get; internal set; } = "";

        public void Serialize(bool bLoad, XmlNode parentNode)
        {
            RASSerialize.Property(this, bLoad, ref parentNode, "Extension", "Ext");
            RASSerialize.Property(this, bLoad, ref parentNode, "Parameters");
        }

        public override string ToString() { return Extension; }
    }
}
