/*
 * Drives the program's form on a two-drive file, calling its handlers by name through the harness
 * and checking the menu entries, the tray icon and the drives file after each job. The drives file
 * is both the input the poller reads and the output the eject and load jobs write. Tests rewrite
 * it to change a disc and read it back to see which trays moved. Every wait pumps the message loop
 * until the poller has carried the new state into the menu.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DiscEjector.CustomControls;
using DiscEjector.Properties;
using Xunit;

namespace DiscEjector.Tests
{
    /// <summary>
    /// The drive jobs, each from the program's start on a file of two drives.
    /// </summary>
    public class DriveJobsTests
    {
        /// <summary>
        /// E holds a disc labelled HOLIDAY behind a shut tray, and F is shut and empty. Opening a
        /// tray keeps its label in the file, as in "E: open HOLIDAY", so shutting both gives back
        /// this exact text.
        /// </summary>
        private const String TwoDrives = "E: closed HOLIDAY\nF: closed\n";
        /// <summary>
        /// Shared arguments for the menu's closed handler, which the delay tests call before
        /// relying on a saved delay.
        /// </summary>
        private static readonly ToolStripDropDownClosedEventArgs MenuClosed = new ToolStripDropDownClosedEventArgs(ToolStripDropDownCloseReason.AppClicked);

        [Fact]
        public void Start_lists_every_drive_with_its_timer_box_and_balloon()
        {
            using (ProgramHarness Program = new ProgramHarness(TwoDrives).Start())
            {
                // Entries read "[letter] label - Disc Loaded" for a drive with a label and
                // "[letter] No Disc Loaded" for a shut empty one, E first as in the file.
                Assert.Equal(new[] { "[E:] HOLIDAY - Disc Loaded", "[F:] No Disc Loaded" }, Program.DriveEntries().Select(i => i.Text));
                Assert.All(Program.DriveEntries(), i => Assert.Equal("Tray Close Timer (sec.)", i.DropDownItems.OfType<NumericSelection>().Single().Text));
                NotifyIcon Icon = ProgramHarness.Field<NotifyIcon>(Program.Form, "ntfyDiscEjector");
                Assert.DoesNotContain("Initializing", Icon.Text);
                // The balloon repeats the entry texts, joined with Environment.NewLine.
                Assert.Equal("[E:] HOLIDAY - Disc Loaded" + Environment.NewLine + "[F:] No Disc Loaded", Icon.BalloonTipText);
            }
        }

        [Fact]
        public void A_disc_taken_out_or_put_in_refreshes_its_entry_and_the_spinning_icon()
        {
            using (ProgramHarness Program = new ProgramHarness(TwoDrives).Start())
            {
                System.Timers.Timer Spinner = ProgramHarness.Field<System.Timers.Timer>(Program.Form, "_UpdateLoadedDiscIcon");
                // The icon spinner runs while a disc is loaded; here E holds HOLIDAY.
                Assert.True(Spinner.Enabled);

                File.WriteAllText(Program.DrivesFile, "E: closed\nF: closed\n");
                // Dropping E's label while the file keeps its tray shut still reads as an open
                // tray, while F, empty all along, keeps its No Disc Loaded text.
                ProgramHarness.WaitFor(() => Program.EntryText("E") == "[E:] Tray Open / No Disc");
                Assert.Equal("[F:] No Disc Loaded", Program.EntryText("F"));
                ProgramHarness.WaitFor(() => !Spinner.Enabled);

                // A frame drawn after the last disc went shows the empty drive, not a blank icon.
                Spinner.Interval = 60000;
                // The long interval keeps the timer from ticking on its own, so the call below is
                // the only frame drawn and must stop the timer itself.
                Spinner.Start();
                typeof(DiscEjector).GetMethod("SetLoadedDiscIcon", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Program.Form, null);
                Assert.False(Spinner.Enabled);
                // A nonzero alpha at pixel (8, 8) shows that an image was drawn.
                Assert.NotEqual(0, ProgramHarness.Field<NotifyIcon>(Program.Form, "ntfyDiscEjector").Icon.ToBitmap().GetPixel(8, 8).A);

                // A poll that fails (the drives are briefly unreadable) does not end monitoring.
                File.Delete(Program.DrivesFile);
                // With the file gone, the poller's read throws; the pause gives it time to hit the
                // missing file before the file returns.
                DateTime Later = DateTime.Now.AddMilliseconds(1500);
                ProgramHarness.WaitFor(() => DateTime.Now > Later);
                File.WriteAllText(Program.DrivesFile, "E: closed\nF: closed MUSIC\n");
                ProgramHarness.WaitFor(() => Program.EntryText("F") == "[F:] MUSIC - Disc Loaded");
                // The MUSIC label showing up and the spinner restarting prove the poller kept
                // running.
                ProgramHarness.WaitFor(() => Spinner.Enabled);
            }
        }

        [Fact]
        public void Eject_all_then_load_all_opens_and_closes_every_tray()
        {
            using (ProgramHarness Program = new ProgramHarness(TwoDrives).Start())
            {
                // The job rewrites the file at once, so this check needs no wait; the entries
                // change only once a poll sees the new file.
                Program.Click("tsmiEjectAll_Click");
                Assert.Equal("E: open HOLIDAY\nF: open\n", Program.Drives());
                ProgramHarness.WaitFor(() => Program.EntryText("E") == "[E:] Tray Open / No Disc" && Program.EntryText("F") == "[F:] Tray Open / No Disc");

                Program.Click("tsmiLoadAll_Click");
                Assert.Equal(TwoDrives, Program.Drives());
                ProgramHarness.WaitFor(() => Program.EntryText("E") == "[E:] HOLIDAY - Disc Loaded" && Program.EntryText("F") == "[F:] No Disc Loaded");
            }
        }

        [Fact]
        public void Double_click_opens_all_trays_when_all_are_shut_and_closes_all_when_one_is_open()
        {
            using (ProgramHarness Program = new ProgramHarness(TwoDrives).Start())
            {
                // Opening F alone leaves exactly one tray open for the first double-click.
                Program.Click("tsmiDrive_Click", Program.DriveEntries()[1]);
                Assert.Equal("E: closed HOLIDAY\nF: open\n", Program.Drives());

                // A left double-click (click count 2) with F open shuts every tray and restores
                // the starting file.
                Program.Click("ntfyDiscEjector_MouseDoubleClick", null, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                Assert.Equal(TwoDrives, Program.Drives());

                Program.Click("ntfyDiscEjector_MouseDoubleClick", null, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                Assert.Equal("E: open HOLIDAY\nF: open\n", Program.Drives());
            }
        }

        [Fact]
        public void A_drive_entry_opens_its_tray_and_closes_it_when_open()
        {
            using (ProgramHarness Program = new ProgramHarness(TwoDrives).Start())
            {
                // Index 0 is E's entry, since entries follow the file's order.
                Program.Click("tsmiDrive_Click", Program.DriveEntries()[0]);
                Assert.Equal("E: open HOLIDAY\nF: closed\n", Program.Drives());
                ProgramHarness.WaitFor(() => Program.EntryText("E") == "[E:] Tray Open / No Disc");

                Program.Click("tsmiDrive_Click", Program.DriveEntries()[0]);
                Assert.Equal(TwoDrives, Program.Drives());
                ProgramHarness.WaitFor(() => Program.EntryText("E") == "[E:] HOLIDAY - Disc Loaded");
            }
        }

        [Fact]
        public void A_delay_typed_in_the_box_is_saved_and_after_a_restart_closes_the_ejected_tray()
        {
            using (ProgramHarness Program = new ProgramHarness(TwoDrives).Start())
            {
                // The box counts seconds: the 1 set here is stored as 1000 milliseconds below.
                NumericSelection Box = Program.DriveEntries()[0].DropDownItems.OfType<NumericSelection>().Single();
                Box.Value = 1;
                Program.Click("tempNumericSelection_EndEditValue", Box);
                Program.Click("cmsMain_Closed", Program.Menu, MenuClosed);

                // Each typed key shows a new hint and releases the one before.
                Boolean bHintReleased = false;
                ProgramHarness.Field<ToolTip>(Box, "_NSToolTip").Disposed += (s, e) => bHintReleased = true;
                try
                {
                    // OnKeyPress is protected, so reflection raises a '5' key press on the inner
                    // NumericUpDown.
                    typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ProgramHarness.Field<NumericUpDown>(Box, "_NSUpDown"), new Object[] { new KeyPressEventArgs('5') });
                }
                catch (TargetInvocationException)
                {
                    // Mono's ToolTip.Show wants a Form above the box, which a menu is not (host limit).
                }
                Assert.True(bHintReleased);
                Program.Form.Close();

                // Settings are reset only when the harness is built or disposed, so this second
                // form reads the saved delay.
                Program.Start();
                Program.Click("tsmiEjectAll_Click");
                Assert.Equal("E: open HOLIDAY\nF: open\n", Program.Drives());
                // After about one second E shuts by itself, while F, with no delay set, stays
                // open.
                ProgramHarness.WaitFor(() => Program.Drives() == "E: closed HOLIDAY\nF: open\n");
                DateTime Later = DateTime.Now.AddMilliseconds(1200);
                ProgramHarness.WaitFor(() => DateTime.Now > Later);
                Assert.Equal("E: closed HOLIDAY\nF: open\n", Program.Drives());
                Program.Click("cmsMain_Closed", Program.Menu, MenuClosed);
                // Entries read letter, the separator "<==---==>", then milliseconds.
                Assert.Contains("E:<==---==>1000", Settings.Default.TrayClosingTimes.Cast<String>());
            }
        }

        [Fact]
        public void Typing_0_after_a_delay_turns_the_close_timer_off_and_saves_the_floor()
        {
            using (ProgramHarness Program = new ProgramHarness(TwoDrives).Start())
            {
                NumericSelection Box = Program.DriveEntries()[0].DropDownItems.OfType<NumericSelection>().Single();
                Box.Value = 1;
                Program.Click("tempNumericSelection_EndEditValue", Box);
                Program.Click("cmsMain_Closed", Program.Menu, MenuClosed);
                Box.Value = 0;
                Program.Click("tempNumericSelection_EndEditValue", Box);
                Program.Click("cmsMain_Closed", Program.Menu, MenuClosed);
                // Zero is saved as 100 milliseconds rather than removed.
                Assert.Contains("E:<==---==>100", Settings.Default.TrayClosingTimes.Cast<String>());

                Program.Click("tsmiEjectAll_Click");
                DateTime Later = DateTime.Now.AddMilliseconds(1500);
                ProgramHarness.WaitFor(() => DateTime.Now > Later);
                // Both trays are still open after the pause, so no countdown closed E.
                Assert.Equal("E: open HOLIDAY\nF: open\n", Program.Drives());
            }
        }
    }
}
