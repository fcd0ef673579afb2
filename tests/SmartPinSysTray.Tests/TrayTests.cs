/*
 * Drives SmartPinTray through reflection on its private fields and event handlers after seeding
 * the SmartPin key, and checks the tooltip, the view item checks, launches of ITMLaunch.exe and
 * the Exit item. Launch tests copy ITMLaunch.exe into a new folder; it prints its working folder
 * and arguments, so its output shows where it started. The STARTDASHBOARD tests run the built tray
 * program under mono as another process and compare what it prints.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace SmartPinSysTray.Tests
{
    public class TrayTests : RegistryTest
    {
        /// <summary>
        /// The tooltip is the Text of the private NotifyIcon field SmartPinIcon.
        /// </summary>
        static string Tooltip(SmartPinTray tray)
        {
            return ((NotifyIcon)Member(tray, "SmartPinIcon")).Text;
        }

        static void Click(Form tray, string item)
        {
            ((ToolStripMenuItem)Member(tray, item)).PerformClick();
        }

        static void Handle(SmartPinTray tray, string handler)
        {
            // Calls a private handler by name with a null sender and empty arguments, as its event
            // would, without a running message loop.
            typeof(SmartPinTray).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(tray, new object[] { null, EventArgs.Empty });
        }

        static string FolderWithMainProgram()
        {
            string folder = NewFolder();
            File.Copy(Path.Combine(OutputFolder, "ITMLaunch.exe"), Path.Combine(folder, "ITMLaunch.exe"));
            return folder;
        }

        // Runs SmartPinSysTray.exe STARTDASHBOARD from the given folder, as a user does, and returns what it and its child printed.
        static string StartDashboard(string folder)
        {
            // The path is quoted so a folder with spaces stays one argument. The child inherits
            // this process's environment, including MONO_REGISTRY_PATH, so it reads the same
            // seeded registry.
            return Run(folder, "mono", "\"" + Path.Combine(OutputFolder, "SmartPinSysTray.exe") + "\" STARTDASHBOARD");
        }

        [Fact]
        public void StartShowsTheStateTheServiceWrote()
        {
            Registry.LocalMachine.DeleteSubKeyTree(SmartPinKey, false);
            using (var tray = new SmartPinTray())
            {
                Assert.Equal("SmartPin Unconfigured", Tooltip(tray));
                Assert.True(((NotifyIcon)Member(tray, "SmartPinIcon")).Visible);
            }

            Seed(SmartPinKey, "AcceptedEula", 1, "PercentFull", "0");
            using (var tray = new SmartPinTray())
            {
                // The value text comes straight before the label: "0" gives "0Display Percent
                // Full".
                Assert.Equal("0Display Percent Full", Tooltip(tray));
            }

            Seed(SmartPinKey, "AcceptedEula", 1, "PercentFull", "42.5");
            using (var tray = new SmartPinTray())
            {
                // Checked after a timer tick, which must show the text "42.5" as it is.
                Handle(tray, "RegReadTimer_Tick");
                Assert.Equal("42.5Display Percent Full", Tooltip(tray));
            }
        }

        [Fact]
        public void TimerTickShowsWhatAnotherProcessWrote()
        {
            Seed(SmartPinKey, "AcceptedEula", 1, "PercentFull", "0");
            using (var tray = new SmartPinTray())
            {
                // Another process writes "60" after the tray has started and closes its key, so
                // the tooltip can change only by the tick reading the key again.
                Run(OutputFolder, "csharp", "-e 'var k = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@\"" + SmartPinKey + "\", true); k.SetValue(\"PercentFull\", \"60\"); k.Close();'");

                Handle(tray, "RegReadTimer_Tick");
                Assert.Equal("60Display Percent Full", Tooltip(tray));
            }
        }

        [Fact]
        public void ViewItemsKeepOneCheckAndPickTheTooltipValue()
        {
            Seed(SmartPinKey, "AcceptedEula", 1, "PercentFull", "50", "PercentFree", "40",
                "SpaceUsed", "12", "SpaceUsedUnits", "GB", "SpaceFree", "3", "SpaceFreeUnits", "MB");
            string[] items = { "PercentFull", "PercentFree", "SpaceUsed", "SpaceFree" };
            // Paired by index with items; units follow the number directly, so "12" and "GB" give
            // "12GB Used".
            var expected = new[] { "50Display Percent Full", "40Display Percent Free", "12GB Used", "3MB Free" };
            using (var tray = new SmartPinTray())
            {
                // Visits every item, clicks SpaceFree twice to show a repeat click keeps it
                // checked, then returns to PercentFull.
                foreach (int clicked in new[] { 1, 2, 3, 3, 0 })
                {
                    Click(tray, items[clicked]);
                    for (int i = 0; i < items.Length; i++)
                    {
                        // Only the item just clicked may be checked.
                        Assert.Equal(i == clicked, ((ToolStripMenuItem)Member(tray, items[i])).Checked);
                    }
                    Assert.Equal(expected[clicked], Tooltip(tray));
                }
            }
        }

        [Fact]
        public void LaunchItemAndDoubleClickStartTheMainProgramFromTheCurrentFolder()
        {
            string folder = FolderWithMainProgram();
            string before = Directory.GetCurrentDirectory();
            // The launch is expected from the current folder; it is process-wide, so it is
            // restored in finally.
            Directory.SetCurrentDirectory(folder);
            try
            {
                using (var tray = new SmartPinTray())
                {
                    Click(tray, "launchSmartPinToolStripMenuItem");
                    // pinningApp holds the started process; ITMLaunch exits with 0.
                    var app = (Process)Member(tray, "pinningApp");
                    app.WaitForExit();
                    Assert.Equal(0, app.ExitCode);

                    Handle(tray, "SmartPinIcon_DoubleClick");
                    // A double-click starts a new process, so the field must hold a different
                    // object.
                    Assert.NotSame(app, Member(tray, "pinningApp"));
                    ((Process)Member(tray, "pinningApp")).WaitForExit();
                }
            }
            finally
            {
                Directory.SetCurrentDirectory(before);
            }
        }

        [Fact]
        public void LaunchWithoutTheMainProgramKeepsTheTrayRunning()
        {
            string before = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(NewFolder());
            try
            {
                using (var tray = new SmartPinTray())
                {
                    Click(tray, "launchSmartPinToolStripMenuItem");
                    // WaitForExit throws because the Process was never started; the form must
                    // still not be disposed.
                    Assert.Throws<InvalidOperationException>(() => ((Process)Member(tray, "pinningApp")).WaitForExit());
                    Assert.False(tray.IsDisposed);
                }
            }
            finally
            {
                Directory.SetCurrentDirectory(before);
            }
        }

        [Fact]
        public void ExitItemEndsTheTrayThatMainRuns()
        {
            Seed(SmartPinKey, "AcceptedEula", 1, "PercentFull", "0");
            bool closed = false;
            EventHandler exit = null;
            // Removes itself so it runs on the first idle only, when the form shown by Main is
            // open. If Exit does not close it, ExitThread ends the loop so the test fails instead
            // of hanging.
            exit = (sender, e) =>
            {
                Application.Idle -= exit;
                Form tray = Application.OpenForms[0];
                tray.FormClosed += (s, a) => closed = true;
                Click(tray, "exitToolStripMenuItem");
                if (!closed)
                {
                    Application.ExitThread();
                }
            };
            Application.Idle += exit;
            // Main with no arguments blocks in its message loop until the tray closes.
            typeof(SmartPinTray).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            Assert.True(closed);
        }

        [Fact]
        public void StartDashboardLaunchesFromTheApplicationPathWithoutATray()
        {
            string folder = FolderWithMainProgram();
            Seed(SmartPinKey, "ApplicationPath", folder);

            // Run also fails unless the process ends within 60 seconds with exit code 0.
            string output = StartDashboard(folder);

            // Only ITMLaunch's line is expected: the seeded folder as its working folder, and no
            // arguments.
            Assert.Equal("ITMLaunch started in " + folder + " with arguments []", output.Trim());
        }

        [Fact]
        public void StartDashboardWithoutTheMainProgramEndsQuietly()
        {
            string folder = NewFolder();
            Seed(SmartPinKey, "ApplicationPath", folder);

            // With no ITMLaunch.exe in the folder, nothing is printed and the exit code is still
            // 0.
            Assert.Equal("", StartDashboard(folder));
        }
    }
}
