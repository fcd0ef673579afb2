/*
 * Tests the SmartPinRegistry readers and the tray installer against the per-process Mono registry
 * folder that RegistryTest sets up. The first test traces a missing key, absent, zero and one
 * DWORD flags, and present and absent text; the second runs Install, Commit and Uninstall and
 * checks the SmartPinSysTray value under the machine Run key.
 */
using System.Collections;
using Intel.SmartPinLib.Reg;
using Microsoft.Win32;
using Xunit;

namespace SmartPinSysTray.Tests
{
    public class RegistryAndInstallerTests : RegistryTest
    {
        [Fact]
        public void ReaderLeavesAbsentFlagsAndNullsAbsentText()
        {
            // Passing false means no exception when no earlier test created the key.
            Registry.LocalMachine.DeleteSubKeyTree(SmartPinKey, false);
            Assert.Null(SmartPinRegistry.GetSmartPinKey(false));

            Seed(SmartPinKey, "Off", 0, "On", 1, "Text", "7");
            RegistryKey rk = SmartPinRegistry.GetSmartPinKey(false);
            // Starts true so that reading the absent value proves the flag is left as it was.
            bool flag = true;
            SmartPinRegistry.GetBoolValue(rk, "Absent", ref flag);
            Assert.True(flag);
            SmartPinRegistry.GetBoolValue(rk, "Off", ref flag);
            Assert.False(flag);
            SmartPinRegistry.GetBoolValue(rk, "On", ref flag);
            Assert.True(flag);

            // Starts non-null so that the absent read shows the text is set to null, not kept.
            string text = "old";
            SmartPinRegistry.GetStringValue(rk, "Text", ref text);
            Assert.Equal("7", text);
            SmartPinRegistry.GetStringValue(rk, "Absent", ref text);
            Assert.Null(text);
        }

        [Fact]
        public void InstallerCommitAddsTheRunValueAndUninstallRemovesIt()
        {
            const string run = @"Software\Microsoft\Windows\CurrentVersion\Run";
            Seed(run);
            var installer = new SmartPinSysTrayInstaller();
            // The same state dictionary is passed to Install, Commit and Uninstall in turn.
            var state = new Hashtable();
            installer.Install(state);
            installer.Commit(state);
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(run))
            {
                Assert.Equal(typeof(SmartPinSysTrayInstaller).Assembly.Location, rk.GetValue("SmartPinSysTray"));
            }

            installer.Uninstall(state);
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(run))
            {
                Assert.Null(rk.GetValue("SmartPinSysTray"));
            }
        }
    }
}
