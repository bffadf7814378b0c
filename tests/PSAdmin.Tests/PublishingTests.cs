/*
 * Exercises published items: folders, RDS and VDI apps and desktops, copying and ordering, access
 * filters, file extensions, per-server and per-site attributes, and publishing defaults. Most
 * scripts run through Values, so one assertion compares the whole ordered output of a run. Each
 * test removes the items it makes.
 */
using Xunit;

namespace PSAdmin.Tests
{
    public class PublishingTests
    {
        /// <summary>
        /// Logon and logoff bracket the script. Null outputs are dropped, and each PSObject is
        /// unwrapped to its BaseObject so the values compare with plain CLR values such as 7u.
        /// </summary>
        private static object[] Values(string script) { return Farm.Ok(Farm.Logon + "; " + script + "; Remove-RASSession").Where(o => o != null).Select(o => o.BaseObject).ToArray(); }

        [Fact]
        public void FoldersAppsAndDesktopsAreMadeChangedAndRemoved()
        {
            // Items in the folder list in creation order. The app is renamed and switched to
            // publish from server 9; once server 10 is added, the copy read before no longer
            // equals a fresh read, giving the first false. The desktop's publish servers give the
            // second false in the same way. The final 0 counts non-null results for the folder
            // name after every child and the folder are removed.
            Assert.Equal(new object[] { "RDSApp,VDIApp,RDSDesktop,VDIDesktop", "Group", 7u, "PubTApp2", "/A", "Server", 9u, false, 800u, false, "C:\\", "Disabled", "Maximized", "PubT folder", 0 },
                Values("$f = New-PubFolder PubTFolder; $a = New-PubRDSApp PubTApp -Target notepad.exe -ParentFolder $f -PublishFrom Group -PublishFromGroup 7; " +
                "$v = New-PubVDIApp PubTVApp -Target calc.exe -ParentFolder $f; $r = New-PubRDSDesktop PubTRDesk -ParentFolder $f; $d = New-PubVDIDesktop PubTVDesk -ParentFolder $f; " +
                "(Get-PubItem | ? ParentId -eq $f.Id).Type -join ','; $a.PublishFrom.ToString(); $a.PublishFromGroup[0]; " +
                "Set-PubRDSApp -Id $a.Id -NewName PubTApp2 -Parameters /A -PublishFrom Server -PublishFromServer 9; $a = Get-PubRDSApp -Id $a.Id; $a.Name; $a.Parameters; $a.PublishFrom.ToString(); $a.PublishFromServer[0]; Set-PubRDSApp -Id $a.Id -PublishFromServer 9,10; $a -eq (Get-PubRDSApp -Id $a.Id); " +
                "Set-PubRDSDesktop -Id $r.Id -DesktopSize Custom -Width 800 -Height 600; ($r = Get-PubRDSDesktop -Id $r.Id).Width; Set-PubRDSDesktop -Id $r.Id -PublishFromServer 1,2; $r -eq (Get-PubRDSDesktop -Id $r.Id); " +
                "Set-PubVDIApp -Id $v.Id -StartIn C:\\; (Get-PubVDIApp PubTVApp).StartIn; Set-PubVDIDesktop -Id $d.Id -MultiMonitor Disabled; (Get-PubVDIDesktop -Id $d.Id).AllowMultiMonitor.ToString(); " +
                "Set-PubItem -Id $v.Id -Enable $false; Set-PubFolder -Id $f.Id -Description 'PubT folder'; Set-PubRDSApp -Id $a.Id -WinType Maximized; (Get-PubRDSApp -Id $a.Id).WinType.ToString(); (Get-PubFolder PubTFolder).Description; " +
                "Remove-PubVDIApp -Id $v.Id; Remove-PubRDSDesktop -Id $r.Id; Remove-PubVDIDesktop -Id $d.Id; Remove-PubRDSApp -Id $a.Id; Remove-PubFolder -Id $f.Id; @(Get-PubItem PubTFolder | ? { $_ }).Count"));
        }

        [Fact]
        public void ItemsAreCopiedMovedReorderedAndTheirIconRead()
        {
            // A small file used as the icon. The expected icon value is what Get-PubItemIcon
            // returns for it.
            var icon = Path.GetTempFileName();
            File.WriteAllText(icon, "ICO");
            // The copy keeps its source's name, and Move-PubItem with no folder gives ParentId 0.
            // The final order traces as follows: after the rename [app, moved]; moved up gives
            // [moved, app]; the new app is appended [moved, app, new]; new up gives [moved, new,
            // app]; moved down twice gives [new, app, moved]. That order is written as
            // PubTCopy,PubTCopy,PubTMoved.
            Assert.Equal(new object[] { "PubTCopy", 0u, "PubTCopy,PubTCopy", "SUNP", "PubTCopy,PubTCopy,PubTMoved" },
                Values("$f = New-PubFolder PubTCopyDir; $a = New-PubVDIApp PubTCopy -Target x.exe -ParentFolder $f; $c = Copy-PubItem -Id $a.Id; $c.Name; " +
                "Move-PubItem -Id $c.Id; (Get-PubItem -Id $c.Id).ParentId; Move-PubItem -Id $c.Id -ParentFolder $f; (Get-PubItem | ? ParentId -eq $f.Id).Name -join ','; " +
                "Set-PubItem -Id $a.Id -Icon '" + icon + "'; Get-PubItemIcon -Id $a.Id; Set-PubItem -Id $c.Id -NewName PubTMoved; Invoke-PubItemCmd -Id $c.Id -Command MoveUp; " +
                "$n = New-PubVDIApp PubTCopy -Target y.exe -ParentFolder $f; Invoke-PubItemCmd -Id $n.Id MoveUp; Invoke-PubItemCmd -Id $c.Id MoveDown; Invoke-PubItemCmd -Id $c.Id MoveDown; " +
                "(Get-PubItem | ? ParentId -eq $f.Id).Name -join ','; Remove-PubItem -Id $f.Id"));
            // Copying an Id that does not exist is refused.
            Assert.Contains("Failed to retrieve published item  with Id:4242 - Object with ID 4242 was not found", Farm.Fails(Farm.Logon + "; try { Copy-PubItem -Id 4242 } finally { Remove-RASSession }"));
            // Moving a folder into its own subfolder is refused. The finally block removes the
            // outer folder and ends the session.
            Assert.Contains("PubTLoop cannot be moved into itself", Farm.Fails(Farm.Logon + "; $f = New-PubFolder PubTLoop; $g = New-PubFolder PubTIn -ParentFolder $f; try { Move-PubItem -Id $f.Id -ParentFolder $g } finally { Remove-PubFolder -Id $f.Id; Remove-RASSession }"));
        }

        [Fact]
        public void FiltersAreSetAddedReadAndRemoved()
        {
            // The bare name and the DOMAIN\name form both resolve through TranslateAccount, so
            // removing the bare name drops the entry added with its domain. The group comes back
            // with its domain and type. Removing single IP, MAC, client and gateway entries leaves
            // the rest in the order given. The MAC change makes the earlier item compare unequal,
            // giving false. The seven flags join as True after each Set call with -Enable.
            Assert.Equal(new object[] { "FARM\\Sales:Group", "10.0.0.1-10.0.0.9,fe80::1", false, "00-11-22-33-44-55", "PC2", "gw1", "True,True,True,True,True,True,True", "Windows,Linux" },
                Values("$a = New-PubRDSApp PubTFilter -Target f.exe; Add-PubItemUserFilter -Id $a.Id -Account 'FARM\\alice','Sales'; Remove-PubItemUserFilter -Id $a.Id -Account alice; " +
                "Get-PubItemUserFilter -Id $a.Id | % { $_.Account + ':' + $_.Type }; Add-PubItemIPFilter -Id $a.Id -IP '10.0.0.1-10.0.0.9','192.168.1.5','fe80::1'; Remove-PubItemIPFilter -Id $a.Id -IP 192.168.1.5; (Get-PubItemIPFilter -Id $a.Id).IP -join ','; $i = Get-PubItem -Id $a.Id; " +
                "Add-PubItemMACFilter -Id $a.Id -MAC 00-11-22-33-44-55,AA; Remove-PubItemMACFilter -Id $a.Id -MAC AA; $i -eq (Get-PubItem -Id $a.Id); Get-PubItemMACFilter -Id $a.Id; " +
                "Add-PubItemClientFilter -Id $a.Id -Client PC1,PC2; Remove-PubItemClientFilter -Id $a.Id -Client PC1; Get-PubItemClientFilter -Id $a.Id; " +
                "Add-PubItemGWFilter -Id $a.Id -GW gw1,gw2; Remove-PubItemGWFilter -Id $a.Id -GW gw2; Get-PubItemGWFilter -Id $a.Id; " +
                "Set-PubItemUserFilter -Id $a.Id -Enable $true; Set-PubItemIPFilter -Id $a.Id -Enable $true -Replicate $true; Set-PubItemMACFilter -Id $a.Id -Enable $true; Set-PubItemClientFilter -Id $a.Id -Enable $true; " +
                "Set-PubItemGWFilter -Id $a.Id -Enable $true; Get-PubItem -Id $a.Id | Set-PubItemClientOSFilter -Enable $true -ClientOS Windows,Linux; $i = Get-PubItem -Id $a.Id; " +
                "($i.UserFilterEnabled, $i.IPFilterEnabled, $i.IPFilterReplicate, $i.MACFilterEnabled, $i.ClientFilterEnabled, $i.GWFilterEnabled, $i.ClientOSFilterEnabled) -join ','; $i.AllowedClientOS -join ','; Remove-PubItem -Id $a.Id"));
            // This name is missing from the account file, so TranslateAccount's error reaches the
            // caller with the name as written.
            Assert.Contains("Account FARM\\nobody could not be found", Farm.Fails(Farm.Logon + "; $a = New-PubRDSApp PubTNobody -Target f.exe; try { Add-PubItemUserFilter -Id $a.Id -Account 'FARM\\nobody' } finally { Remove-PubItem -Id $a.Id; Remove-RASSession }"));
        }

        [Fact]
        public void FileExtensionsAndServerAttributesOfAppsAreKept()
        {
            // Of the two extensions only log remains, with its parameters. The server 4 attribute
            // is removed, leaving one row for server 3 with its target and StartIn, while the
            // app's own Target stays notepad.exe. Once the app publishes to all sites, a Target
            // set with -SiteId is read back through that SiteId.
            Assert.Equal(new object[] { "log=/r %1", "3:D:\\np.exe:D:\\", "notepad.exe", "C:\\site2.exe" },
                Values("$a = New-PubRDSApp PubTExt -Target notepad.exe; Add-PubAppFileExt -Id $a.Id -Extension txt; Add-PubAppFileExt -Id $a.Id -Extension log; Set-PubAppFileExt -Id $a.Id -Extension log -Parameters '/r %1'; " +
                "Remove-PubAppFileExt -Id $a.Id -Extension txt; Get-PubAppFileExt -Id $a.Id | % { $_.Extension + '=' + $_.Parameters }; " +
                "Add-PubRDSAppServerAttr -Id $a.Id -ServerId 3 -Target D:\\np.exe; Add-PubRDSAppServerAttr -Id $a.Id -ServerId 4; Set-PubRDSAppServerAttr -Id $a.Id -ServerId 3 -StartIn D:\\; Remove-PubRDSAppServerAttr -Id $a.Id -ServerId 4; " +
                "Get-PubRDSAppServerAttr -Id $a.Id | % { '' + $_.ServerId + ':' + $_.Target + ':' + $_.StartIn }; (Get-PubRDSApp -Id $a.Id).Target; " +
                "$s = New-Site PubTSite pa.pubtsite.test; Set-PubItem -Id $a.Id -PublishToSite (Get-Site); Set-PubRDSApp -Id $a.Id -SiteId $s.Id -Target C:\\site2.exe; " +
                "(Get-PubRDSApp -Id $a.Id -SiteId $s.Id).Target; Remove-PubItem -Id $a.Id; Remove-Site -Id $s.Id"));
            // Adding an extension that is already present, differing only in case, is refused.
            Assert.Contains("PubTExt2 already opens TXT", Farm.Fails(Farm.Logon + "; $a = New-PubRDSApp PubTExt2 -Target n.exe; Add-PubAppFileExt -Id $a.Id -Extension txt; try { Add-PubAppFileExt -Id $a.Id -Extension TXT } finally { Remove-PubItem -Id $a.Id; Remove-RASSession }"));
        }

        [Fact]
        public void DefaultsAreReadChangedAndInherited()
        {
            // A new app takes the changed defaults, 45 and false. The defaults are then set to 20
            // and $true, which later tests see.
            Assert.Equal(new object[] { 45u, 45u, false },
                Values("Set-PubDefaultSettings -WaitForPrintersTimeout 45 -CreateShortcutOnDesktop $false; (Get-PubDefaultSettings).WaitForPrintersTimeout; $a = New-PubRDSApp PubTDef -Target d.exe; " +
                "$a.WaitForPrintersTimeout; $a.CreateShortcutOnDesktop; Set-PubDefaultSettings -WaitForPrintersTimeout 20 -CreateShortcutOnDesktop $true; Remove-PubItem -Id $a.Id"));
            // With no setting given, the cmdlet refuses.
            Assert.Contains("Missing parameters", Farm.Fails(Farm.Logon + "; try { Set-PubDefaultSettings } finally { Remove-RASSession }"));
        }
    }
}
