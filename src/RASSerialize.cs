/*
 * Moves object properties and lists to and from an XML settings document through reflection, keyed
 * by property name and an XML element name or path. Scalar values go through GetXMLItem and
 * SetXMLItem, which handle strings, uints, booleans, byte arrays and enums, and which tag each
 * saved element with a dt:dt datatype attribute. The list methods expand numbered names such as
 * item_0000 into item_0001, item_0002 and so on, and they call an item's own Serialize method when
 * it has one. SaveList sets a thread-local CreateXmlNode flag around those calls, which lets
 * SetXMLItem create missing elements instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Reflection;
using System.Linq;
using System.Threading;
using System.DirectoryServices.AccountManagement;
using System.Net;

namespace PSAdmin
{
    public class RASSerialize
    {
        /// <summary>
        /// Finds the child named XMLName and converts its text according to the target type; a
        /// missing key throws SerializationException. Booleans are true only for the text 1. Enums
        /// come back as a uint, and unparsable enum text gives 0 because TryParse's result is
        /// returned either way. Any other type yields null.
        /// </summary>
        private static object GetXMLItem(XmlNode parentNode, Type itemType, string XMLName)
        {
            XmlNode keyNode = parentNode.SelectSingleNode(XMLName);
            if (keyNode == null) throw new System.Runtime.Serialization.SerializationException
                ("Serialization failed to find key: " + XMLName);

            string type = itemType.FullName;
            switch (type)
            {
                case "System.String":
                    return keyNode.InnerText;
                case "System.UInt32":
                    return UInt32.Parse(keyNode.InnerText);
                case "System.Boolean":
                    return (keyNode.InnerText == "1");
                case "System.Byte[]":
                    return Convert.FromBase64String(keyNode.InnerText);
                default:
                    break;
            }

            if (itemType.IsEnum)
            {
                try
                {
                    uint result;
                    UInt32.TryParse(keyNode.InnerText, out result);
                    return result;
                }
                catch
                {}
            }

            return null;
        }

        /// <summary>
        /// Writes item as the element's text and sets its dt:dt attribute: string for text; ui4 for
        /// uint, boolean and enum; and bin.base64 for byte arrays. A missing element is created
        /// only while the thread's CreateXmlNode slot holds true; otherwise a
        /// SerializationException is thrown.
        /// </summary>
        private static void SetXMLItem(XmlNode parentNode, Type itemType, string XMLName, object item)
        {
            XmlNode keyNode = parentNode.SelectSingleNode(XMLName);
            
            if (keyNode == null)
            {
                if ((Thread.GetData(Thread.GetNamedDataSlot("CreateXmlNode")) as bool?) == true)
                {
                    keyNode = parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, XMLName, "");
                    parentNode.AppendChild(keyNode);
                }
                else
                    throw new System.Runtime.Serialization.SerializationException
                       ("Serialization failed to find key: " + XMLName);
            }

            // The attribute is added once, with the datatypes namespace, and is reused on later
            // saves.
            XmlAttribute dtAttr = keyNode.Attributes["dt:dt"];
            if (dtAttr == null)
            {
                dtAttr = keyNode.OwnerDocument.CreateAttribute("dt", "dt", "urn:schemas-microsoft-com:datatypes");
                keyNode.Attributes.SetNamedItem(dtAttr);
            }

            string type = itemType.FullName;
            switch (type)
            {
                case "System.String":
                    dtAttr.InnerText = "string";
                    keyNode.InnerText = (string)item;
                    return;
                case "System.UInt32":
                    dtAttr.InnerText = "ui4";
                    keyNode.InnerText = ((uint)item).ToString();
                    return;
                case "System.Boolean":
                    dtAttr.InnerText = "ui4";
                    keyNode.InnerText = ((bool)item) ? "1" : "0";
                    return;
                case "System.Byte[]":
                    dtAttr.InnerText = "bin.base64";
                    keyNode.InnerText = Convert.ToBase64String((byte[])item);
                    return;
                default:
                    break;
            }

            if (itemType.IsEnum)
            {
                try
                {
                    dtAttr.InnerText = "ui4";
                    keyNode.InnerText = ((uint)item).ToString();
                }
                catch
                { }
            }
        }

        public static void Property_IP(object obj, bool bLoad, ref XmlNode parentNode, string PropertyName, string XMLName = null)
        {
            if (XMLName == null) XMLName = PropertyName;

            PropertyInfo prop = obj.GetType().GetProperty(PropertyName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

            if (bLoad)
            {
                IPAddress ipAddr = new IPAddress(Convert.ToUInt32(GetXMLItem(parentNode, typeof(UInt32), XMLName)));
                prop.SetValue(obj, ipAddr.ToString(), null);
            }
            else
            {
                uint ipUInt = BitConverter.ToUInt32(IPAddress.Parse((string)prop.GetValue(obj, null)).GetAddressBytes(), 0);
                SetXMLItem(parentNode, typeof(UInt32), XMLName, ipUInt);
            }
        }

        /// <summary>
        /// Converts between a semicolon-separated rule list in XML and a comma-separated address
        /// list in the property.
        /// </summary>
        public static void Property_IPList(object obj, bool bLoad, ref XmlNode parentNode, string PropertyName, string XMLName = null)
        {
            if (XMLName == null) XMLName = PropertyName;

            PropertyInfo prop = obj.GetType().GetProperty(PropertyName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

            if (bLoad)
            {
                string ipRuleText = (string)GetXMLItem(parentNode, prop.PropertyType, XMLName);
                if (!string.IsNullOrEmpty(ipRuleText) && (ipRuleText.Length > 0))
                {
                    string[] ipRuleItems = ipRuleText.Split(new char[] { ';' });
                    int ipCount = 0;
                    StringBuilder sb = new StringBuilder();

                    foreach (var ipRuleItem in ipRuleItems)
                    {
                        int ipStart = 0;
                        int ipEnd = -1;
                        if (ipRuleItem.StartsWith("["))
                        {
                            ipStart = 1;
                            ipEnd = ipRuleItem.IndexOf(']') - 1;
                        }
                        else
                        {
                            ipEnd = ipRuleItem.IndexOf(':');
                        }

                        string ipAddr = (ipEnd == -1) ? ipRuleItem : ipRuleItem.Substring(ipStart, ipEnd);
                        sb.Append(ipAddr);
                        
                        ipCount++;
                        if (ipCount < ipRuleItems.Count()) sb.Append(',');
                    }

                    ipRuleText = sb.ToString();
                }
                prop.SetValue(obj, ipRuleText, null);
            }
            else
            {
                // Saving swaps the commas back to semicolons, and no port is added.
                string[] ipRuleItems = ((string)prop.GetValue(obj, null)).Split(new char[]{','});
                SetXMLItem(parentNode, prop.PropertyType, XMLName, string.Join(";", ipRuleItems));
            }
        }

        /// <summary>
        /// Chooses the zero-site node when bReplicate is set, otherwise the current site node, and
        /// then defers to the single-node overload.
        /// </summary>
        public static void Property(object obj, bool bLoad, bool bReplicate,
            ref XmlNode zeroSiteNode, ref XmlNode currSiteNode, string PropertyName, string XMLName = null)
        {
            if (bReplicate)
            { 
                RASSerialize.Property(obj, bLoad, ref zeroSiteNode, PropertyName, XMLName);
            }
            else
            {
                RASSerialize.Property(obj, bLoad, ref currSiteNode, PropertyName, XMLName);
            }
        }

        /// <summary>
        /// XMLName defaults to the property name. The property may be public or non-public, and its
        /// declared type selects the conversion in GetXMLItem or SetXMLItem.
        /// </summary>
        public static void Property(object obj, bool bLoad, ref XmlNode parentNode, string PropertyName, string XMLName = null)
        {
            if (XMLName == null) XMLName = PropertyName;

            PropertyInfo prop = obj.GetType().GetProperty(PropertyName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

            if (bLoad)
            {
                prop.SetValue(obj, GetXMLItem(parentNode, prop.PropertyType, XMLName), null);
            }
            else
               SetXMLItem(parentNode, prop.PropertyType, XMLName, prop.GetValue(obj, null));
        }

        /// <summary>
        /// Writes list items below currNode, following the path segments from index curr onward. A
        /// segment containing a run of zeros, such as item_0000, is split into the prefix item_,
        /// the format 0000 and a postfix, and one element is made per item; with counter 1, these
        /// are item_0001, item_0002 and so on. A segment with no zero makes one fixed wrapper
        /// element.
        /// </summary>
        private static void SaveList(System.Collections.IList list, XmlNode currNode,
                                    string[] nodenames, int curr, int counter = 0)
        {
            string name = nodenames[curr++];
            int index = name.IndexOf("0");
            if (index != -1)
            {
                int lastIndex = name.LastIndexOf("0");
                string prefix = name.Substring(0, index);
                string postfix = name.Substring(lastIndex + 1, (name.Length - (lastIndex + 1)));
                string format = name.Substring(index, lastIndex - index + 1);

                for (int i = 0; i < list.Count; i++)
                {
                    name = string.Concat(prefix, (i + counter).ToString(format), postfix);
                    XmlNode child = currNode.OwnerDocument.CreateNode(XmlNodeType.Element, name, "");
                    currNode.AppendChild(child);

                    // At the last segment, an item without a public Serialize method is written
                    // with SetXMLItem, which finds the element just created by its name. Any other
                    // item has its Serialize called with the new element while CreateXmlNode is
                    // on, so its keys can be created.
                    if (curr == nodenames.Count())
                    {
                        Type ItemType = list.GetType().GetGenericArguments()[0];
                        MethodInfo mInfo = ItemType.GetMethod("Serialize");
                        if (mInfo == null)
                        {
                            RASSerialize.SetXMLItem(currNode, ItemType, name, list[i]);
                        }
                        else
                        {
                            Thread.SetData(Thread.GetNamedDataSlot("CreateXmlNode"), true);
                            mInfo.Invoke(list[i], new object[] { false/*Save*/, child });
                            Thread.SetData(Thread.GetNamedDataSlot("CreateXmlNode"), false);
                        }
                    }
                    else
                        SaveList(list, child, nodenames, curr, i);
                }
            }
            else
            {
                XmlNode child = currNode.OwnerDocument.CreateNode(XmlNodeType.Element, name, "");
                currNode.AppendChild(child);

                if (curr == nodenames.Count())
                {
                    Type ItemType = list.GetType().GetGenericArguments()[0];
                    MethodInfo mInfo = ItemType.GetMethod("Serialize");
                    if (mInfo == null)
                    {
                        RASSerialize.SetXMLItem(currNode, ItemType, name, list[counter]);
                    }
                    else
                    {
                        Thread.SetData(Thread.GetNamedDataSlot("CreateXmlNode"), true);
                        mInfo.Invoke(list[counter], new object[] { false/*Save*/, child });
                        Thread.SetData(Thread.GetNamedDataSlot("CreateXmlNode"), false);
                    }
                }
                else
                    SaveList(list, child, nodenames, curr, counter);
            }
        }

        /// <summary>
        /// Returns null, not an empty array, for null or empty data.
        /// </summary>
        public static string[] SeperateBy(char delimiter, string data)
        {
            if (string.IsNullOrEmpty(data)) return null;
            return data.Split(new Char[] { delimiter });
        }

        public static void List(object obj, bool bLoad, bool bReplicate,
            ref XmlNode zeroSiteNode, ref XmlNode currSiteNode, string PropertyName, string XMLName, int initCounter = 0)
        {
            if (bReplicate)
            { 
                RASSerialize.List(obj,bLoad,ref zeroSiteNode,PropertyName,XMLName,initCounter);
            }
            else
            {
                RASSerialize.List(obj, bLoad, ref currSiteNode, PropertyName, XMLName, initCounter);
            }
        }

        /// <summary>
        /// Stores a string list as one element whose text ends each item with the delimiter, so [a,
        /// b] with * is saved as a*b*. On load, one trailing delimiter is dropped before splitting,
        /// which gives a and b back. A missing element or empty text leaves the list cleared, and
        /// non-empty text replaces the property with a new list. Only a public property is found.
        /// </summary>
        internal static void CSVList(object obj, bool bLoad, ref XmlNode parentNode, string PropertyName, string XMLName = null, char delimiter = '*')
        {
            if (XMLName == null) XMLName = PropertyName;

            PropertyInfo prop = obj.GetType().GetProperty(PropertyName);

            System.Collections.Generic.IList<string> list = (System.Collections.Generic.IList<string>)prop.GetValue(obj, null);
            if (bLoad)
            {
                list.Clear();

                XmlNode keyNode = parentNode.SelectSingleNode(XMLName);
                if (keyNode == null) return;  // saved empty: the key was removed
                Type ItemType = list.GetType().GetGenericArguments()[0];
                string csvstr = (string)GetXMLItem(keyNode.ParentNode, ItemType, keyNode.Name);
                if ((csvstr.Length > 0) && (csvstr.LastIndexOf(delimiter) == (csvstr.Length - 1)))
                {
                    csvstr = csvstr.Remove(csvstr.Length - 1);
                }
                
                string[] items = RASSerialize.SeperateBy(delimiter, csvstr);
                if (items != null)
                {
                    prop.SetValue(obj , items.ToList(), null);
                }
            }
            else
            {
                // The old element is removed first, and none is written for an empty list, which
                // load then reads back as empty.
                XmlNode child = parentNode.SelectSingleNode(XMLName);
                if (child != null)
                    parentNode.RemoveChild(child);

                if (list.Count > 0)
                {
                    child = parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, XMLName, "");
                    parentNode.AppendChild(child);

                    foreach (var item in list)
                    {
                        child.InnerText = child.InnerText + item + delimiter;
                    }
                }
            }
        }

        /// <summary>
        /// Loads or saves an IList property through numbered XML names, counting from initCounter.
        /// </summary>
        public static void List(object obj, bool bLoad, ref XmlNode parentNode, string PropertyName, string XMLName, int initCounter = 0)
        {
            PropertyInfo prop = obj.GetType().GetProperty(PropertyName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

            System.Collections.IList list = (System.Collections.IList)prop.GetValue(obj, null);
            
            if (bLoad)
            {
                list.Clear();

                // On load, the whole path serves as a pattern. The first and last zeros of
                // FileExt/item_0000 give the prefix FileExt/item_, the format 0000 and an empty
                // postfix, so with counter 1 the names FileExt/item_0001, FileExt/item_0002 and so
                // on are tried in turn. XMLName needs a zero here, because Substring fails when
                // IndexOf returns -1.
                int index = XMLName.IndexOf("0");
                int lastIndex = XMLName.LastIndexOf("0");
                string prefix = XMLName.Substring(0, index);
                string postfix = XMLName.Substring(lastIndex + 1, (XMLName.Length - (lastIndex + 1)));
                string format = XMLName.Substring(index, lastIndex - index + 1);
                
                int counter = initCounter;
                while (true)
                {
                    string name = string.Concat(prefix, counter.ToString(format), postfix);
                    XmlNode keyNode = parentNode.SelectSingleNode(name);
                    // Reading stops at the first missing index, so items after a gap are not
                    // loaded.
                    if (keyNode == null) break;

                    Type ItemType = list.GetType().GetGenericArguments()[0];
                    MethodInfo mInfo = ItemType.GetMethod("Serialize");
                    if (mInfo == null)
                    {
                        // Plain items are converted according to the list's element type. Items
                        // with a public Serialize method are built with their parameterless
                        // constructor and then load themselves from the node.
                        list.Add(RASSerialize.GetXMLItem(keyNode.ParentNode, ItemType, keyNode.Name));
                    }
                    else
                    {
                        object newItem = ItemType.GetConstructor(Type.EmptyTypes).Invoke(new Object[] { });
                        mInfo.Invoke(newItem, new object[] { true/*Load*/, keyNode });
                        list.Add(newItem);
                    }

                    counter++;
                }
            }
            else
            {
                // On save, the path is split at slashes. The first segment's element is removed
                // and is rebuilt only when the list has items, and SaveList then writes the rest
                // of the path starting from segment 1.
                string[] nodename = XMLName.Split(new Char[] { '/' });
                XmlNode child = parentNode.SelectSingleNode(nodename[0]);
                if (child != null)
                    parentNode.RemoveChild(child);

                if (list.Count > 0)
                {
                    child = parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, nodename[0], "");
                    parentNode.AppendChild(child);
                    SaveList(list, child, nodename, 1, initCounter);
                }
            }
        }
    }
}
