/*
 * Checks RDS schedule items, their messages and the user-session commands through Farm's shared
 * runspace. Servers are added with -NoInstall, and each script removes the schedules, groups and
 * servers it added.
 */
using Xunit;

namespace PSAdmin.Tests
{
    /// <summary>
    /// RDS schedule items and their messages; the user sessions of rds.sessions.test (stubs/RemoteSettings/data/inventory.ini, [rds-sessions]).
    /// </summary>
    public class RDSScheduleSessionTests
    {
        [Fact]
        public void ScheduleItemsAndTheirMessagesAreAddedChangedAndRemoved()
        {
            // The reboot item targets an RDS group, and its messages are numbered 1 and 2 as they
            // are added. Message 2's MinutesBefore is set to 1 and message 1 is removed, so the
            // single remaining message writes 2 Reboot2 1.
            var output = Farm.Ok(Farm.Logon + "; $a = New-RDS rds.sched.test -NoInstall; $g = New-RDSGroup SchedTest; " +
                "$d = New-RDSScheduleDisable SchedOff -TargetIds $a.Id -StartTime '2030-01-01 02:00' -Duration 30; " +
                "$r = New-RDSScheduleReboot SchedBoot -TargetType RDSGroup -TargetIds $g.Id -StartTime '2030-01-02 03:00' -Repeat Daily; " +
                "Add-RDSScheduleMessage $r.Id Reboot 'Save your work' -MinutesBefore 10; Add-RDSScheduleMessage $r.Id Reboot2 'Log off now'; " +
                "Set-RDSScheduleMessage $r.Id 2 -MinutesBefore 1; Remove-RDSScheduleMessage $r.Id 1; Set-RDSScheduleDisable -Id $d.Id -Duration 45 -Enable $false; " +
                "$x = Get-RDSScheduleDisable SchedOff; \"$($x.Duration) $($x.Enabled)\"; (Get-RDSScheduleReboot -Id $r.Id).GetType().Name; " +
                "$m = Get-RDSScheduleMessage $r.Id; \"$($m.Id) $($m.Title) $($m.MinutesBefore)\"; " +
                "Remove-RDSScheduleDisable -Id $d.Id; Remove-RDSSchedule SchedBoot; @(Get-RDSSchedule | Where-Object Name -like Sched*).Count; " +
                "Remove-RDSGroup SchedTest; Remove-RDS -Id $a.Id; Remove-RASSession");
            // A reboot item aimed at an RDS group reads back as RDSSchedGroupRebootItem. The final
            // 0 counts the Sched* items after both removals.
            Assert.Equal(new object[] { "45 False", "RDSSchedGroupRebootItem", "2 Reboot2 1", 0 }, output.Where(o => o != null).Select(o => o.BaseObject));
        }

        [Fact]
        public void ScheduleItemsNeedExistingTargetsMessagesAndTheirOwnKind()
        {
            Assert.Contains("RDS with ID 999 was not found", Farm.Fails(Farm.Logon +
                "; try { New-RDSScheduleReboot SchedBad -TargetIds 999 -StartTime '2030-01-01' } finally { Remove-RASSession }"));
            // The reboot and cleanup fragments wrap each failing command. They add a server and a
            // reboot item, and the finally block removes both.
            const string reboot = "; $a = New-RDS rds.schedbad.test -NoInstall; $r = New-RDSScheduleReboot SchedKind -TargetIds $a.Id -StartTime '2030-01-01'; try { ";
            const string cleanup = " } finally { Remove-RDSSchedule -Id $r.Id; Remove-RDS -Id $a.Id; Remove-RASSession }";
            // Set-RDSScheduleDisable on a reboot item is refused, and so is removing a message the
            // item never had.
            Assert.Contains("RDS schedule item SchedKind is not a disable schedule item", Farm.Fails(Farm.Logon + reboot + "Set-RDSScheduleDisable -Id $r.Id -Duration 5" + cleanup));
            Assert.Contains("Message with ID 3 was not found in RDS schedule item SchedKind", Farm.Fails(Farm.Logon + reboot + "Remove-RDSScheduleMessage $r.Id 3" + cleanup));
        }

        [Fact]
        public void SessionCommandsEndSessionsAndProcessesOnTheRDS()
        {
            // Sessions come from the inventory for rds.sessions.test: two users and three process
            // ids. Killing the first process of the first session and logging off session 2 leaves
            // one session with one app.
            var output = Farm.Ok(Farm.Logon + "; $a = New-RDS rds.sessions.test -NoInstall; $s = Get-RDSession rds.sessions.test; \"$($s.User) $($s.Apps.ProcessId)\"; " +
                "Invoke-RDSProcessCmd -Id $a.Id -ProcessId $s[0].Apps[0].ProcessId -Command Kill; Invoke-RDSSessionCmd rds.sessions.test -SessionId 2 -Command LogOff; " +
                "$t = (Get-RDSStatus -Id $a.Id).Sessions; \"$($t.User) $($t.Apps.Name)\"; Remove-RDS -Id $a.Id; Remove-RASSession");
            Assert.Matches(@"^FARM\\bob FARM\\carol \d+ \d+ \d+$", output[0].ToString());
            Assert.Equal("FARM\\bob notepad.exe", output[1].ToString());
            // A server that has no session with that Id refuses the command.
            Assert.Contains("Session 7 was not found on rds1.farm.test", Farm.Fails(Farm.Logon +
                "; $a = New-RDS rds1.farm.test -NoInstall; try { Invoke-RDSSessionCmd -Id $a.Id -SessionId 7 -Command Disconnect } finally { Remove-RDS -Id $a.Id; Remove-RASSession }"));
        }
    }
}
