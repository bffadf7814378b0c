using PSAdmin.Attributes;
using PSAdmin.Core.Interfaces;
using PSAdmin.Helpers;
using RASAdminEngine.Processes.RASConnectionProc;
using System.Management.Automation;

namespace PSAdmin.Commands
{
    /// <summary>
    /// <para type="synopsis">Get the list of Mac addresses.</para>
    /// <para type="description">Use this cmdlet to get the list of Mac addresses.</para>
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "2FAExcludeMACList", HelpUri = "https://docs.example/ras/v17/PowerShell-Guide/PSAdmin/index.html#Get-2FAExcludeMACList")]
    [OutputType(typeof(string[]))]
    public class Get2FAExcludeMACListCommand : RASCmdlet<Get2FAExcludeMACListProcModel, Get2FAExcludeMACListProc>
    {
    }
}
