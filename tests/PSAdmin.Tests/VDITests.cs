/*
 * Runs xunit facts that drive VDI cmdlets through PowerShell scripts against the hypervisor
 * hv-test.example.test and a few throwaway hosts, templates and pools. Each fact sends one script
 * through Farm.Ok and reads the values it emits in order, then sends failing scripts through
 * Farm.Fails and checks their error text. Most scripts begin with the Host prefix, which logs on
 * and creates the VDI host only if none exists for that server.
 */
using Xunit;

namespace PSAdmin.Tests
{
    /// <summary>
    /// VDI jobs on the stand-in's hypervisor hv-test.example.test (stubs/RemoteSettings/data/inventory.ini, section [vm]).
    /// </summary>
    public class VDITests
    {
        // Logs on and makes sure the VDI host of the test hypervisor exists; $h is it.
        private const string Host = Farm.Logon + "; $h = Get-VDIHost | Where-Object Server -eq hv-test.example.test; " +
                                    "if (-not $h) { $h = New-VDIHost -Server hv-test.example.test }; ";

        [Fact]
        public void VDIHostsAreAddedChangedListedAndRemoved()
        {
            // $x is read before Remove-VDIHost, so its agent and MaxGuests survive the removal.
            // The @() wrapper makes Count 0 rather than null when nothing matches.
            var output = Farm.Ok(Farm.Logon + "; New-VDIHost -Server vdi-t1.example.test -VDIAgent agent-t1 | Out-Null; " +
                "Set-VDIHost vdi-t1.example.test -MaxGuests 7; $x = Get-VDIHost vdi-t1.example.test; " +
                "Remove-VDIHost -Id $x.Id; \"$($x.VDIAgent) $($x.MaxGuests) $(@(Get-VDIHost | Where-Object Server -eq vdi-t1.example.test).Count)\"; Remove-RASSession");
            // "agent-t1" comes from New-VDIHost, 7 from Set-VDIHost, and 0 shows that no host for
            // vdi-t1 remains after removal.
            Assert.Equal("agent-t1 7 0", output[0].ToString());
        }

        [Fact]
        public void PowerActionsChangeTheVMsStateAndRefuseTemplatesAndWrongStates()
        {
            var output = Farm.Ok(Host + "Start-VM -VDIHostId $h.Id -Id vm-201; Get-VM -VDIHostId $h.Id -Id vm-201 | Suspend-VM; " +
                "(Get-VM -VDIHostId $h.Id -Id vm-201).State; Remove-RASSession");
            // Start-VM and then Suspend-VM leave vm-201 in the Paused state.
            Assert.Equal("Paused", output[0].ToString());
            Assert.Contains("Cannot perform power actions on VDI Template VM", Farm.Fails(Host + "Start-VM -VDIHostId $h.Id -Id vm-204"));
            Assert.Contains("'Stop' power action", Farm.Fails(Host + "Stop-VM -VDIHostId $h.Id -Id vm-205"));
            Assert.Contains("VM vm-999 was not found", Farm.Fails(Host + "Restart-VM -VDIHostId $h.Id -Id vm-999"));
            // The failing scripts stop before any Remove-RASSession, so the session is ended here
            // in a separate call.
            Farm.Ok("Remove-RASSession");
        }

        [Fact]
        public void GuestsKeepTheirOwnSettings()
        {
            // vm-203 gets its override when it is created, while vm-205 gets its override
            // afterwards through Set-VDIGuest.
            var output = Farm.Ok(Host + "New-VDIGuest $h.Id vm-203 -OverrideDefaultGuestSettings $true -ConnectionTimeout 61 | Out-Null; " +
                "New-VDIGuest $h.Id vm-205 | Out-Null; Set-VDIGuest $h.Id vm-205 -OverrideDefaultGuestSettings $true -ConnectionTimeout 62; " +
                "(Get-VDIGuest $h.Id vm-203).ConnectionTimeout; (Get-VDIGuest $h.Id vm-205).ConnectionTimeout; " +
                "Remove-VDIGuest $h.Id vm-205; (Get-VDIGuest $h.Id vm-205).OverrideDefaultGuestSettings; Remove-RASSession");
            // Null entries are skipped, so only the three values are compared. The final False
            // comes from a guest object that still exists after Remove-VDIGuest, so the removed
            // guest no longer overrides the defaults.
            Assert.Equal(new[] { "61", "62", "False" }, output.Where(o => o != null).Select(o => o.ToString()));
            Assert.Contains("VDI Guest vm-203 already exists", Farm.Fails(Host + "New-VDIGuest $h.Id vm-203"));
            Farm.Ok("Remove-RASSession");
        }

        [Fact]
        public void VDISettingsGuestDefaultsAndPersistentGuestsAreKept()
        {
            // The C# literal 'FARM\\bob' reaches PowerShell as 'FARM\bob'.
            var output = Farm.Ok(Host + "Set-VDISettings -EnableServerGuests $true; Set-VDIGuestDefaultSettings -EndSessionTimeout 33; " +
                "Set-VDIPersistentGuest $h.Id vm-202 -Username 'FARM\\bob' | Out-Null; " +
                "\"$((Get-VDISettings).EnableServerGuests) $((Get-VDIGuestDefaultSettings).EndSessionTimeout) $((Get-VDIGuest $h.Id vm-201).EndSessionTimeout) $((Get-VDIPersistentGuest | Where-Object VDIGuestId -eq vm-202).Username)\"; " +
                "Remove-VDIPersistentGuest $h.Id vm-202; Remove-RASSession");
            // vm-201 has no settings of its own, so its EndSessionTimeout of 33 follows the
            // default set a step earlier.
            Assert.Equal("True 33 33 FARM\\bob", output[0].ToString());
            Assert.Contains("PersistentTimeSec must be", Farm.Fails(Farm.Logon + "; Set-VDISettings -PersistentTimeSec 5"));
            // The first script already removed vm-202's persistent guest, so removing it a second
            // time fails.
            Assert.Contains("was not found", Farm.Fails(Host + "Remove-VDIPersistentGuest $h.Id vm-202"));
            Farm.Ok("Remove-RASSession");
        }

        [Fact]
        public void TemplatesHoldLicenceKeysAndTurnTheirVMIntoATemplate()
        {
            var output = Farm.Ok(Host + "$t = New-VDITemplate tmpl-t1 -VDIHostId $h.Id -VDIGuestId vm-205; " +
                "Add-VDITemplateLicenseKey $t.Id KEY-1 -KeyLimit 3; $k = Get-VDITemplate -Id $t.Id; \"$($k -eq (Get-VDITemplate -Id $t.Id))\"; " +
                "Add-VDITemplateLicenseKey $t.Id KEY-2 -KeyLimit 1; \"$($k -eq (Get-VDITemplate -Id $t.Id))\"; Set-VDITemplate tmpl-t1 -MaxGuests 4; Invoke-VDITemplateCmd $t.Id EnterMaintenance; " +
                "\"$((Get-VDITemplateLicenseKey $t.Id).KeyLimit) $((Get-VDITemplate -Id $t.Id).MaxGuests) $((Get-VM $h.Id -Id vm-205).State) $((Get-VM $h.Id -Id vm-205).IsTemplate)\"; " +
                "Invoke-VDITemplateCmd $t.Id ExitMaintenance; Set-VDITemplateSettings -FailTimeHrs 12; (Get-VDITemplateSettings).FailTimeHrs; " +
                "Remove-VDITemplate -Id $t.Id; (Get-VM $h.Id -Id vm-205).IsTemplate; Remove-RASSession");
            // "True" shows that two reads of an unchanged template compare equal, and "False" that
            // adding KEY-2 changes the template. "3 1" are the limits of both keys, 4 is
            // MaxGuests, and vm-205 is On and marked as a template during maintenance. After
            // Remove-VDITemplate it is no longer a template.
            Assert.Equal(new[] { "True", "False", "3 1 4 On True", "12", "False" }, output.Where(o => o != null).Select(o => o.ToString()));
            // The finally block removes tmpl-t2 even though removing the key throws.
            Assert.Contains("License key NOPE was not found", Farm.Fails(Host + "$t = New-VDITemplate tmpl-t2 -VDIHostId $h.Id -VDIGuestId vm-201; " +
                "try { Remove-VDITemplateLicenseKey $t.Id NOPE } finally { Remove-VDITemplate -Id $t.Id }"));
            Farm.Ok("Remove-RASSession");
        }

        [Fact]
        public void HostStatusShowsSessionsAndProcessesThatCommandsEnd()
        {
            // Killing process 1004 and disconnecting the session on vm-202 should show up in the
            // host status.
            var output = Farm.Ok(Host + "Invoke-VDIProcessCmd $h.Id vm-202 -ProcessId 1004 -Command Kill; Invoke-VDISessionCmd $h.Id vm-202 -Command Disconnect; " +
                "$g = (Get-VDIHostStatus -Id $h.Id).Guests | Where-Object Id -eq vm-202; \"$($g.User) $($g.SessionState) $($g.Apps.Count)\"; Remove-RASSession");
            // "FARM\\bob" in C# is the text FARM\bob. An Apps count of 0 follows from the killed
            // process.
            Assert.Equal("FARM\\bob Disconnected 0", output[0].ToString());
            Assert.Contains("Process 4242 was not found", Farm.Fails(Host + "Invoke-VDIProcessCmd $h.Id vm-202 -ProcessId 4242 -Command Kill"));
            Farm.Ok("Remove-RASSession");
        }

        [Fact]
        public void PoolsHoldMembers()
        {
            // After Test-A is removed and the pool is renamed, only Test-B should be left as a
            // member of pool-t2.
            var output = Farm.Ok(Farm.Logon + "; New-VDIPool pool-t1 | Out-Null; Add-VDIPoolMember -PoolName pool-t1 -VMName Test-A; " +
                "Add-VDIPoolMember -PoolName pool-t1 -VMName Test-B; Remove-VDIPoolMember -PoolName pool-t1 -VMName Test-A; Set-VDIPool pool-t1 -NewName pool-t2; " +
                "\"$((Get-VDIPoolMember -PoolId (Get-VDIPool pool-t2).Id).Name)\"; Remove-VDIPool pool-t2; @(Get-VDIPool | Where-Object Name -like pool-t*).Count; Remove-RASSession");
            // "Test-B" is the only remaining member. "0" shows that the pattern pool-t* matches no
            // pool once pool-t2 is removed.
            Assert.Equal(new[] { "Test-B", "0" }, output.Where(o => o != null).Select(o => o.ToString()));
            // The try/finally removes pool-t3 even when removing the non-member fails.
            Assert.Contains("Test-C is not a member of pool-t3", Farm.Fails(Farm.Logon + "; New-VDIPool pool-t3 | Out-Null; " +
                "try { Remove-VDIPoolMember -PoolName pool-t3 -VMName Test-C } finally { Remove-VDIPool pool-t3 }"));
            Farm.Ok("Remove-RASSession");
        }
    }
}
