// Stand-in for the Windows account directory (a host service that cannot be had here): not the real thing.
// It turns account names into SIDs from the small file accounts.txt, and is registered as the engine's
// IAccountManagement by Register.ps1 (the start script and the tests run it).
using System;
using System.IO;
using System.Linq;
using RASAdminEngine.Core.Exceptions;
using RASAdminEngine.Core.Interface;

namespace StandIn
{
    public class AccountDirectory : IAccountManagement
    {
        /// <summary>
        /// The account file: one "DOMAIN\name;SID;User|Group" a line.
        /// </summary>
        public static string File { get; set; }

        public bool TranslateAccount(string Name, ref string SIDStr, ref string NameOnly, ref string DomainMachineBuiltin, ref bool bUser)
        {
            foreach (var line in System.IO.File.ReadAllLines(File).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
            {
                var fields = line.Split(';');
                var account = fields[0].Split('\\');
                if (string.Equals(Name, fields[0], StringComparison.OrdinalIgnoreCase) || string.Equals(Name, account[1], StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Name, fields[1], StringComparison.OrdinalIgnoreCase))
                {
                    SIDStr = fields[1];
                    DomainMachineBuiltin = account[0];
                    NameOnly = account[1];
                    bUser = fields[2] == "User";
                    return true;
                }
            }
            throw new RASOperationException("Account " + Name + " could not be found", RASErrorCategory.ObjectNotFound);
        }
    }
}
