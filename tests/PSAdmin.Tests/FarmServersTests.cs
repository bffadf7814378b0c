using Xunit;

namespace PSAdmin.Tests
{
    public class FarmServersTests
    {
        [Fact]
        public void GatewaysAreAddedChangedWithCertificatesAndRemoved()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(dir, "cert.pem"), "-----BEGIN CERTIFICATE-----\nMIIB\n-----END CERTIFICATE-----\n");
            File.WriteAllText(Path.Combine(dir, "key.pem"), "-----BEGIN PRIVATE KEY-----\nMIIE\n-----END PRIVATE KEY-----\n");
            var cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;  // files named without a folder are in the current one
            var gw = Farm.Ok(Farm.Logon + "; $g = New-GW 127.0.0.11; Set-GW -Id $g.Id -GWPort 8080 -EnableSSL $true -CertificateFile cert.pem -PrivateKeyFile key.pem -WebRequestsURL https://www.farm.test; " +
                "Get-GW 127.0.0.11; Get-GWStatus 127.0.0.11; Remove-GW -Id $g.Id; @(Get-GW).Count; Remove-RASSession");
            Environment.CurrentDirectory = cwd;
            Assert.Equal(8080u, gw[0].Properties["GWPort"].Value);
            Assert.Equal("cert.pem", gw[0].Properties["CertificateFile"].Value);
            Assert.Equal("https://www.farm.test", gw[0].Properties["WebRequestsURL"].Value);
            Assert.Equal("OK", gw[1].Properties["AgentState"].Value);
            Assert.Contains("SSL Error - " + dir + "/cert.pem is not a PEM private key",
                Farm.Fails(Farm.Logon + "; $g = New-GW 127.0.0.12; try { Set-GW -Id $g.Id -CertificateFile '" + dir + "/cert.pem' -PrivateKeyFile '" + dir + "/cert.pem' } finally { Remove-GW -Id $g.Id; Remove-RASSession }"));
            Assert.Contains("Failed to obtain IPs for gw.unknown.invalid", Farm.Fails(Farm.Logon + "; try { New-GW gw.unknown.invalid } finally { Remove-RASSession }"));
        }

        [Fact]
        public void DefaultSettingsAreReadAndChangedPerSite()
        {
            var defaults = Farm.Ok(Farm.Logon + "; Set-GWDefaultSettings -HTML5Port 8443; (Get-GWDefaultSettings).HTML5Port; " +
                "Set-RDSDefaultSettings -SessionTimeout 1200; (Get-RDSDefaultSettings).SessionTimeout; Set-RDSDefaultSettings -SessionTimeout 600; Remove-RASSession");
            Assert.Equal(new object[] { 8443u, 1200u }, defaults.Where(o => o != null).Select(o => o.BaseObject));
        }

        [Fact]
        public void RDSHostsAndGroupsAreAddedChangedAndRemoved()
        {
            var output = Farm.Ok(Farm.Logon + "; $a = New-RDS rds1.farm.test; $b = New-RDS rds.groups.test -NoInstall; New-RDSGroup GroupsTest | Out-Null; " +
                "Set-RDSDefaultSettings -MaxSessions 9; (Get-RDS -Id $a.Id).MaxSessions; Set-RDSDefaultSettings -MaxSessions 250; " +
                "Set-RDS -Id $b.Id -InheritDefaultAgentSettings $false -MaxSessions 7; (Get-RDS -Id $b.Id).MaxSessions; " +
                "Add-RDSGroupMember GroupsTest rds1.farm.test; Add-RDSGroupMember GroupsTest rds.groups.test; (Get-RDSGroupMember GroupsTest).Server -join ','; " +
                "$s = Get-RDSStatus -Id $a.Id; $s.Sessions[0].User; $s.Sessions[0].Apps.Name -join ','; (Get-RDSStatus rds.groups.test).AgentState; " +
                "Remove-RDS -Id $b.Id; Set-RDSGroup GroupsTest -NewName GroupsTest2; (Get-RDSGroup GroupsTest2).RDSIds.Count; " +
                "Remove-RDSGroupMember GroupsTest2 rds1.farm.test; Remove-RDSGroup GroupsTest2; Remove-RDS -Id $a.Id; Remove-RASSession");
            Assert.Equal(new object[] { 9u, 7u, "rds1.farm.test,rds.groups.test", "FARM\\alice", "notepad.exe,calc.exe", "Agent not installed", 1 }, output.Where(o => o != null).Select(o => o.BaseObject));
            Assert.Contains("RDS rds.member.test is already a member of RDS group MemberTest", Farm.Fails(Farm.Logon +
                "; New-RDS rds.member.test | Out-Null; New-RDSGroup MemberTest | Out-Null; Add-RDSGroupMember MemberTest rds.member.test; " +
                "try { Add-RDSGroupMember MemberTest rds.member.test } finally { Remove-RDSGroup MemberTest; Remove-RDS rds.member.test; Remove-RASSession }"));
        }

        [Fact]
        public void SitesAreAddedWithTheirMasterAgentRenamedAndRemoved()
        {
            var output = Farm.Ok(Farm.Logon + "; $s = New-Site SiteTest pa.sitetest.test; Set-Site -Id $s.Id -NewName SiteTest2; (Get-Site SiteTest2).Id -eq $s.Id; " +
                "$st = Get-SiteStatus SiteTest2; \"$($st.PAs) $($st.RDSs) $($st.GWs)\"; Remove-Site -Id $s.Id; @(Get-Site | Where-Object Id -eq $s.Id).Count; Remove-RASSession");
            Assert.Equal(new object[] { true, "1 0 0", 0 }, output.Where(o => o != null).Select(o => o.BaseObject));
            Assert.Contains("is the licensing site and cannot be removed", Farm.Fails(Farm.Logon + "; try { Remove-Site -Id 1 } finally { Remove-RASSession }"));
        }

        [Fact]
        public void PublishingAgentsKeepTheirSitesOrderAndMaster()
        {
            var output = Farm.Ok(Farm.Logon + "; $s = New-Site PATest pa.patest.test; $p = New-PA pa2.patest.test -SiteId $s.Id -NoInstall; " +
                "Set-PAPriority -Id $p.Id -Priority 0; (Get-PA -SiteId $s.Id | Where-Object IsMaster).Server; " +
                "Invoke-PAPromoteToMaster -Id (Get-PA pa.patest.test -SiteId $s.Id).Id; (Get-PA -SiteId $s.Id).Server -join ','; " +
                "Set-PA -Id $p.Id -Enable $false; (Get-PAStatus pa2.patest.test $s.Id).AgentState; " +
                "Remove-PA -Id (Get-PA pa.patest.test -SiteId $s.Id).Id; (Get-PA -Id $p.Id).IsMaster; Remove-Site -Id $s.Id; @(Get-PA -SiteId $s.Id).Count; Remove-RASSession");
            Assert.Equal(new object[] { "pa2.patest.test", "pa.patest.test,pa2.patest.test", "Disabled", true, 0 }, output.Where(o => o != null).Select(o => o.BaseObject));
        }
    }
}
