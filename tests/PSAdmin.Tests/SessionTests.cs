/*
 * Checks logon, logoff and the version commands through Farm's shared runspace. Some tests span
 * two Farm calls and rely on the session state the first call left.
 */
using Xunit;

namespace PSAdmin.Tests
{
    public class SessionTests
    {
        [Fact]
        public void NewRASSessionLogsOnAndRemoveRASSessionEndsIt()
        {
            Farm.Ok(Farm.Logon + "; Invoke-Apply; Remove-RASSession");
            // After Remove-RASSession the session is gone, so Invoke-Apply fails.
            Assert.Contains("Session not connected", Farm.Fails("Invoke-Apply"));
        }

        [Fact]
        public void NewRASSessionRefusesWrongPasswordAndOtherServer()
        {
            Assert.Contains("Invalid Credentials", Farm.Fails(Farm.Logon.Replace("'Passw0rd'", "'wrong'")));
            Assert.Contains("Failed to Connect", Farm.Fails(Farm.Logon.Replace("localhost", "farm.invalid")));
        }

        [Fact]
        public void NewRASSessionAgainLogsTheFirstSessionOff()
        {
            // The logoff notice goes to Console.Out, so the test captures it by swapping in its
            // own writer. The original writer is restored in finally.
            var console = new StringWriter();
            var previous = Console.Out;
            Console.SetOut(console);
            try
            {
                Farm.Ok(Farm.Logon + "; " + Farm.Logon);
            }
            finally
            {
                Console.SetOut(previous);
            }
            Assert.Contains("-- RAS session logged off --", console.ToString());
            // The second logon is still live and is ended here.
            Farm.Ok("Invoke-Apply; Remove-RASSession");
        }

        [Fact]
        public void GetRASVersionPrintsTheBuildVersion()
        {
            Assert.Equal("17.1.2 (build 21874)", Farm.Ok("Get-RASVersion")[0].BaseObject);
        }

        [Fact]
        public void RASCommandsExecuteRunsAProcessByName()
        {
            // Execute takes a process name and a JSON argument string. An unknown name is refused.
            var output = Farm.Ok(Farm.Logon + "; [PSAdmin.Helpers.RASCommands]::Execute('GetRASVersionProc', '{}').Version; Remove-RASSession");
            Assert.Equal("17.1.2 (build 21874)", output[0].BaseObject);
            Assert.Contains("Process NoSuchProc was not found", Farm.Fails("[PSAdmin.Helpers.RASCommands]::Execute('NoSuchProc', '{}')"));
        }
    }
}
