/*
 * Resolves a Windows account name into its SID string, bare name, domain or machine, and whether
 * it is a user, by translating name to SID and back, then looking the SID up in a machine or
 * domain principal context.
 */
using System;
using System.DirectoryServices.AccountManagement;
using System.Security.Principal;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.Interface;

namespace PSAdmin.Helpers
{
    public class AccountManagement : IAccountManagement
    {
        /// <summary>
        /// Try get account name, domain, machine, SID and User/Group indication if possible.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool TranslateAccount(string Name, ref string SIDStr, ref string NameOnly, ref string DomainMachineBuiltin, ref bool bUser)
        {
            // Runs outside the try block, so a name that cannot be mapped throws to the caller
            // instead of returning false.
            SecurityIdentifier pSid = (SecurityIdentifier)new NTAccount(Name).Translate(typeof(SecurityIdentifier));
            SIDStr = pSid.ToString();

            string[] parts = pSid.Translate(typeof(NTAccount)).Value.Split('\\');
            if (parts.Length == 1)
            {
                DomainMachineBuiltin = Environment.MachineName;
            }
            else
            {
                DomainMachineBuiltin = parts[0];
            }

            // A single part is the bare name with the local machine as its owner; with two parts
            // the second is the name.
            if (parts.Length == 1)
            {
                NameOnly = parts[0];
            }
            else
            {
                NameOnly = parts[1];
            }
            try
            {
                var contextType = ContextType.Machine;
                var compName = Environment.MachineName;

                // The comparisons are case-sensitive; prefixes equal to the local machine name or
                // BUILTIN keep the Machine context, while any other prefix, such as DOM, is
                // searched as a domain.
                if (parts.Length != 1 && String.Compare(parts[0], Environment.MachineName, StringComparison.CurrentCulture) != 0 && String.Compare(parts[0], "BUILTIN", StringComparison.CurrentCulture) != 0)
                {
                    contextType = ContextType.Domain;
                    compName = parts[0];
                }

                using (var pContext = new PrincipalContext(contextType, compName))
                {
                    var up = Principal.FindByIdentity(pContext, IdentityType.Sid, SIDStr);
                    if (up == null)
                    {
                        // Caught by the catch below, so a missing principal ends as a false
                        // return.
                        throw new RASOperationException("Failed to get Principal by SID", RASAdminEngine.Core.Exceptions.RASErrorCategory.ObjectNotFound);
                    }

                    // Groups and any other non-user principal leave bUser false.
                    bUser = (up is UserPrincipal);
                }
            }
            catch (Exception)
            {
                // SIDStr, NameOnly and DomainMachineBuiltin are already set when false is returned
                // here.
                return false;
            }

            return true;
        }
    }
}
