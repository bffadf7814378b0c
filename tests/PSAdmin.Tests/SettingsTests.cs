using Xunit;

namespace PSAdmin.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Logs on, runs the script, logs off and joins the non-null outputs with commas.
        /// </summary>
        private static string Values(string script)
        {
            return string.Join(",", Farm.Ok(Farm.Logon + "; " + script + "; Remove-RASSession").Where(o => o != null).Select(o => o.ToString()));
        }

        [Fact]
        public void SetOfSettingsChangesOnlyThePassedValuesOfItsClass()
        {
            // Each Set call passes one value only. The last item shows that Set-RASAuthSetting is
            // an alias of Set-RASAuthSettings.
            Assert.Equal("Farm5,True,FARM,False,Set-RASAuthSettings", Values(
                "Set-RASFarmSettings -Name Farm5; Set-RASAuthSetting -Domain FARM; Set-RASTurboSettings -Enabled $true; " +
                "Set-RASScanningSettings -EnableWIA $false; $f = Get-RASFarmSettings; $a = Get-RASAuthSetting; " +
                "$f.Name; (Get-RASTurboSettings).Enabled; $a.Domain; (Get-RASScanningSettings).EnableWIA; (Get-Alias Set-RASAuthSetting).Definition"));
            // Only PrinterNameFormat was passed, and RemoveClientNameFromPrinterName reads back as
            // False.
            Assert.Equal("7,True,False,PrnFormat_SES_CMP_PRN,False", Values(
                "Set-RASSessionSetting -SessionTimeout 7; Set-RASAllowedDevicesSetting -Enabled $true; Set-RASSystemSettings -EnableCEIP $false; " +
                "Set-RASPrintingSettings -PrinterNameFormat PrnFormat_SES_CMP_PRN; (Get-RASSessionSetting).SessionTimeout; " +
                "(Get-RASAllowedDevicesSetting).Enabled; (Get-RASSystemSettings).EnableCEIP; $p = Get-RASPrintingSettings; $p.PrinterNameFormat; $p.RemoveClientNameFromPrinterName"));
        }

        [Fact]
        public void LBSettingsWithAnEmptyCPUExcludeListReadBackAndRefuseNoParameterOrOutOfRange()
        {
            Assert.Equal("True,0,45", Values("Set-RASLBSettings -Method $true -DeadTimeout 45; $s = Get-RASLBSettings; $s.Method; $s.CPUExcludeList.Count; $s.DeadTimeout"));
            // A set with no parameters fails. The session opened here stays open for the next
            // call, which has no logon.
            Assert.Contains("No Parameters have been specified", Farm.Fails(Farm.Logon + "; Set-RASLBSettings"));
            // 301 is one above the allowed maximum of 300.
            Assert.Contains("maximum allowed range of 300", Farm.Fails("Set-RASLBSettings -DeadTimeout 301"));
            Farm.Ok("Remove-RASSession");
        }

        [Fact]
        public void TwoFactorListsAndFontsAddGetAndRemoveEntries()
        {
            // alice is added by bare name and removed as FARM\alice, so accounts are stored in
            // domain form. Re-adding bob after removing him puts him last, which [-1] reads. A
            // RADIUS attribute is removed by matching its Name and Value.
            Assert.Equal("Radius,10.9.0.2,aa-bb,1.1.1.2,FARM\\Sales,Class=y,Arial,FARM\\bob", Values(
                "Set-2FASetting -Provider Radius -Port 1812; (Get-2FASetting).Provider; " +
                "Add-2FAExcludeIPList 10.9.0.1,10.9.0.2; Remove-2FAExcludeIPList 10.9.0.1; (Get-2FAExcludeIPList).IP; " +
                "Add-2FAExcludeMACList aa-bb,cc-dd; Remove-2FAExcludeMACList cc-dd; Get-2FAExcludeMACList; " +
                "Add-2FAExcludeGWIPList 1.1.1.1,1.1.1.2; Remove-2FAExcludeGWIPList 1.1.1.1; Get-2FAExcludeGWIPList; " +
                "Add-2FAExcludeUserGroupList alice,Sales; Remove-2FAExcludeUserGroupList FARM\\alice; (Get-2FAExcludeUserGroupList).Account; " +
                "Add-2FARadiusAttribute @{Name='Filter-Id';Value='x'},@{Name='Class';Value='y'}; Remove-2FARadiusAttribute @{Name='Filter-Id';Value='x'}; Get-2FARadiusAttribute; " +
                "Add-RASPrintingAutoInstallFont Arial,Tahoma; Remove-RASPrintingAutoInstallFont Tahoma; Get-RASPrintingAutoInstallFont; " +
                "Add-2FAExcludeUserGroupList bob; Remove-2FAExcludeUserGroupList bob; Add-2FAExcludeUserGroupList bob; (Get-2FAExcludeUserGroupList).Account[-1]"));
            // A name that cannot be resolved to an account is refused.
            Assert.Contains("Account nobody could not be found", Farm.Fails(Farm.Logon + "; Add-2FAExcludeUserGroupList nobody"));
            // Tahoma was already removed by the script above, and the list persists between
            // sessions.
            Assert.Contains("Tahoma was not found in the list", Farm.Fails("Remove-RASPrintingAutoInstallFont Tahoma"));
            // Connect and Disconnect output go to Out-Null, so item 0 is the LockTable result.
            Assert.Equal(true, Farm.Ok("$c = [PSAdmin.CRemoteSettings]::new(); $e = ''; $c.Connect('admin', 'Passw0rd', 'localhost', [ref]$e) | Out-Null; " +
                "$c.LockTable(26, [ref]$e); $c.Disconnect() | Out-Null")[0].BaseObject);
            Farm.Ok("Remove-RASSession");
        }

        [Fact]
        public void TestMailNeedsAnSMTPServerAndGoesToTheOutbox()
        {
            // With an empty server, sending fails, and the address never reaches the outbox.
            Assert.Contains("No SMTP server is set", Farm.Fails(Farm.Logon + "; Set-RASMailboxSettings -Server ''; Send-TestEmail first@example.test"));
            // UseStartTLS $true reads back as UseTLS YesIfAvailable. ReplyAddress reads back as
            // SenderAddress.
            Assert.Equal("smtp.test,no-reply@example.test,YesIfAvailable", Values(
                "Set-RASMailboxSettings -Server smtp.test -ReplyAddress no-reply@example.test -UseStartTLS $true; Send-TestEmail second@example.test; " +
                "$m = Get-RASMailboxSettings; $m.SMTPServer; $m.SenderAddress; $m.UseTLS"));
            // The outbox lies in the RemoteSettings folder next to the module file.
            var outbox = Farm.Ok("Get-Content ((Split-Path (Get-Module PSAdmin).Path) + '/RemoteSettings/outbox/test-mails.txt') -Raw")[0].ToString();
            Assert.Contains("To: second@example.test\nFrom: no-reply@example.test\nServer: smtp.test", outbox);
            Assert.DoesNotContain("first@example.test", outbox);
        }

        [Fact]
        public void ImportBringsBackTheExportedFarm()
        {
            var file = Path.GetTempFileName();
            // The name is changed after the export, so reading Farm-before proves the import
            // restored it.
            Assert.Equal("Farm-before", Values("Set-RASFarmSettings -Name Farm-before; Invoke-ExportSettings '" + file + "' | Out-Null; " +
                "Set-RASFarmSettings -Name Farm-after; Invoke-ImportSettings '" + file + "'; (Get-RASFarmSettings).Name"));
            File.WriteAllText(file, "not a farm");
            // Overwriting the export with plain text must make the import refuse it.
            Assert.Contains("is not a farm settings file", Farm.Fails(Farm.Logon + "; Invoke-ImportSettings '" + file + "'"));
            Farm.Ok("Remove-RASSession");
            File.Delete(file);
        }
    }
}
