using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PSAdmin.Tests
{
    /// <summary>
    /// One PowerShell runspace with the built module imported, as a user has it; the stand-in farm server
    /// lives in this process, so every test runs in it one after another.
    /// </summary>
    public static class Farm
    {
        public const string Logon = "New-RASSession -Username admin -Password (ConvertTo-SecureString 'Passw0rd' -AsPlainText -Force) -Server localhost";

        private static readonly Runspace Shell = Open();

        private static Runspace Open()
        {
            var config = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
            var root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.."));
            var module = Path.Combine(root, "src/bin", config, "net10.0/PSAdmin.dll");
            var state = InitialSessionState.CreateDefault2();
            var runspace = RunspaceFactory.CreateRunspace(state);
            runspace.Open();
            Run("Import-Module '" + module + "'; . '" + Path.Combine(root, "stubs/AccountDirectory/Register.ps1") + "'", runspace);
            return runspace;
        }

        /// <summary>
        /// Runs a script; returns what it wrote and the errors it gave.
        /// </summary>
        public static (Collection<PSObject> Output, List<ErrorRecord> Errors) Run(string script, Runspace runspace = null)
        {
            using var ps = PowerShell.Create();
            ps.Runspace = runspace ?? Shell;
            ps.AddScript(script);
            var errors = new List<ErrorRecord>();
            Collection<PSObject> output;
            try
            {
                output = ps.Invoke();
            }
            catch (RuntimeException e)
            {
                output = new Collection<PSObject>();
                errors.Add(e.ErrorRecord);
            }
            errors.AddRange(ps.Streams.Error);
            return (output, errors);
        }

        /// <summary>
        /// Runs a script that must not fail.
        /// </summary>
        public static Collection<PSObject> Ok(string script)
        {
            var (output, errors) = Run(script);
            Assert.True(errors.Count == 0, string.Join("\n", errors.Select(e => e.ToString())));
            return output;
        }

        /// <summary>
        /// Runs a script that must fail; returns the first error's message.
        /// </summary>
        public static string Fails(string script)
        {
            var (_, errors) = Run(script);
            Assert.NotEmpty(errors);
            return errors[0].ToString();
        }
    }
}
