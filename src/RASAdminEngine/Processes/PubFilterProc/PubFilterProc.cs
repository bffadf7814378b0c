/*
 * Models and processes for the filters of a published item: users, clients, IP addresses, MAC
 * addresses, gateways and client operating systems. Each model overrides
 * UpdatePubItemFilterEntries to change PubObj, the item inherited from SetPubItemFilter, and
 * BaseSetPubItemFilterProc runs any of these models. Set models switch a filter on or off and, for
 * most filters, set replication, touching only the values given. Add models merge values into a
 * filter's list without duplicates, and the Remove model beneath each Add reuses its parsing with
 * Removing true. Get processes return one filter's list through PubItemReadProc.Select.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Net;
using System.Net.Sockets;
using PSAdmin;
using PSAdmin.Commands;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.Interface;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.PublishingProc;

namespace RASAdminEngine.Processes.PubFilterProc
{
    /// <summary>
    /// Runs a change of the filters of a published item (the model).
    /// </summary>
    public class BaseSetPubItemFilterProc : PubItemProc<SetPubItemFilter>
    {
        /// <summary>
        /// RASPubObjects.Any lets one process run every filter model against any kind of published
        /// item.
        /// </summary>
        public BaseSetPubItemFilterProc(Context context) : base(context, RASPubObjects.Any)
        {
        }
    }

    /// <summary>
    /// Whether a filter is on and whether it is the same in all sites.
    /// </summary>
    public abstract class SetFilterProcModel : SetPubItemFilter
    {
        /// <summary>
        /// Both are nullable, so a null value leaves that setting as it is.
        /// </summary>
        [Parameter(Mandatory = false)]
        public bool? Enable { get; set; }

        [Parameter(Mandatory = false)]
        public bool? Replicate { get; set; }
    }

    /// <summary>
    /// Adds the values to a filter's list, or removes them from it.
    /// </summary>
    public abstract class ChangeFilterProcModel : SetPubItemFilter
    {
        protected virtual bool Removing { get { return false; } }

        /// <summary>
        /// Adds each value not already present or, when Removing, removes the first equal entry and
        /// does nothing if there is none; equality is that of the element type. For a list A, B and
        /// values B, C, adding gives A, B, C and removing gives A.
        /// </summary>
        protected void Change<T>(List<T> list, IEnumerable<T> values)
        {
            foreach (T value in values)
            {
                if (Removing)
                    list.Remove(value);
                else if (!list.Contains(value))
                    list.Add(value);
            }
        }
    }

    #region User filter

    public class SetPubItemUserFilterProcModel : SetFilterProcModel
    {
        protected override void UpdatePubItemFilterEntries()
        {
            if (Enable.HasValue) PubObj.UserFilterEnabled = Enable.Value;
            if (Replicate.HasValue) PubObj.UserFilterReplicate = Replicate.Value;
        }
    }

    public class AddPubItemUserFilterProcModel : ChangeFilterProcModel
    {
        [Parameter(Mandatory = true, Position = 1)]
        public string[] Account { get; set; }

        /// <summary>
        /// The accounts, as the account directory names them.
        /// </summary>
        protected override void UpdatePubItemFilterEntries()
        {
            // Fetched from the service registry, so an IAccountManagement implementation must have
            // been registered, or the lookup throws.
            IAccountManagement directory = ProcessEngine.GetService<IAccountManagement>();
            // Through ToList, every account is translated before the allowed-users list is
            // changed.
            Change(PubObj.AllowedUsers, Account.Select(name =>
            {
                string sid = "", nameOnly = "", domain = "";
                bool isUser = false;
                // TranslateAccount fills in the SID, bare name, domain and user flag. The entry is
                // stored as domain\name, typed User or Group, together with the SID.
                directory.TranslateAccount(name, ref sid, ref nameOnly, ref domain, ref isUser);
                return new UserFilter(domain + "\\" + nameOnly, isUser ? "User" : "Group", sid);
            }).ToList());
        }
    }

    /// <summary>
    /// Removal parses accounts exactly as Add does, so an account is removed only if its translated
    /// entry equals one in the list.
    /// </summary>
    public class RemovePubItemUserFilterProcModel : AddPubItemUserFilterProcModel
    {
        /// <summary>
        /// This override is the only difference from Add, and it switches Change to removal.
        /// </summary>
        protected override bool Removing { get { return true; } }
    }

    public class GetPubItemUserFilterProcModel : PubItemProcModel
    {
    }

    public class GetPubItemUserFilterProc : PubItemReadProc<GetPubItemUserFilterProcModel>
    {
        public GetPubItemUserFilterProc(Context context) : base(context)
        {
        }

        protected override object Select(GetPubItemUserFilterProcModel model, PubItem item) { return item.AllowedUsers; }
    }

    #endregion

    #region Client filter

    public class SetPubItemClientFilterProcModel : SetFilterProcModel
    {
        protected override void UpdatePubItemFilterEntries()
        {
            if (Enable.HasValue) PubObj.ClientFilterEnabled = Enable.Value;
            if (Replicate.HasValue) PubObj.ClientFilterReplicate = Replicate.Value;
        }
    }

    public class AddPubItemClientFilterProcModel : ChangeFilterProcModel
    {
        [Parameter(Mandatory = true, Position = 1)]
        public string[] Client { get; set; }

        /// <summary>
        /// Client names are stored as the strings given.
        /// </summary>
        protected override void UpdatePubItemFilterEntries() { Change(PubObj.AllowedClients, Client); }
    }

    public class RemovePubItemClientFilterProcModel : AddPubItemClientFilterProcModel
    {
        protected override bool Removing { get { return true; } }
    }

    public class GetPubItemClientFilterProcModel : PubItemProcModel
    {
    }

    public class GetPubItemClientFilterProc : PubItemReadProc<GetPubItemClientFilterProcModel>
    {
        public GetPubItemClientFilterProc(Context context) : base(context)
        {
        }

        protected override object Select(GetPubItemClientFilterProcModel model, PubItem item) { return item.AllowedClients; }
    }

    #endregion

    #region IP filter

    public class SetPubItemIPFilterProcModel : SetFilterProcModel
    {
        protected override void UpdatePubItemFilterEntries()
        {
            if (Enable.HasValue) PubObj.IPFilterEnabled = Enable.Value;
            if (Replicate.HasValue) PubObj.IPFilterReplicate = Replicate.Value;
        }
    }

    public class AddPubItemIPFilterProcModel : ChangeFilterProcModel
    {
        /// <summary>
        /// IPv4 or IPv6 addresses or ranges ("first-last").
        /// </summary>
        [Parameter(Mandatory = true, Position = 1)]
        public string[] IP { get; set; }

        protected override void UpdatePubItemFilterEntries()
        {
            foreach (string ip in IP)
            {
                // Splitting on the dash gives one part for a single address, which is used as both
                // ends, or two parts for a range. Three or more parts, an end that does not parse,
                // or ends of different families throw. IPv6 text contains no dash, so it splits
                // the same way as IPv4.
                string[] ends = ip.Split('-');
                IPAddress from, to;
                if (ends.Length > 2 || !IPAddress.TryParse(ends[0].Trim(), out from) || !IPAddress.TryParse(ends[ends.Length - 1].Trim(), out to) || from.AddressFamily != to.AddressFamily)
                    throw new RASException("Invalid IP address or range: " + ip, ErrorCategory.InvalidArgument);
                // Because both ends share a family, a pair that is not IPv4 is IPv6, so each entry
                // goes into exactly one of the two lists.
                if (from.AddressFamily == AddressFamily.InterNetwork)
                    Change(PubObj.AllowedIP4s, new[] { new IP4Range(from, to) });
                else
                    Change(PubObj.AllowedIP6s, new[] { new IP6Range(from, to) });
            }
        }
    }

    public class RemovePubItemIPFilterProcModel : AddPubItemIPFilterProcModel
    {
        protected override bool Removing { get { return true; } }
    }

    public class GetPubItemIPFilterProcModel : PubItemProcModel
    {
    }

    public class GetPubItemIPFilterProc : PubItemReadProc<GetPubItemIPFilterProcModel>
    {
        public GetPubItemIPFilterProc(Context context) : base(context)
        {
        }

        protected override object Select(GetPubItemIPFilterProcModel model, PubItem item)
        {
            // Each range is shown as its From text when both ends are equal, or as From-To
            // otherwise, with IPv4 entries before IPv6. From and To are strings here, since the
            // conditional mixes r.From with a string concatenation.
            return new AllowedIPs
            {
                IP = item.AllowedIP4s.Select(r => r.From == r.To ? r.From : r.From + "-" + r.To)
                    .Concat(item.AllowedIP6s.Select(r => r.From == r.To ? r.From : r.From + "-" + r.To)).ToList()
            };
        }
    }

    #endregion

    #region MAC filter

    public class SetPubItemMACFilterProcModel : SetFilterProcModel
    {
        protected override void UpdatePubItemFilterEntries()
        {
            if (Enable.HasValue) PubObj.MACFilterEnabled = Enable.Value;
            if (Replicate.HasValue) PubObj.MACFilterReplicate = Replicate.Value;
        }
    }

    public class AddPubItemMACFilterProcModel : ChangeFilterProcModel
    {
        [Parameter(Mandatory = true, Position = 1)]
        public string[] MAC { get; set; }

        /// <summary>
        /// MAC addresses are compared and stored as the exact strings given, so two differently
        /// written forms of one address count as distinct entries.
        /// </summary>
        protected override void UpdatePubItemFilterEntries() { Change(PubObj.AllowedMACs, MAC); }
    }

    public class RemovePubItemMACFilterProcModel : AddPubItemMACFilterProcModel
    {
        protected override bool Removing { get { return true; } }
    }

    public class GetPubItemMACFilterProcModel : PubItemProcModel
    {
    }

    public class GetPubItemMACFilterProc : PubItemReadProc<GetPubItemMACFilterProcModel>
    {
        public GetPubItemMACFilterProc(Context context) : base(context)
        {
        }

        protected override object Select(GetPubItemMACFilterProcModel model, PubItem item) { return item.AllowedMACs; }
    }

    #endregion

    #region Gateway filter

    /// <summary>
    /// The gateway filter has only an on/off switch and no replicate setting.
    /// </summary>
    public class SetPubItemGWFilterProcModel : SetPubItemFilter
    {
        [Parameter(Mandatory = false)]
        public bool? Enable { get; set; }

        protected override void UpdatePubItemFilterEntries()
        {
            if (Enable.HasValue) PubObj.GWFilterEnabled = Enable.Value;
        }
    }

    public class AddPubItemGWFilterProcModel : ChangeFilterProcModel
    {
        [Parameter(Mandatory = true, Position = 1)]
        public string[] GW { get; set; }

        protected override void UpdatePubItemFilterEntries() { Change(PubObj.AllowedGWs, GW); }
    }

    public class RemovePubItemGWFilterProcModel : AddPubItemGWFilterProcModel
    {
        protected override bool Removing { get { return true; } }
    }

    public class GetPubItemGWFilterProcModel : PubItemProcModel
    {
    }

    public class GetPubItemGWFilterProc : PubItemReadProc<GetPubItemGWFilterProcModel>
    {
        public GetPubItemGWFilterProc(Context context) : base(context)
        {
        }

        protected override object Select(GetPubItemGWFilterProcModel model, PubItem item) { return item.AllowedGWs; }
    }

    #endregion

    /// <summary>
    /// Whether the client OS filter is on, and the client operating systems it lets through.
    /// </summary>
    public class SetPubItemClientOSFilterProcModel : SetPubItemFilter
    {
        [Parameter(Mandatory = false)]
        public bool? Enable { get; set; }

        [Parameter(Mandatory = false)]
        public string[] ClientOS { get; set; }

        protected override void UpdatePubItemFilterEntries()
        {
            if (Enable.HasValue) PubObj.ClientOSFilterEnabled = Enable.Value;
            // A given ClientOS list replaces the allowed list outright instead of merging into it,
            // so an empty array clears it; leaving ClientOS out keeps the list.
            if (ClientOS != null) PubObj.AllowedClientOS = ClientOS.ToList();
        }
    }
}
