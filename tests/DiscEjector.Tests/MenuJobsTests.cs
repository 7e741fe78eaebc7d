/*
 * Runs the menu's system options on a started form and checks what each leaves behind: the
 * start-up shortcut file, the saved settings, the manual beside the assembly, the About box and
 * the stopped timers. Settings are reset only when the harness is built and disposed. So a test
 * that closes the form and calls Start again on the same harness sees the state a real restart
 * would.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DiscEjector.Helpers;
using DiscEjector.Objects;
using DiscEjector.Properties;
using DiscEjector.SupplementaryForms;
using Xunit;

namespace DiscEjector.Tests
{
    /// <summary>
    /// The menu's system options: start-up shortcut, notifications, help, about and exit.
    /// </summary>
    public class MenuJobsTests
    {
        private const String TwoDrives = "E: closed HOLIDAY\nF: closed\n";

        [Fact]
        public void Start_with_windows_creates_the_shortcut_the_next_start_sees_and_then_deletes_it()
        {
            // The shortcut goes in the user's Startup folder, and the finally below deletes it so
            // a failed assertion leaves none behind.
            String sShortcut = Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\Disc Ejector.lnk";
            using (ProgramHarness Program = new ProgramHarness(TwoDrives).Start())
            {
                try
                {
                    Assert.False(ProgramHarness.Field<ToolStripMenuItem>(Program.Form, "tsmiStartWithWindows").Checked);
                    Program.Click("tsmiStartWithWindows_Click");
                    Assert.True(ProgramHarness.Field<ToolStripMenuItem>(Program.Form, "tsmiStartWithWindows").Checked);
                    // The shortcut is saved as text lines, so its target can be read back as
                    // "TargetPath=" plus the executable path.
                    Assert.Contains("TargetPath=" + Application.ExecutablePath, File.ReadAllLines(sShortcut));

                    Program.Form.Close();
                    Program.Start();
                    Assert.True(ProgramHarness.Field<ToolStripMenuItem>(Program.Form, "tsmiStartWithWindows").Checked);
                    // A second click unchecks the option and deletes the shortcut.
                    Program.Click("tsmiStartWithWindows_Click");
                    Assert.False(ProgramHarness.Field<ToolStripMenuItem>(Program.Form, "tsmiStartWithWindows").Checked);
                    Assert.False(File.Exists(sShortcut));
                }
                finally
                {
                    // File.Delete does nothing if the file is already gone.
                    File.Delete(sShortcut);
                }
            }
        }

        [Fact]
        public void Suppressing_notifications_is_saved_and_restored_at_the_next_start()
        {
            using (ProgramHarness Program = new ProgramHarness(TwoDrives).Start())
            {
                Program.Click("tsmiNotificationActions_Click");
                Assert.Equal("Display Notifications", ProgramHarness.Field<ToolStripMenuItem>(Program.Form, "tsmiNotificationActions").Text);
                // Reload rereads the stored settings, so a true value here means it was saved, not
                // only set in memory.
                Settings.Default.Reload();
                Assert.True(Settings.Default.SuppressNotifications);

                Program.Form.Close();
                Program.Start();
                // The restarted form shows the saved choice.
                Assert.Equal("Display Notifications", ProgramHarness.Field<ToolStripMenuItem>(Program.Form, "tsmiNotificationActions").Text);
                Program.Click("tsmiNotificationActions_Click");
                Assert.Equal("Suppress Notifications", ProgramHarness.Field<ToolStripMenuItem>(Program.Form, "tsmiNotificationActions").Text);
                Assert.False(Settings.Default.SuppressNotifications);
            }
        }

        [Fact]
        public void Help_finds_the_manual_beside_the_program()
        {
            String sManual = Path.GetDirectoryName(typeof(DiscEjector).Assembly.Location) + "\\Documentation\\Disc Ejector Instruction Manual.pdf";
            // A PDF file begins with "%PDF", so this checks the manual's format without starting
            // the form.
            Assert.StartsWith("%PDF", File.ReadAllText(sManual));
        }

        [Fact]
        public void About_opens_the_box_and_ok_closes_it_while_the_program_runs_on()
        {
            using (ProgramHarness Program = new ProgramHarness(TwoDrives).Start())
            {
                Program.Click("tsmiAbout_Click");
                // Single fails unless exactly one About box is open. The click returned with the
                // box still open, so it is shown without blocking.
                AboutDiscEjector Box = Application.OpenForms.OfType<AboutDiscEjector>().Single();
                Assert.NotNull(ProgramHarness.Field<PictureBox>(Box, "pbAboutBoxImage").Image);
                Assert.Equal("Eject and load discs from your taskbar.", ProgramHarness.Field<Label>(Box, "lblDescription").Text);

                ProgramHarness.Field<Button>(Box, "btnOK").PerformClick();
                // Closing a form shown without blocking disposes it, while the main form stays.
                Assert.True(Box.IsDisposed);
                Assert.False(Program.Form.IsDisposed);
            }
        }

        [Fact]
        public void Exit_stops_the_timers_and_the_poller_and_closes_the_form()
        {
            using (ProgramHarness Program = new ProgramHarness(TwoDrives))
            {
                // Set after the harness has reset the settings but before Start, so the form gives
                // F a 60-second delay that cannot run out during the test.
                Settings.Default.TrayClosingTimes = new StringCollection { "F:<==---==>60000" };
                Program.Start();
                // Opening F's tray starts its countdown, the third timer checked below.
                Program.Click("tsmiDrive_Click", Program.DriveEntries()[1]);
                // The icon spinner (E holds a disc), the poller's request timer and F's countdown.
                List<System.Timers.Timer> Timers = new List<System.Timers.Timer>
                {
                    ProgramHarness.Field<System.Timers.Timer>(Program.Form, "_UpdateLoadedDiscIcon"),
                    ProgramHarness.Field<System.Timers.Timer>(ProgramHarness.Field<OpticalDriveWMI>(Program.Form, "_OpticalDriveStatus"), "_DriveInfoRequest"),
                    ProgramHarness.Field<System.Timers.Timer>(ProgramHarness.Field<Dictionary<String, TrayClosureTimer>>(Program.Form, "_CloseTrayTimers")["F:"], "_TrayClosureCountdown")
                };
                Assert.All(Timers, t => Assert.True(t.Enabled));
                bool IconDisposed = false;
                ProgramHarness.Field<NotifyIcon>(Program.Form, "ntfyDiscEjector").Disposed += (s, e) => IconDisposed = true;

                // Exit must dispose the form and its tray icon and stop all three timers.
                Program.Click("tsmiExit_Click");
                Assert.True(Program.Form.IsDisposed);
                Assert.True(IconDisposed);
                Assert.All(Timers, t => Assert.False(t.Enabled));
            }
        }
    }
}
