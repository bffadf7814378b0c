/*
 * Supplies Set, Add, Get and Remove cmdlets for each of the user, client, IP and MAC filters of a
 * published item. It also supplies SetPubItemFilter, an abstract base for cmdlets that change a
 * published item's filter entries in place. That base asks for a lock before the inherited record
 * processing runs, lets a subclass edit the entries and then saves the item. On any failure it
 * unlocks the item and stops the command. The Set, Add and Remove cmdlets all run
 * BaseSetPubItemFilterProc with a model for each filter kind and operation, while each Get cmdlet
 * has its own proc and declares an output type.
 */
using RASAdminEngine.Processes.PubFilterProc;
using RASAdminEngine.Core.OutputModels;
using PSAdmin.Helpers;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// Changes a published item (locked, changed by UpdatePubItemFilterEntries, saved): the model of the filter jobs.
    /// </summary>
    public abstract class SetPubItemFilter : PubItemUpdateCmdlet
    {
        /// <summary>
        /// Binds a PubItem that is piped in or given first by position. It is mandatory only in the
        /// InputObject parameter set and is stored in the inherited field m_InputObject.
        /// </summary>
        [Parameter(ParameterSetName = "InputObject", Mandatory = true, ValueFromPipeline = true, Position = 0)]
        public PubItem InputObject
        {
            get { return m_InputObject; }
            set { m_InputObject = value; }
        }

        /// <summary>
        /// Holds the item being processed. Only ProcessPubRecord sets it, and it does so before
        /// UpdatePubItemFilterEntries runs, so subclasses read it there.
        /// </summary>
        protected PubItem PubObj { get; private set; }

        /// <summary>
        /// Subclasses change PubObj's filter entries here. Throwing makes ProcessPubRecord unlock
        /// the item and end the command instead of saving.
        /// </summary>
        protected abstract void UpdatePubItemFilterEntries();

        protected override void ProcessRecord()
        {
            // The lock request is set before base.ProcessRecord, so it is in place for the whole
            // base run; the failure path in ProcessPubRecord undoes it with UnlockObj.
            bLock = true;
            base.ProcessRecord();
        }

        protected override void ProcessPubRecord(PubItem pubObj)
        {
            // Stored first so that UpdatePubItemFilterEntries, which takes no argument, can reach
            // the item.
            PubObj = pubObj;
            try
            {
                // Entries are changed before SetPubObj saves the item, so a throw here skips the
                // save. A throw from SetPubObj itself lands in the same handler.
                UpdatePubItemFilterEntries();
                SetPubObj(pubObj);
            }
            catch (System.Exception e)
            {
                // Unlocking comes first because ThrowTerminatingError throws, so nothing after it
                // runs.
                UnlockObj(pubObj);
                // Wraps the exception with an empty error id, the InvalidOperation category and no
                // target object. Because the error is terminating, it stops the command and any
                // items still in the pipeline are not processed.
                ThrowTerminatingError(new ErrorRecord(e, "", ErrorCategory.InvalidOperation, null));
            }
        }
    }

    #region User Filter

    #region Set-PubItemUserFilter & Get-PubItemUserFilter

    /// <summary>
    /// One proc, BaseSetPubItemFilterProc, serves every Set, Add and Remove filter cmdlet here; the
    /// model type alone decides which filter and which operation.
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "PubItemUserFilter", DefaultParameterSetName = "Id", HelpUri = Help.SetPubItemUserFilter)]
    public class SetPubItemUserFilterCommand : RASCmdlet<SetPubItemUserFilterProcModel, BaseSetPubItemFilterProc>
    {
        /// <summary>
        /// Empty hook: replacing the user filter returns nothing.
        /// </summary>
        protected override void ReturnObj(object model)
        { }
    }

    /// <summary>
    /// Outputs the user filter as a UserFilter array through the inherited ReturnObj.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "PubItemUserFilter", DefaultParameterSetName = "Id", HelpUri = Help.GetPubItemUserFilter)]
    [OutputType(typeof(UserFilter[]))]
    public class GetPubItemUserFilterCommand : RASCmdlet<GetPubItemUserFilterProcModel, GetPubItemUserFilterProc>
    { }

    #endregion

    #region Add-PubItemUserFilter

    [Cmdlet(VerbsCommon.Add, "PubItemUserFilter", DefaultParameterSetName = "Id", HelpUri = Help.AddPubItemUserFilter)]
    public class AddPubItemUserFilterCommand : RASCmdlet<AddPubItemUserFilterProcModel, BaseSetPubItemFilterProc>
    {
        /// <summary>
        /// Empty hook: adding user filter entries returns nothing.
        /// </summary>
        protected override void ReturnObj(object model)
        { }
    }

    #endregion

    #region Remove-PubItemUserFilter

    [Cmdlet(VerbsCommon.Remove, "PubItemUserFilter", DefaultParameterSetName = "Id", HelpUri = Help.RemovePubItemUserFilter)]
    public class RemovePubItemUserFilterCommand : RASCmdlet<RemovePubItemUserFilterProcModel, BaseSetPubItemFilterProc>
    {
        protected override void ReturnObj(object model)
        { }
    }

    #endregion

    #endregion

    #region Client Filter

    #region Set-PubItemClientFilter

    [Cmdlet(VerbsCommon.Set, "PubItemClientFilter", DefaultParameterSetName = "Id", HelpUri = Help.SetPubItemClientFilter)]
    public class SetPubItemClientFilterCommand : RASCmdlet<SetPubItemClientFilterProcModel, BaseSetPubItemFilterProc>
    {
        protected override void ReturnObj(object model)
        { }
    }

    #endregion

    #region Add-PubItemClientFilter

    [Cmdlet(VerbsCommon.Add, "PubItemClientFilter", DefaultParameterSetName = "Id", HelpUri = Help.AddPubItemClientFilter)]
    public class AddPubItemClientFilterCommand : RASCmdlet<AddPubItemClientFilterProcModel, BaseSetPubItemFilterProc>
    {
        protected override void ReturnObj(object model)
        { }
    }

    #endregion

    #region Get-PubItemClientFilter

    /// <summary>
    /// Client filter entries come back as a plain string array.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "PubItemClientFilter", DefaultParameterSetName = "Id", HelpUri = Help.GetPubItemClientFilter)]
    [OutputType(typeof(string[]))]
    public class GetPubItemClientFilterCommand : RASCmdlet<GetPubItemClientFilterProcModel, GetPubItemClientFilterProc>
    { }

    #endregion

    #region Remove-PubItemClientFilter

    [Cmdlet(VerbsCommon.Remove, "PubItemClientFilter", DefaultParameterSetName = "Id", HelpUri = Help.RemovePubItemClientFilter)]
    public class RemovePubItemClientFilterCommand : RASCmdlet<RemovePubItemClientFilterProcModel, BaseSetPubItemFilterProc>
    {
        protected override void ReturnObj(object model)
        { }
    }

    #endregion

    #endregion

    #region IP Filter

    #region Set-PubItemIPFilter

    [Cmdlet(VerbsCommon.Set, "PubItemIPFilter", DefaultParameterSetName = "Id", HelpUri = Help.SetPubItemIPFilter)]
    public class SetPubItemIPFilterCommand : RASCmdlet<SetPubItemIPFilterProcModel, BaseSetPubItemFilterProc>
    {
        protected override void ReturnObj(object model)
        { }
    }

    #endregion

    #region Add-PubItemIPFilter

    [Cmdlet(VerbsCommon.Add, "PubItemIPFilter", DefaultParameterSetName = "Id", HelpUri = Help.AddPubItemIPFilter)]
    public class AddPubItemIPFilterCommand : RASCmdlet<AddPubItemIPFilterProcModel, BaseSetPubItemFilterProc>
    {
        protected override void ReturnObj(object model)
        { }
    }

    #endregion

    #region Get-PubItemIPFilter

    /// <summary>
    /// Unlike the other Get filter cmdlets, this one returns the IP filter as a single AllowedIPs
    /// object rather than an array.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "PubItemIPFilter", DefaultParameterSetName = "Id", HelpUri = Help.GetPubItemIPFilter)]
    [OutputType(typeof(AllowedIPs))]
    public class GetPubItemIPFilterCommand : RASCmdlet<GetPubItemIPFilterProcModel, GetPubItemIPFilterProc>
    { }

    #endregion 

    #region Remove-PubItemIPFilter

    [Cmdlet(VerbsCommon.Remove, "PubItemIPFilter", DefaultParameterSetName = "Id", HelpUri = Help.RemovePubItemIPFilter)]
    public class RemovePubItemIPFilterCommand : RASCmdlet<RemovePubItemIPFilterProcModel, BaseSetPubItemFilterProc>
    {
        protected override void ReturnObj(object model)
        { }
    }

    #endregion

    #endregion

    #region MAC Filter

    #region Set-PubItemMACFilter

    [Cmdlet(VerbsCommon.Set, "PubItemMACFilter", DefaultParameterSetName = "Id", HelpUri = Help.SetPubItemMACFilter)]
    public class SetPubItemMACFilterCommand : RASCmdlet<SetPubItemMACFilterProcModel, BaseSetPubItemFilterProc>
    {
        protected override void ReturnObj(object model)
        { }
    }

    #endregion

    #region Get-PubItemMACFilter

    /// <summary>
    /// MAC entries, like client entries, are output as a string array.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "PubItemMACFilter", DefaultParameterSetName = "Id", HelpUri = Help.GetPubItemMACFilter)]
    [OutputType(typeof(string[]))]
    public class GetPubItemMACFilterCommand : RASCmdlet<GetPubItemMACFilterProcModel, GetPubItemMACFilterProc>
    { }

    #endregion

    #region Add-PubItemMACFilter

    [Cmdlet(VerbsCommon.Add, "PubItemMACFilter", DefaultParameterSetName = "Id", HelpUri = Help.AddPubItemMACFilter)]
    public class AddPubItemMACFilterCommand : RASCmdlet<AddPubItemMACFilterProcModel, BaseSetPubItemFilterProc>
    {
        protected override void ReturnObj(object model)
        { }
    }

    #endregion

    #region Remove-PubItemMACFilter

    [Cmdlet(VerbsCommon.Remove, "PubItemMACFilter", DefaultParameterSetName = "Id", HelpUri = Help.RemovePubItemMACFilter)]
    public class RemovePubItemMACFilterCommand : RASCmdlet<RemovePubItemMACFilterProcModel, BaseSetPubItemFilterProc>
    {
        /// <summary>
        /// Empty hook, as for every filter-changing cmdlet in this file.
        /// </summary>
        protected override void ReturnObj(object model)
        { }
    }

    #endregion

    #endregion
}
