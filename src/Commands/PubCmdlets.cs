/*
 * Cmdlets that create, fetch, change and delete published items by passing their parameters to the
 * PubCmdletHelper calls AddPubObj, GetListOfPubObj, GetPubObjByID, SetPubObj and DelPubObj.
 * Creation sends the name, the parent folder id, a previous id of 0 and the site id to AddPubObj,
 * and UpdateNewPubItem copies the optional settings onto the item. Get, Set and Remove share
 * PubItemGetUpdateBaseCmdlet. Its ProcessRecord picks items by parameter set (Name, Id or
 * InputObject), reading the protected fields m_Name, m_Id and m_InputObject that subclasses expose
 * as parameters, and then calls the virtual ProcessPubRecord on each item. The Set cmdlets turn
 * bLock on before the lookup, change the fetched copy through UpdatePubItemEntries and save it,
 * and they unlock the item if either step throws. PubConnItemSetCmdlet adds shortcut and start
 * settings on top of that.
 */
using System;
using System.Management.Automation;
using System.Collections.Generic;

namespace PSAdmin.Commands
{
    /// <summary>
    /// Creates one published item of type PubType per ProcessRecord call.
    /// </summary>
    public class PubItemNewCmdlet : PubCmdletHelper
    {
        /// <summary>
        /// Required, 1 to Constants.MaxLengthString (255) characters.
        /// </summary>
        [Parameter(Position = 0, Mandatory = true)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name { get; set; }
        /// <summary>
        /// Bound from the pipeline, so each piped folder runs ProcessRecord once and creates one
        /// item named Name under that folder.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipeline = true)]
        public PubFolder ParentFolder { get; set; }
        [Parameter(Mandatory = false)]
        [ValidateLength(1, 260)]
        public string Icon { internal get; set; }
        [Parameter(Mandatory = false)]
        public uint? IconIndex { internal get; set; }
        [Parameter(Mandatory = false)]
        public bool? Enable { get; set; }
        [Parameter(Mandatory = false)]
        [ValidateLength(0, Constants.MaxLengthString)]
        public string Description { get; set; }
        [Parameter(Mandatory = false)]
        public Site[] PublishToSite { get; set; }
        /// <summary>
        /// ValidateRange rejects an explicit 0, so 0 means the parameter was not passed; this class
        /// hands that 0 to AddPubObj unchanged, whereas the Get/Set base swaps it for the current
        /// site.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateRange(1, uint.MaxValue)]
        public uint SiteId { get; set; }
        /// <summary>
        /// Not a parameter, so it must be set in code before ProcessRecord runs; left unset it
        /// holds the enum default RASPubObjects.Any (0).
        /// </summary>
        internal RASPubObjects PubType { get; set; }

        protected override void ProcessRecord()
        {
            // Writes whatever AddPubObj returns, so the created object flows on down the pipeline.
            WriteObject(ProcessNewRecord(PubType));
        }

        /// <summary>
        /// Builds the create call from the bound parameters: with no ParentFolder the parent id is
        /// 0, and previousId is always 0. For example, a piped folder with Id 12 gives
        /// AddPubObj(objType, Name, 12, 0, SiteId).
        /// </summary>
        protected RASBaseObj ProcessNewRecord(RASPubObjects objType, string otherParms = "")
        {

            //Get PArentID
            uint parentid = 0;
            if (ParentFolder != null) parentid = ParentFolder.Id;
            
            //No previous item to prepend it to
            uint previousId = 0;
            
            //Create
            return AddPubObj(objType, Name, parentid, previousId, SiteId);
        }

        /// <summary>
        /// Copies the optional parameters onto pubObj and returns true. Unlike the Set path, this
        /// always writes both icon ids: the new icon's ids when Icon is given, otherwise 0 for
        /// both.
        /// </summary>
        protected override bool UpdateNewPubItem(ref PubItem pubObj)
        {

            //Update
            if (Enable.HasValue) pubObj.Enabled = Enable.GetValueOrDefault();
            // ValidateLength allows an empty Description, but an empty string is skipped here, so
            // it cannot clear the text.
            if (!String.IsNullOrEmpty(Description)) pubObj.Description = Description;
            if (!String.IsNullOrEmpty(Icon))
            {
                // CreateIcon fills both ids through ref. The index falls back to 0 when IconIndex
                // is not passed, so Icon alone uses index 0.
                uint standardId = 0, hdId = 0;
                uint iconindex = 0;
                if (IconIndex.HasValue) iconindex = IconIndex.Value;

                CreateIcon(Icon, iconindex, ref standardId, ref hdId, true);
                pubObj.IconId = standardId;
                pubObj.HDIconId = hdId;
            }
            else
            {
                if (IconIndex.HasValue) WriteWarning("IconIndex value is ignored, since the Icon parameter was not passed.");
                // Without Icon, both icon ids are reset to 0 rather than left as they were.
                pubObj.IconId = 0;
                pubObj.HDIconId = 0;
            }
          
            //Publish To
            if (PublishToSite != null) 
            {
                // A given site list replaces the existing one, while null (parameter not passed)
                // leaves it alone. Ids are added in the order passed and repeats are kept, so
                // sites with Ids 3, 5, 3 give [3, 5, 3].
                pubObj.PublishToSite.Clear();
                foreach (Site site in PublishToSite)
                {
                    pubObj.PublishToSite.Add(site.Id);
                }

                //Just to make sure publishtosizes are defined
                if (pubObj.PublishToSite.Count == 0)
                {
                    // An empty array has just cleared the list, so the command stops with a
                    // terminating error instead of keeping an item with no sites.
                    ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("No site to publish too!"), "", ErrorCategory.InvalidOperation, null));
                }
            }
            
            
            return true;
        }
    }

    /// <summary>
    /// Subclasses bind m_Name, m_Id and m_InputObject to parameters in the Name, Id and InputObject
    /// parameter sets, and override ProcessPubRecord to act on each item found.
    /// </summary>
    public class PubItemGetUpdateBaseCmdlet : PubCmdletHelper
    {

        protected string m_Name;
        protected uint m_Id;
        protected PubItem m_InputObject;

        
        [Parameter(Mandatory = false)]
        [ValidateRange(1, uint.MaxValue)]
        public uint SiteId { get; set; }
        /// <summary>
        /// Passed to every lookup as its lock flag; the Set cmdlets set it to true before the
        /// lookup runs.
        /// </summary>
        internal bool bLock { get; set; }
        /// <summary>
        /// Internal and not a parameter; when it is null, the Name lookup receives uint.MaxValue as
        /// the parent id.
        /// </summary>
        internal PubFolder PubParent { get; set; }
        internal RASPubObjects PubType { get; set; }
        protected override void ProcessRecord()
        {
            
            //Get Parent;
            uint parentid = PubParent != null ? PubParent.Id : uint.MaxValue;
            
            //Figure out the siteid to use
            if (SiteId == 0) SiteId = RASSession.m_RemoteSettings.GetCurrentSiteId();
            
            List<PubItem> pubObjs = null;
            switch (this.ParameterSetName)
            {
                // A null m_Name becomes an empty path string before the list lookup.
                case "Name"://by name
                    string strPath = "";
                    if (m_Name != null) strPath = m_Name;
                    pubObjs = GetListOfPubObj(parentid, strPath, PubType, SiteId, bLock);
                    break;
                case "Id":
                    // The Id lookup gives at most one item; a null result leaves pubObjs null.
                    PubItem pubObj = GetPubObjByID(m_Id, PubType, SiteId, bLock);
                    if (pubObj != null)
                    {
                        pubObjs = new List<PubItem>();
                        pubObjs.Add(pubObj);
                    }
                    break;
                case "InputObject"://value or passed from pipe
                   
                    if (m_InputObject != null)
                    {
                        List<PubItem> checkObjs = new List<PubItem>();
                        // Any accepts every type; otherwise the piped item's Type must equal
                        // PubType, or the item is skipped with a warning.
                        if (PubType == RASPubObjects.Any || m_InputObject.Type == PubType)
                        {
                            // When locking, the item is fetched again by its Id with the lock
                            // flag, and that fresh copy is processed instead of the piped object;
                            // if the fetch returns null, nothing is processed.
                            if (bLock)
                            {
                                //Attempt to get field
                                PubItem newObj = GetPubObjByID(m_InputObject.Id, PubType, SiteId, true);
                                if (newObj != null) checkObjs.Add(newObj);
                            }
                            else checkObjs.Add(m_InputObject);
                        }
                        else
                        {
                            WriteWarning("Skipping Published item  Name:" + m_InputObject.Name + " ID:" + m_InputObject.Id + " - Invalid Type");
                        }

                        //Ok..set to pubobjs!
                        if (checkObjs.Count > 0) pubObjs = checkObjs;
                    }
                    break;
                default:
                    // Any parameter set name other than these three throws ArgumentException.
                    throw (new ArgumentException("Bad ParameterSet Name"));
            }

            //Loop through each one [could be empty] and do what we need
            if ((pubObjs == null) || (pubObjs.Count == 0))
            {
                // With no match, a single null is written to the pipeline instead of nothing, and
                // ProcessPubRecord is never called.
                WriteObject(null);
                return;
            }

            foreach (PubItem pubObj in pubObjs)
            {
                ProcessPubRecord(pubObj);
            }
        }
        /// <summary>
        /// Per-item hook that does nothing here. PubItemGetCmdlet writes the item, the Set cmdlets
        /// update and save it, and Remove deletes it.
        /// </summary>
        protected virtual void ProcessPubRecord(PubItem pubObj)
        {

        }
    }

    public class PubItemGetCmdlet : PubItemGetUpdateBaseCmdlet
    {
        /// <summary>
        /// Name and Id are both position 0 but belong to different parameter sets, so a positional
        /// value binds to only one of them.
        /// </summary>
        [Parameter(Position = 0, ParameterSetName = "Name", Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        [Parameter(ParameterSetName = "Id", Mandatory = false, Position = 0)]
        [ValidateRange(1, uint.MaxValue)]
        public uint Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }
        protected override void ProcessPubRecord(PubItem pubObj)
        {
            WriteObject(pubObj);
        }
    }

    public class PubItemUpdateCmdlet : PubItemGetUpdateBaseCmdlet
    {
        /// <summary>
        /// Makes Id mandatory within the Id set; the InputObject set comes from the subclasses
        /// below.
        /// </summary>
        [Parameter(ParameterSetName = "Id", Mandatory = true, Position = 0)]
        [ValidateRange(1, uint.MaxValue)]
        public uint Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }
    }
    public class PubItemSetCmdlet : PubItemUpdateCmdlet
    {
        [Parameter(ParameterSetName = "InputObject", Mandatory = true, ValueFromPipeline = true, Position = 0)]
        public PubItem InputObject
        {
            get { return m_InputObject; }
            set { m_InputObject = value; }
        }
        [Parameter(Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string NewName { get; set; }
        [Parameter(Mandatory = false)]
        [ValidateLength(1, 260)]
        public string Icon { internal get; set; }
        [Parameter(Mandatory = false)]
        public uint? IconIndex { internal get; set; }
        [Parameter(Mandatory = false)]
        public bool? Enable { get; set; }
        [Parameter(Mandatory = false)]
        [ValidateLength(0, Constants.MaxLengthString)]
        public string Description { get; set; }
        [Parameter(Mandatory = false)]
        public Site[] PublishToSite { get; set; }

        protected override void ProcessRecord()
        {
            // Must be set before base.ProcessRecord so that every lookup fetches with the lock
            // flag on.
            bLock = true; //lock it
            
            
            base.ProcessRecord();
        }
        protected override void ProcessPubRecord(PubItem pubObj)
        {
            // UpdatePubItemEntries and SetPubObj share one try. Any exception from either one,
            // including a failed cast in a subclass override, unlocks the item first, because
            // ThrowTerminatingError ends the command and nothing after it runs.
            try
            {
                UpdatePubItemEntries(pubObj);
                SetPubObj(pubObj);
            }
            catch (Exception e)
            {
                UnlockObj(pubObj);
                ThrowTerminatingError(new ErrorRecord(e, "", ErrorCategory.InvalidOperation, null));
            }
        }
        /// <summary>
        /// Only passed values change the item, and null or empty parameters leave fields as they
        /// were. Unlike creation, a missing Icon keeps the current icon ids. Always returns true.
        /// </summary>
        protected virtual bool UpdatePubItemEntries(PubItem pubObj)
        {
            //Update
            if (!String.IsNullOrEmpty(NewName)) pubObj.Name = NewName;
            if (!String.IsNullOrEmpty(Icon))
            {
                uint iconindex=0;
                if (IconIndex.HasValue) iconindex = IconIndex.Value;

                uint standardId = 0, hdId = 0;
                CreateIcon(Icon, iconindex, ref standardId, ref hdId, true);
                pubObj.IconId = standardId;
                pubObj.HDIconId = hdId;
            }
            else if (IconIndex.HasValue) WriteWarning("IconIndex value is ignored, since the Icon parameter was not passed.");
            if (Enable.HasValue) pubObj.Enabled = Enable.GetValueOrDefault();
            if (!String.IsNullOrEmpty(Description)) pubObj.Description = Description;

            //Set Publish To
            if (PublishToSite != null)
            {
                // A given site list replaces the existing one. An empty array leaves the list
                // empty, since this path has no count check like the create path.
                pubObj.PublishToSite.Clear();
                foreach(Site site in PublishToSite) pubObj.PublishToSite.Add(site.Id);
            }

            return true;
        }
    }

    public class PubItemRemoveCmdlet : PubItemUpdateCmdlet
    {
        [Parameter(ParameterSetName = "InputObject", Mandatory = true, ValueFromPipeline = true, Position = 0)]
        public PubItem InputObject
        {
            get { return m_InputObject; }
            set { m_InputObject = value; }
        }
        
        /// <summary>
        /// Name and Id lookups were requested with PubType, and piped items were already filtered
        /// by type in the base, so this repeats the filter before DelPubObj. A mismatch stops the
        /// command; for example, PubType RDSApp gives "Failed to retrieve published RDSApp item".
        /// </summary>
        protected override void ProcessPubRecord(PubItem pubObj)
        {
            //Apply to app if expected type is what we expected..
            if (PubType == RASPubObjects.Any || pubObj.Type == PubType)
            {
                DelPubObj(pubObj);
            }
            else
            {
                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException("Failed to retrieve published " +PubType.ToString() + " item"), "", ErrorCategory.InvalidOperation, null));
            }
        }
    }

    //ConnItem common set stuff
    public class PubConnItemSetCmdlet : PubItemSetCmdlet
    {
        [Parameter(Mandatory = false)]
        public bool? ReplicateShortcutSettings { get; set; }
        [Parameter(Mandatory = false)]
        public bool? CreateShortcutOnDesktop { get; set; }
        [Parameter(Mandatory = false)]
        public bool? CreateShortcutInStartFolder { get; set; }
        [Parameter(Mandatory = false)]
        public bool? CreateShortcutInStartUpFolder { get; set; }
        [Parameter(Mandatory = false)]
        [ValidateLength(1, Constants.MaxLengthString)]
        public string StartPath { get; set; }
        [Parameter(Mandatory = false)]
        public bool? InheritShorcutDefaultSettings { get; set; }
        [Parameter(Mandatory = false)]
        public bool? StartOnLogon { get; set; }
        protected override void ProcessRecord()
        {
            bLock = true; //lock it

            base.ProcessRecord();
        }
        /// <summary>
        /// Runs the common Set updates first, then casts to PubConnItem. An item of another type
        /// throws InvalidCastException here, and ProcessPubRecord catches it, unlocks the item and
        /// stops the command.
        /// </summary>
        protected override bool UpdatePubItemEntries(PubItem pubObj)
        {
            //Call App update
            base.UpdatePubItemEntries(pubObj);
            //App item
            PubConnItem appItem = (PubConnItem)pubObj;
            if (!String.IsNullOrEmpty(StartPath)) appItem.StartPath = StartPath;

            if (StartOnLogon.HasValue) appItem.StartOnLogon = StartOnLogon.Value;
            if (InheritShorcutDefaultSettings.HasValue) appItem.InheritShorcutDefaultSettings = InheritShorcutDefaultSettings.Value;

            // Each shortcut flag is copied only when passed; a null check on a bool? is the same
            // test as HasValue.
            if(ReplicateShortcutSettings!=null) appItem.ReplicateShortcutSettings=ReplicateShortcutSettings.Value;
            if(CreateShortcutOnDesktop!=null) appItem.CreateShortcutOnDesktop=CreateShortcutOnDesktop.Value;
            if(CreateShortcutInStartUpFolder!=null) appItem.CreateShortcutInStartUpFolder=CreateShortcutInStartUpFolder.Value;
            if(CreateShortcutInStartFolder!=null)appItem.CreateShortcutInStartFolder=CreateShortcutInStartFolder.Value;
           

            return true;
        }
    }
}
