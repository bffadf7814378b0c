/*
 * Drives the admin-account cmdlets through Farm's shared runspace and checks what the scripts
 * write. Each script starts with Farm.Logon and ends with Remove-RASSession. Null outputs are
 * dropped, so only written values are compared, in order. Account names resolve through
 * AccountDirectory.TranslateAccount, and stored names come back with an @FARM suffix, which the
 * Where-Object filters match.
 */
using Xunit;

namespace PSAdmin.Tests
{
    public class AdminTests
    {
        [Fact]
        public void AdminAccountsAreAddedReadChangedAndRemoved()
        {
            // $b is read after AllowInSite was narrowed to site 1. It is then compared with the
            // account read after AllowInSite is widened to all sites, so the comparison writes
            // false. The site made here is removed before the later reads.
            var output = Farm.Ok(Farm.Logon + @"
                $user = New-RASAdminAccount bob -Email bob@farm.test -FullPermissions $false -AllowPolicyChanges $false
                $group = New-RASAdminAccount Sales
                Set-RASAdminAccount -Name bob -Mobile 555 -AllowAllSites $false -AllowInSite (Get-Site -Id 1); $s = New-Site AdminTSite -Server pa.admint.test
                $b = Get-RASAdminAccount -Name bob; Set-RASAdminAccount -Name bob -AllowInSite (Get-Site); $b -eq (Get-RASAdminAccount -Name bob); Remove-Site -Id $s.Id
                (Get-RASAdminAccount -Name bob).Mobile; (Get-RASAdminAccount -Id $group.Id).Type.ToString(); $user.AllowPolicyChanges; (Get-RASAdminAccount -Name admin).Id
                Remove-RASAdminAccount -Name bob -ForceDelete; Remove-RASAdminAccount -Id $group.Id
                @(Get-RASAdminAccount | Where-Object Name -in 'bob@FARM', 'Sales@FARM').Count
                Remove-RASSession");
            // The order follows the writes: the comparison, the mobile set later, the group's
            // Type, the AllowPolicyChanges given at creation, the built-in admin's Id 1, and a
            // count of 0 once both new accounts are removed.
            Assert.Equal(new object[] { false, "555", "Group", false, 1u, 0 }, output.Where(o => o != null).Select(o => o.BaseObject));
        }

        [Fact]
        public void CustomPermissionsAreSetAndRead()
        {
            var output = Farm.Ok(Farm.Logon + @"
                $a = New-RASAdminAccount alice
                Set-RASCustomPermission -Id $a.Id -Publishing View,Modify
                (Get-RASCustomPermission -Id $a.Id).Publishing.ToString(); (Get-RASCustomPermission -Id $a.Id).Farm.ToString()
                Remove-RASAdminAccount -Id $a.Id; Remove-RASSession");
            // Publishing holds the two flags that were set, shown comma-separated by the enum's
            // ToString. Farm was never set and reads None.
            Assert.Equal(new object[] { "View, Modify", "None" }, output.Where(o => o != null).Select(o => o.BaseObject));
        }

        [Fact]
        public void PowerPermissionsAreSetAndRead()
        {
            var output = Farm.Ok(Farm.Logon + @"
                $a = New-RASAdminAccount alice
                Set-RASPowerPermission -Id $a.Id -FullPermissions $false -AllowSessionManagement $false
                $p = Get-RASPowerPermission -Name alice; $p.AllowSessionManagement; $p.AllowPolicyChanges; (Get-RASPowerPermission | Where-Object Name -eq 'alice@FARM').AllowSessionManagement
                Remove-RASAdminAccount -Id $a.Id -ForceDelete; Remove-RASSession");
            // Only AllowSessionManagement was turned off, so AllowPolicyChanges still reads true.
            // The third value reads the same setting through the unfiltered list. Removal needs
            // ForceDelete because FullPermissions $false gives the account specific permissions.
            Assert.Equal(new object[] { false, true, false }, output.Where(o => o != null).Select(o => o.BaseObject));
        }

        [Fact]
        public void AccountMistakesAreRefused()
        {
            // Each refusal runs in its own script. A group account takes no Email or Mobile.
            Assert.Contains("Group Email and Mobile cannot be added!", Farm.Fails(Farm.Logon + "; New-RASAdminAccount Helpdesk -Email h@farm.test; Remove-RASSession"));
            Assert.Contains("An administrator must have permissions on one or more sites.",
                Farm.Fails(Farm.Logon + "; New-RASAdminAccount carol -FullPermissions $false -AllowAllSites $false -AllowInSite @(); Remove-RASSession"));
            // This name is absent from the account file, so TranslateAccount throws its
            // ObjectNotFound error with the name as given. The existing admin account is refused
            // as a duplicate, and Set-RASPowerPermission with only an Id has nothing to change.
            Assert.Contains("Account dave could not be found", Farm.Fails(Farm.Logon + "; New-RASAdminAccount dave; Remove-RASSession"));
            Assert.Contains("admin@FARM already exists", Farm.Fails(Farm.Logon + "; New-RASAdminAccount admin; Remove-RASSession"));
            Assert.Contains("Missing parameters", Farm.Fails(Farm.Logon + "; Set-RASPowerPermission -Id 1; Remove-RASSession"));
        }

        [Fact]
        public void RemovingSpecificPermissionsNeedsForceDelete()
        {
            // The refused removal leaves the account in the farm. The next script depends on that:
            // it removes the account with ForceDelete and then counts 0.
            Assert.Contains("has specifically defined permissions; use ForceDelete", Farm.Fails(Farm.Logon + @"
                $a = New-RASAdminAccount bob -FullPermissions $false
                Remove-RASAdminAccount -Id $a.Id; Remove-RASSession"));
            var output = Farm.Ok(Farm.Logon + "; Remove-RASAdminAccount -Name bob -ForceDelete; @(Get-RASAdminAccount | Where-Object Name -eq 'bob@FARM').Count; Remove-RASSession");
            Assert.Equal(0, output[0].BaseObject);
        }

        [Fact]
        public void GroupMembersFollowTheirGroup()
        {
            // Disabling the group shows through on its single member, which names the group in
            // GroupName and reads Enabled false.
            var output = Farm.Ok(Farm.Logon + @"
                $g = New-RASAdminAccount FarmAdmins
                Set-RASAdminAccount -Id $g.Id -Enable $false
                $m = Get-RASAdminAccount | Where-Object GroupName -eq 'FarmAdmins@FARM'; $m.Name; $m.Enabled
                Remove-RASSession");
            Assert.Equal(new object[] { "carol@FARM", false }, output.Where(o => o != null).Select(o => o.BaseObject));
            // A member's permissions cannot be changed on their own. The group made above is left
            // for this script, which also tries to remove it.
            Assert.Contains("UserGroup Permissions cannot be updated!", Farm.Fails(Farm.Logon + @"
                Set-RASAdminAccount -Name carol -AllowPolicyChanges $false; Remove-RASAdminAccount -Name FarmAdmins; Remove-RASSession"));
        }
    }
}
