/*
 * Checks the drive object's status rules directly, then the poller's handling of drives that are
 * added or lose their disc. Each poller is built without the form, on a drives file of its own.
 * Pollers are disposed in finally, so their timers stop even when a wait times out.
 */
using System;
using System.IO;
using DiscEjector.Helpers;
using DiscEjector.Objects;
using Xunit;

namespace DiscEjector.Tests
{
    /// <summary>
    /// The rules that every drive's status rests on.
    /// </summary>
    public class DriveStatusTests
    {
        [Fact]
        public void An_unchanged_empty_name_keeps_the_drive_state_while_a_name_that_goes_reads_as_an_open_tray()
        {
            OpticalDrive Loaded = new OpticalDrive { DriveLetter = "E:" };
            OpticalDrive Empty = new OpticalDrive { DriveLetter = "F:" };
            Loaded.VolumeName = "HOLIDAY";
            Empty.VolumeName = null;

            // The poller sets every drive again when one label changes.
            Loaded.VolumeName = null;
            Empty.VolumeName = null;
            // A label that goes from HOLIDAY to null reads as an open tray, not as an empty drive.
            Assert.Equal("[E:] Tray Open / No Disc", Loaded.DisplayLabel);
            // Null set over null changes nothing, so F stays NoDisc.
            Assert.Equal("[F:] No Disc Loaded", Empty.DisplayLabel);
            Assert.Equal(DiscOrTrayState.NoDisc, Empty.DiscOrTrayStatus);

            Empty.SetDiscOrTrayStatus(DiscOrTrayState.TrayOpenNoDisc);
            // Once the status is set to an open tray, a repeated null label leaves it as set.
            Empty.VolumeName = null;
            Assert.Equal(DiscOrTrayState.TrayOpenNoDisc, Empty.DiscOrTrayStatus);
        }

        [Fact]
        public void A_drive_letter_added_while_polling_joins_the_drives_and_monitoring_goes_on()
        {
            using (ProgramHarness Program = new ProgramHarness("E: closed HOLIDAY\n"))
            {
                // Built without a form, the poller fills the static drive collection that the
                // harness clears on Dispose.
                OpticalDriveWMI Poller = new OpticalDriveWMI();
                try
                {
                    ProgramHarness.WaitFor(() => !Poller.Initializing);
                    File.WriteAllText(Program.DrivesFile, "E: closed HOLIDAY\nF: closed\n");
                    // A new line in the file adds F to the collection with no restart.
                    ProgramHarness.WaitFor(() => OpticalDriveCollection.ContainsDriveLetter("F:"));

                    File.WriteAllText(Program.DrivesFile, "E: closed\nF: closed\n");
                    // Polling goes on after the addition: the removal of E's label still arrives.
                    ProgramHarness.WaitFor(() => OpticalDriveCollection.GetOpticalDriveWithDriveLetter("E:").VolumeName == null);
                }
                finally
                {
                    Poller.Dispose();
                }
            }
        }

        [Fact]
        public void A_poller_started_after_another_was_disposed_reports_a_disc_taken_out()
        {
            using (ProgramHarness Program = new ProgramHarness("E: closed HOLIDAY\n"))
            {
                OpticalDriveWMI First = new OpticalDriveWMI();
                ProgramHarness.WaitFor(() => !First.Initializing);
                First.Dispose();

                // A second poller must still notice the change after the first is disposed.
                OpticalDriveWMI Second = new OpticalDriveWMI();
                Boolean bReported = false;
                Second.NoOpticalDisc += (s, e) => bReported = true;
                try
                {
                    ProgramHarness.WaitFor(() => !Second.Initializing);
                    File.WriteAllText(Program.DrivesFile, "E: closed\n");
                    ProgramHarness.WaitFor(() => bReported);
                }
                finally
                {
                    Second.Dispose();
                }
            }
        }
    }
}
