/*
 * Covers event and resource notifications, notification scripts, invitation e-mail and
 * certificates through Farm's shared runspace. The counts assume no notifications exist before a
 * test, and each test removes what it makes. Mailbox settings are reset to an empty server in
 * finally blocks, and the second invitation test relies on that.
 */
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace PSAdmin.Tests
{
    public class NotifyTests
    {
        [Fact]
        public void NotificationsAreMadeListedChangedAndRemovedWithTheirDefaults()
        {
            // $a takes the default recipients and interval, $b gets its own recipients, and $c's
            // threshold moves from 70 to 85. $all and $ev are read before the removals, giving 3
            // notifications of both kinds, 2 events, and then 0 after removal.
            var output = Farm.Ok(Farm.Logon + "; Set-RASNotificationDefaults -Recipients 'nt@farm.test' -Interval 15; " +
                "$a = New-RASNotificationEvent AgentDisconnected; $b = New-RASNotificationEvent FailedLogon -Recipients 'x@farm.test'; " +
                "$c = New-RASNotificationResource Memory 70; Set-RASNotificationEvent $a.Id -Enabled $false; $c | Set-RASNotificationResource -Threshold 85; " +
                "$all = Get-RASNotification; $ev = Get-RASNotificationEvent; $r = Get-RASNotificationResource -Id $c.Id; " +
                "Remove-RASNotificationEvent $b.Id; Remove-RASNotification $a.Id; Remove-RASNotificationResource $c.Id; " +
                "$all.Count, $ev.Count, (Get-RASNotification).Count, $b.Recipients, $r.Threshold, $r.Interval, $r.Recipients, " +
                "($ev | ? Id -eq $a.Id).Enabled, (Get-RASNotificationDefaults).Interval; Remove-RASSession");
            // The resource reads Interval 15 and recipients it was never given, both taken from
            // the defaults. The event disabled earlier reads Enabled false.
            Assert.Equal(new object[] { 3, 2, 0, "x@farm.test", 85u, 15u, "nt@farm.test", false, 15u }, output.Where(o => o != null).Select(o => o.BaseObject));
        }

        [Fact]
        public void UnknownNotificationOrOneOfTheOtherKindIsNotFound()
        {
            // $global:cpu keeps the resource for the later scripts. Those scripts reuse the
            // session left open here in the shared runspace.
            Farm.Ok(Farm.Logon + "; $global:cpu = New-RASNotificationResource CPU 90");
            Assert.Contains("Notification with ID 999 was not found", Farm.Fails("Remove-RASNotification 999"));
            // An Id that belongs to a resource notification is not found as an event.
            Assert.Contains("Event notification with ID", Farm.Fails("Set-RASNotificationEvent $cpu.Id -Interval 1"));
            Assert.Contains("CPU already exists", Farm.Fails("New-RASNotificationResource CPU 50"));
            // Removes the resource and ends the session left open at the start.
            Farm.Ok("Remove-RASNotification $cpu.Id; Remove-RASSession");
        }

        [Fact]
        public void NotificationScriptsAreMadeReadChangedAndRemoved()
        {
            // Only Arguments changes, and it is read back by name.
            var output = Farm.Ok(Farm.Logon + "; $s = New-RASNotificationScript NtScript 'alert.cmd' '/a'; " +
                "Set-RASNotificationScript $s.Id -Arguments '/b'; (Get-RASNotificationScript NtScript).Arguments; " +
                "Remove-RASNotificationScript $s.Id; @(Get-RASNotificationScript | ? Name -eq NtScript).Count; Remove-RASSession");
            Assert.Equal(new object[] { "/b", 0 }, output.Where(o => o != null).Select(o => o.BaseObject));
        }

        [Fact]
        public void InvitationIsSentToTheOutboxThroughTheMailboxSettings()
        {
            // The SMTP server is set only for the send and is cleared in finally. The invitation
            // is written to an outbox file beside the loaded module, read here with -Raw as one
            // string.
            var output = Farm.Ok(Farm.Logon + "; " + "Set-InvitationEmailSettings -Subject 'Invitation NT'; Set-RASMailboxSettings -Server smtp.farm.test; " +
                "try { Send-InvitationEmail 'nt.user@farm.test' } finally { Set-RASMailboxSettings -Server '' }; (Get-InvitationEmailSettings).Subject; " +
                "Get-Content (Join-Path (Split-Path (Get-Module PSAdmin).Path) 'RemoteSettings/outbox/invitations.txt') -Raw; Remove-RASSession");
            // Nulls are not filtered here, so output[0] is the subject only because the commands
            // before it write nothing.
            Assert.Equal("Invitation NT", output[0].BaseObject);
            Assert.Contains("Via: smtp.farm.test\nFrom: ", (string)output[1].BaseObject);
            Assert.Contains("To: nt.user@farm.test\nSubject: Invitation NT\n", (string)output[1].BaseObject);
        }

        [Fact]
        public void InvitationNeedsAnSmtpServerAndValidAddresses()
        {
            Farm.Ok(Farm.Logon + "; Set-RASMailboxSettings -Server ''");
            // With the server cleared, no invitation is sent. In the next script, one invalid
            // address in the list refuses the whole send.
            Assert.Contains("No SMTP server is set in the mailbox settings", Farm.Fails("Send-InvitationEmail 'nt.user@farm.test'"));
            Assert.Contains("Invalid e-mail address: nobody", Farm.Fails("Set-RASMailboxSettings -Server smtp.farm.test; try { Send-InvitationEmail 'a@farm.test', 'nobody' } finally { Set-RASMailboxSettings -Server '' }"));
            Farm.Ok("Remove-RASSession");
        }

        [Fact]
        public void SelfSignedCertificateIsMadeChangedExportedAndRemoved()
        {
            var output = Farm.Ok(Farm.Logon + "; $c = New-RASCertificate NtCert -CommonName nt.farm.test; " +
                "Set-RASCertificate -Id $c.Id -Description 'gw' -Enabled $false; $g = Get-RASCertificate NtCert; " +
                "$g.Description, $g.Enabled, $g.CommonName, (Invoke-RASExportCertificate NtCert); Remove-RASCertificate NtCert; " +
                "@(Get-RASCertificate | ? Name -eq NtCert).Count; Remove-RASSession");
            // The first three outputs are the changed description, the changed enabled flag and
            // the CommonName given. output[3] is the export, parsed as PEM to check its subject.
            Assert.Equal(new object[] { "gw", false, "nt.farm.test" }, output.Take(3).Select(o => o.BaseObject));
            using var cert = X509Certificate2.CreateFromPem((string)output[3].BaseObject);
            Assert.Equal("CN=nt.farm.test", cert.Subject);
            // The count is 0 after Remove-RASCertificate.
            Assert.Equal(0, output[4].BaseObject);
        }
    }
}
