/*
 * Handles the site cmdlets: listing, creating, renaming and removing sites, and reading a site's
 * status. Each process gets its helper through Use, and most of them find the target site with
 * ListObjects.Find, choosing between the Id and Name parameter sets by the name of the set that
 * was bound. The site lookups pass 0 as their site argument. Creating a site also adds its first
 * Publishing Agent. Removing a site first deletes the groups and servers that belong to it, and
 * deletes the site itself last.
 */
using System;
using System.Management.Automation;
using PSAdmin;
using RASAdminEngine.Core;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.OutputModels;
using RASAdminEngine.Processes.PAProc;

namespace RASAdminEngine.Processes.SiteProc
{
    /// <summary>
    /// The Name set makes Name optional, and the Id set makes Id mandatory. SetSiteProcModel
    /// inherits both sets, so Set-Site selects its site the same way.
    /// </summary>
    public class GetSiteProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The name of the site; all sites when omitted.</para>
        /// </summary>
        [Parameter(Mandatory = false, Position = 0, ParameterSetName = "Name")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name { get; set; }

        /// <summary>
        /// <para type="description">The ID of the site.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Id")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint Id { get; set; }
    }

    public class GetSiteProc : BaseProcess<GetSiteProcModel>
    {
        public GetSiteProc(Context context) : base(context)
        {
        }

        protected override object Run(GetSiteProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            // Only the Name set with no name given lists every site. A name given in that set, or
            // any call in the Id set, goes through ListObjects.Find instead.
            if (model.GetParameterSetName() == "Name" && model.Name == null)
            {
                return helper.GetListOfListObj(RASObjects.Site, 0);
            }
            // ListObjects.Find reads Id or Name according to the set name passed in, so the unused
            // one of the two is ignored.
            return ListObjects.Find(helper, RASObjects.Site, model.GetParameterSetName(), model.Id, model.Name, 0);
        }
    }

    public class NewSiteProcModel : BaseProcModel
    {
        /// <summary>
        /// <para type="description">The name of the new site.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Server")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name { get; set; }

        /// <summary>
        /// <para type="description">The server of the site's first (master) Publishing Agent.</para>
        /// </summary>
        [Parameter(Mandatory = true, Position = 1, ParameterSetName = "Server")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Server { get; set; }
    }

    /// <summary>
    /// Adds a site and its master Publishing Agent.
    /// </summary>
    public class NewSiteProc : BaseProcess<NewSiteProcModel>
    {
        public NewSiteProc(Context context) : base(context)
        {
        }

        protected override object Run(NewSiteProcModel model)
        {
            // A single PAHelper adds both the site and its Publishing Agent.
            PAHelper helper = Use(new PAHelper());
            // The site has to exist first, because its Id is the parent passed when the agent is
            // added.
            RASBaseObj site = helper.AddListObj(RASObjects.Site, 0, model.Name);
            // The Server given becomes the new site's Publishing Agent, added as Win32. The site
            // object is returned, not the agent.
            helper.AddListObj(RASObjects.PA, site.Id, model.Server, RASAgentOSType.Win32, true);
            return site;
        }
    }

    public class SetSiteProcModel : GetSiteProcModel
    {
        /// <summary>
        /// <para type="description">The new name of the site.</para>
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string NewName { get; set; }
    }

    public class SetSiteProc : BaseProcess<SetSiteProcModel>
    {
        public SetSiteProc(Context context) : base(context)
        {
        }

        protected override object Run(SetSiteProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            // This lookup passes an extra true argument that the Get and Remove lookups leave out.
            // The cast assumes the object found is a Site.
            Site site = (Site)ListObjects.Find(helper, RASObjects.Site, model.GetParameterSetName(), model.Id, model.Name, 0, true);
            // The name changes only when NewName was given. Without NewName the update runs with
            // the name left as it was.
            ListObjects.Update(helper, site, () =>
            {
                if (model.NewName != null)
                    site.Name = model.NewName;
            });
            return null;
        }
    }

    /// <summary>
    /// Both sets are mandatory here, unlike the Get model, so a single site is always named.
    /// GetSiteStatusProcModel reuses this model.
    /// </summary>
    public class RemoveSiteProcModel : BaseProcModel
    {
        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Id")]
        [ValidateRange(1, UInt32.MaxValue)]
        public uint Id { get; set; }

        [Parameter(Mandatory = true, Position = 0, ParameterSetName = "Name")]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name { get; set; }
    }

    /// <summary>
    /// Removes a site (not the licensing site) with its servers and groups.
    /// </summary>
    public class RemoveSiteProc : BaseProcess<RemoveSiteProcModel>
    {
        public RemoveSiteProc(Context context) : base(context)
        {
        }

        protected override object Run(RemoveSiteProcModel model)
        {
            BaseCmdletHelper helper = Use(new BaseCmdletHelper());
            Site site = (Site)ListObjects.Find(helper, RASObjects.Site, model.GetParameterSetName(), model.Id, model.Name, 0);
            // This check runs before anything is deleted, so removing the licensing site fails and
            // leaves every one of its objects in place.
            if (site.LicensingSite)
            {
                throw new RASException("Site " + site.Name + " is the licensing site and cannot be removed", ErrorCategory.InvalidOperation);
            }
            // The object types are deleted in this order: RDS groups, then RDS, then gateways,
            // then Publishing Agents. The site is deleted only after all four.
            foreach (RASObjects table in new[] { RASObjects.RDSGroup, RASObjects.RDS, RASObjects.GW, RASObjects.PA })
            {
                // Each type's list is fetched for this site's Id, and every object in it is
                // deleted by its own name and Id.
                foreach (RASBaseObj obj in helper.GetListOfListObj(table, site.Id))
                    helper.DelListObj(table, obj.GetObjectName(), obj.Id);
            }
            helper.DelListObj(RASObjects.Site, site.Name, site.Id);
            return null;
        }
    }

    public class GetSiteStatusProcModel : RemoveSiteProcModel
    {
    }

    public class GetSiteStatusProc : BaseProcess<GetSiteStatusProcModel>
    {
        public GetSiteStatusProc(Context context) : base(context)
        {
        }

        protected override object Run(GetSiteStatusProcModel model)
        {
            RASBaseObj site = ListObjects.Find(Use(new BaseCmdletHelper()), RASObjects.Site, model.GetParameterSetName(), model.Id, model.Name, 0);
            // The status XML is loaded for the site's Id and wrapped in a SiteSysInfo for output.
            return new SiteSysInfo(ServerSysInfo.Load(RASObjects.Site, site.Id));
        }
    }
}
