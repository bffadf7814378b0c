/*
 * Holds the VDI guest connection settings: three timeouts, a disconnect mode and a protocol.
 * Serialize reads or writes them under a VDIDefaultSettings child when the parent has one, and
 * directly under the parent otherwise. CompareToValues and GetHashCode use the same five fields.
 * VDIGuest keeps one instance per guest and forwards its settings properties to it.
 */
using System;
using PSAdmin;

namespace PSAdmin
{
    public class VDIGuestDefaulSettings : RASBaseGenericObj
    {
        public uint SiteId
        {
            get
            {
                return m_SiteId;
            }
            internal set
            {
                m_SiteId = value;
            }
        }
        public uint ConnectionTimeout       { get; internal set; }
        public uint OnDisconnectTimeout     { get; internal set; }
        public uint EndSessionTimeout       { get; internal set; }
        public VDIDisconnectMode OnDisconnectMode  { get; internal set; }
        public VDIGuestProtocol Protocol           { get; internal set; }

        /// <summary>
        /// Shares the VDI table id with VDISettings; the two are told apart by type and
        /// description.
        /// </summary>
        internal override uint GetDBTableID() { return (uint)RASObjects.VDI; }
        internal override string GetObjectTableDesc() { return "VDI Guest Agent Settings"; }

        internal override void Serialize(
            bool bLoad,
            ref System.Xml.XmlNode parentNode
            )
        {
            System.Xml.XmlNode node;
            // SelectSingleNode with a plain name matches only a direct child, so a
            // VDIDefaultSettings element nested deeper is not found and the parent is used
            // instead.
            System.Xml.XmlNode defNode = parentNode.SelectSingleNode("VDIDefaultSettings");
            if (defNode != null)
            {
                node = defNode;
            }
            else
            {
                node = parentNode;
            }
            // The calls work on the local node variable, so a node swapped by ref never reaches
            // the caller's parentNode.
            RASSerialize.Property(this, bLoad, ref node, "ConnectionTimeout");
            RASSerialize.Property(this, bLoad, ref node, "OnDisconnectTimeout");
            RASSerialize.Property(this, bLoad, ref node, "Protocol");
            RASSerialize.Property(this, bLoad, ref node, "OnDisconnectMode");
            RASSerialize.Property(this, bLoad, ref node, "EndSessionTimeout");
        }

        protected override int CompareToValues(RASBaseGenericObj other)
        {
            int r;
            r = base.CompareToValues(other);
            if (r != 0)
            {
                return r;
            }

            if (!(other is VDIGuestDefaulSettings))
            {
                return -1;
            }
            VDIGuestDefaulSettings obj = (VDIGuestDefaulSettings)other;

            // Fields are compared in the order ConnectionTimeout, Protocol, OnDisconnectMode,
            // OnDisconnectTimeout, EndSessionTimeout, and the first difference decides.
            r = this.ConnectionTimeout.CompareTo(obj.ConnectionTimeout);
            if (r != 0)
            {
                return r;
            }

            r = Protocol.CompareTo(obj.Protocol);
            if (r != 0)
            {
                return r;
            }
            r = OnDisconnectMode.CompareTo(obj.OnDisconnectMode);
            if (r != 0)
            {
                return r;
            }
            r = OnDisconnectTimeout.CompareTo(obj.OnDisconnectTimeout);
            if (r != 0)
            {
                return r;
            }
            r = EndSessionTimeout.CompareTo(obj.EndSessionTimeout);
            return r;
        }
        public override int GetHashCode()
        {
            // The base hash is left out, so two objects with equal settings but different SiteId
            // values hash the same.
            return ConnectionTimeout.GetHashCode() ^
                   OnDisconnectMode.GetHashCode() ^
                   OnDisconnectTimeout.GetHashCode() ^
                   EndSessionTimeout.GetHashCode() ^
                   Protocol.GetHashCode();
        }
    }
}
