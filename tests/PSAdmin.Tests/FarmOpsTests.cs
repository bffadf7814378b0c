/*
 * Checks farm-wide operations through Farm's shared runspace: licensing, admin sessions, server
 * agents, farm creation and support requests. Scripts that must fail wrap the command in
 * try/finally, so Remove-RASSession still runs and the next test starts logged off.
 */
using Xunit;

namespace PSAdmin.Tests
{
    public class FarmOpsTests
    {
        /// <summary>
        /// A SecureString expression spliced into the scripts as a password argument.
        /// </summary>
        private const string Pw = "(ConvertTo-SecureString 'pw' -AsPlainText -Force)";

        [Fact]
        public void LicenceActivationIsRefusedAndTheFarmStaysUnlicensed()
        {
            // Both licence calls fail, and the third script confirms that Activated stays false.
            Assert.Contains("Failed to activate license - The licensing server refused to activate the license",
                Farm.Fails(Farm.Logon + "; try { Invoke-LicenseActivate lic@farm.test " + Pw + " -Key KEY-1 } finally { Remove-RASSession }"));
            Assert.Contains("Failed to deactivate license - The farm has no activated license",
                Farm.Fails(Farm.Logon + "; try { Invoke-LicenseDeactivate lic@farm.test " + Pw + " } finally { Remove-RASSession }"));
            Assert.False((bool)Farm.Ok(Farm.Logon + "; (Get-LicenseInfo).Activated; Remove-RASSession")[0].BaseObject);
        }

        [Fact]
        public void AdminSessionsListThisOneAndAnotherThatIsLoggedOff()
        {
            // $n counts the sessions before a second one is opened through
            // CRemoteSettings.Connect. The differences are therefore 1 after connecting and 0
            // after LogOff. ApplySettings on that logged-off object then returns false and puts
            // Not connected into $e.
            var output = Farm.Ok(Farm.Logon + "; $n = @(Get-RASAdminSession).Count; $c = [PSAdmin.CRemoteSettings]::new(); $e = ''; " +
                "$c.Connect('admin', 'Passw0rd', 'localhost', [ref]$e) | Out-Null; $s = Get-RASAdminSession; $s.Count - $n; @(Get-RASAdminSession | Where-Object Id -eq $s[-1].Id).Count; " +
                "Invoke-RASAdminSessionCmd ($s[-1].Id) LogOff; @(Get-RASAdminSession).Count - $n; $c.ApplySettings([ref]$e); $e; Remove-RASSession");
            Assert.Equal(new object[] { 1, 1, 0, false, "Not connected" }, output.Where(o => o != null).Select(o => o.BaseObject));
            // An Id with no session behind it is refused.
            Assert.Contains("Session 9999 was not found", Farm.Fails(Farm.Logon + "; try { Invoke-RASAdminSessionCmd 9999 LogOff } finally { Remove-RASSession }"));
        }

        [Fact]
        public void AgentsOfTheFarmServersAreUpdatedLoggedAndRemoved()
        {
            // The site's PA server and the new gateway each get an agent. After Update-RASAgent
            // and Set-RASAgentLogLevel, the first log read holds both lines. The read after
            // Invoke-ClearRASAgentLogs is empty, and after Remove-RASAgent the gateway reports no
            // agent.
            var output = Farm.Ok(Farm.Logon + "; $s = New-Site AgentTest pa.agenttest.test; $g = New-GW 127.0.0.31; " +
                "(Get-RASAgent -ServerType PA -SiteId $s.Id).Server; Update-RASAgent 127.0.0.31; Set-RASAgentLogLevel 127.0.0.31 -ServerType GW -LogLevel Verbose; " +
                "$a = Get-RASAgent 127.0.0.31; \"$($a.Version) $($a.LogLevel)\"; Invoke-RetrieveRASAgentLogs 127.0.0.31; Invoke-ClearRASAgentLogs 127.0.0.31; " +
                "Invoke-RetrieveRASAgentLogs 127.0.0.31; Remove-RASAgent 127.0.0.31; @(Get-RASAgent -ServerType GW | ? Server -eq 127.0.0.31).Count; " +
                "(Get-GWStatus 127.0.0.31).AgentState; Remove-GW -Id $g.Id; Remove-Site -Id $s.Id; Remove-RASSession");
            Assert.Equal(new object[] { "pa.agenttest.test", "17.1.2 Verbose", "Agent updated to 17.1.2\nLog level set to Verbose\n", "", 0, "Agent not installed" },
                output.Where(o => o != null).Select(o => o.BaseObject));
            // A gateway made with -NoInstall has no agent, so updating it fails.
            Assert.Contains("No agent was found on 127.0.0.32", Farm.Fails(Farm.Logon +
                "; $g = New-GW 127.0.0.32 -NoInstall; try { Update-RASAgent 127.0.0.32 } finally { Remove-GW -Id $g.Id; Remove-RASSession }"));
        }

        [Fact]
        public void FarmsAreCreatedOnAServerOnceAndRemoved()
        {
            // These four steps must run in this order, since each depends on the one before. A
            // second New-RASFarm on the same server is refused until Remove-RASFarm runs, and
            // after that a further removal is refused.
            Farm.Ok(Farm.Logon + "; New-RASFarm farm2.farmtest.test -Username 'FARM\\admin' -Password " + Pw + "; Remove-RASSession");
            Assert.Contains("farm2.farmtest.test already holds a farm",
                Farm.Fails(Farm.Logon + "; try { New-RASFarm farm2.farmtest.test 'FARM\\admin' " + Pw + " } finally { Remove-RASSession }"));
            Farm.Ok(Farm.Logon + "; Remove-RASFarm farm2.farmtest.test; Remove-RASSession");
            Assert.Contains("farm2.farmtest.test holds no farm", Farm.Fails(Farm.Logon + "; try { Remove-RASFarm farm2.farmtest.test } finally { Remove-RASSession }"));
        }

        [Fact]
        public void SupportRequestIsSentAndAnswered()
        {
            // The request number is matched by \d+, so any number passes.
            Assert.Matches("Support request \\d+ was sent; the answer goes to help@farm.test",
                (string)Farm.Ok(Farm.Logon + "; Send-SupportRequest help@farm.test 'Cannot publish'; Remove-RASSession")[0].BaseObject);
            Assert.Contains("Invalid e-mail address: nobody", Farm.Fails(Farm.Logon + "; try { Send-SupportRequest nobody 'x' } finally { Remove-RASSession }"));
        }
    }
}
