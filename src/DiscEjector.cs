/*
 * Runs a tray-only Windows Forms app that opens and closes optical drive trays through MCI command
 * strings and animates its tray icon while a disc is loaded. An OpticalDriveWMI watcher raises
 * disc-loaded and no-disc events, and each one rebuilds the balloon text and the per-drive
 * context-menu entries. Each drive gets a TrayClosureTimer that closes an open, empty tray after a
 * delay the user sets in seconds; the delay is kept in milliseconds in two dictionaries keyed by
 * drive letter and saved to settings as "drive<==---==>milliseconds" strings. A
 * System.Timers.Timer drives the icon animation on a pool thread, so icon and menu updates are
 * marshalled back to the UI thread with Invoke.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Management;
using System.Text;
using System.Windows.Forms;
using System.Timers;
using System.Threading;
using System.Runtime.InteropServices;

using DiscEjector.Helpers;
using DiscEjector.SupplementaryForms;
using DiscEjector.Objects;
using DiscEjector.Properties;
using DiscEjector.CustomEventArguments;
using DiscEjector.CustomControls;

namespace DiscEjector
{
    public partial class DiscEjector : Form
    {
        /// <summary>
        /// Holds the rotation built up frame by frame: each tick adds 15 degrees to it, so the
        /// drawn image keeps turning rather than being rotated from zero each time.
        /// </summary>
        private Matrix _RotationMatrix = new Matrix();
        /// <summary>
        /// Animation clock; at a 56 ms interval the 15-degree steps make a full turn every 24
        /// ticks, about 1.34 seconds.
        /// </summary>
        private System.Timers.Timer _UpdateLoadedDiscIcon = new System.Timers.Timer();
        private Thread _LoadedDiscIconAnimator = null;
        /// <summary>
        /// Counts degrees turned since the matrix was last reset; reaching exactly 360 rebuilds the
        /// matrix.
        /// </summary>
        private int _RotationTracking = 0;
        /// <summary>
        /// Frame size and rotation centre both come from the first icon loaded, so every generated
        /// frame has the size of that icon.
        /// </summary>
        private int _IconWidth = 0;
        private int _IconHeight = 0;
        /// <summary>
        /// True only while the pointer is over the Exit item; cmsMain_Closed reads it to skip
        /// saving settings and restarting tray timers.
        /// </summary>
        private bool _FormClosing = false;
        /// <summary>
        /// Stays null until the constructor creates it; the animation draws the loading overlay
        /// while it is null or still initializing.
        /// </summary>
        private OpticalDriveWMI _OpticalDriveStatus = null;
        /// <summary>
        /// Keyed by drive letter with any backslash removed, for example "E:"; lookups by
        /// OpticalDrive.DriveLetter find a timer only when that letter has the same form.
        /// </summary>
        private Dictionary<String, TrayClosureTimer> _CloseTrayTimers = new Dictionary<String, TrayClosureTimer>();
        /// <summary>
        /// Closure delays in milliseconds, keyed like _CloseTrayTimers; the menu shows them in
        /// seconds, so a stored 5000 appears as 5.
        /// </summary>
        private Dictionary<String, Decimal> _TrayClosureIntervals = new Dictionary<String, Decimal>();


        public DiscEjector()
        {
            InitializeComponent();

            // The icon is set first because its size becomes the frame size for every animated
            // icon that follows.
            this.ntfyDiscEjector.Icon = Properties.Resources.OpticalDriveEmpty;

            this._IconHeight = this.ntfyDiscEjector.Icon.Height;
            this._IconWidth = this.ntfyDiscEjector.Icon.Width;

            this.ntfyDiscEjector.Text = "Disc Ejector - Initializing, Please Wait...";

            // A missing collection is created and saved, so the loop below can enumerate it
            // without a null check.
            if (Settings.Default.TrayClosingTimes == null)
            {
                Settings.Default.TrayClosingTimes = new StringCollection();
                Settings.Default.Save();
            }
            // Each entry splits on the marker into drive and delay, for example "E:<==---==>5000"
            // gives key "E:" and 5000 ms. A repeated drive makes Add throw, and an entry with no
            // delay part makes the [1] index throw.
            foreach (String sTime in Settings.Default.TrayClosingTimes)
            {
                String[] sSplitDriveInterval = sTime.Split(new String[] { "<==---==>" }, StringSplitOptions.RemoveEmptyEntries);
                this._TrayClosureIntervals.Add(sSplitDriveInterval[0], Convert.ToDecimal(sSplitDriveInterval[1]));
            }

            // The item's text doubles as the toggle state that tsmiNotificationActions_Click
            // compares, so the text must match the saved setting from the start.
            if (Settings.Default.SuppressNotifications)
            {
                this.tsmiNotificationActions.Text = "Display Notifications";
                this.tsmiNotificationActions.Image = Properties.Resources.SuppressNotifications;
            }
            else
            {
                this.tsmiNotificationActions.Text = "Suppress Notifications";
                this.tsmiNotificationActions.Image = Properties.Resources.DisplayNotifications;
            }

            // The timer starts before the WMI watcher exists, so the first frames take the null
            // branch in SetLoadedDiscIcon and show the loading overlay.
            this._UpdateLoadedDiscIcon.Elapsed += UpdateLoadedDiscIcon_Elapsed;
            this._UpdateLoadedDiscIcon.Interval = 56;
            this._UpdateLoadedDiscIcon.Start();

            this._OpticalDriveStatus = new OpticalDriveWMI();
            this._OpticalDriveStatus.OpticalDiscLoaded += OpticalDriveStatus_OpticalDiscLoaded;
            this._OpticalDriveStatus.NoOpticalDisc += OpticalDriveStatus_OpticalDiscEjected;

            // The Start with Windows check mark reflects only whether the shortcut file exists in
            // the user's Startup folder.
            this.tsmiStartWithWindows.Checked = File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\Disc Ejector.lnk");
        }

        /// <summary>
        /// Draws one animation frame. A spinning loaded-drive image is drawn while any disc is
        /// loaded. The empty drive with a spinning loading overlay is drawn while drive detection
        /// is pending. Otherwise the animation stops and the static empty icon is shown.
        /// </summary>
        private void SetLoadedDiscIcon()
        {
            // Elapsed fires on a thread-pool thread, so the call is re-run on the UI thread
            // through Invoke before any icon is touched.
            if (this.InvokeRequired && !this.IsDisposed)
            {
                SetLoadedDiscIndicatorCallback d = new SetLoadedDiscIndicatorCallback(SetLoadedDiscIcon);
                this.Invoke(d, new object[] { });
            }
            else if (this._UpdateLoadedDiscIcon.Enabled)
            {
                // Any exception while building a frame is swallowed, so that tick simply shows no
                // new frame.
                try
                {
                    Bitmap TargetIcon = new Bitmap(this._IconWidth, this._IconHeight);
                    Graphics TargetGraphics = Graphics.FromImage(TargetIcon);
                    TargetGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    TargetGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                    // A loaded disc wins over the loading state only after the watcher has
                    // finished initializing.
                    if (this._OpticalDriveStatus != null && !this._OpticalDriveStatus.Initializing && OpticalDriveCollection.AnyDiscsLoaded())
                    {
                        // RotateAt adds to the existing matrix, so each frame turns 15 degrees
                        // beyond the previous one; for a 16×16 icon the centre is (8, 8), and odd
                        // sizes round down through integer division.
                        this._RotationMatrix.RotateAt(15f, new PointF(this._IconWidth / 2, this._IconHeight / 2));
                        TargetGraphics.Transform = this._RotationMatrix;
                        using (Bitmap LoadedDrive = Resources.OpticalDriveLoaded.ToBitmap())
                        {
                            TargetGraphics.DrawImage(LoadedDrive, 0, 0);
                        }
                    }
                    else if (this._OpticalDriveStatus == null || this._OpticalDriveStatus.Initializing)
                    {
                        // The empty drive is drawn before the rotation is set, so only the overlay
                        // drawn after it spins and the drive image stays upright.
                        using (Bitmap EmptyDrive = Resources.OpticalDriveEmpty.ToBitmap())
                        {
                            TargetGraphics.DrawImage(EmptyDrive, 0, 0);
                        }
                        this._RotationMatrix.RotateAt(15f, new PointF(this._IconWidth / 2, this._IconHeight / 2));
                        TargetGraphics.Transform = this._RotationMatrix;
                        using (Bitmap LoadingOverlay = Resources.DiscEjectorLoading.ToBitmap())
                        {
                            TargetGraphics.DrawImage(LoadingOverlay, 0, 0);
                        }
                        this._RotationTracking -= 30;
                    }
                    else
                    {
                        // Stopping here ends the animation once the watcher is ready and no disc
                        // is loaded; CheckOpticalDiscLoaded restarts it when a disc appears.
                        this._UpdateLoadedDiscIcon.Stop();
                        this.ntfyDiscEjector.Icon = Resources.OpticalDriveEmpty;
                    }

                    // GetHicon creates an unmanaged icon handle that Icon.FromHandle does not own,
                    // so DestroyIcon below releases it explicitly.
                    IntPtr TargetIconHandle = TargetIcon.GetHicon();
                    Icon TargetIconAsIcon = Icon.FromHandle(TargetIconHandle);

                    // Once the branch above has stopped the animation and shown the empty icon, the
                    // blank frame is not shown over it.
                    if (this._UpdateLoadedDiscIcon.Enabled)
                    {
                        this.ntfyDiscEjector.Icon = TargetIconAsIcon;
                    }

                    DestroyIcon(TargetIconAsIcon.Handle);

                    // Normal frames advance the counter 15 degrees, so 24 frames reach 360; the
                    // matrix is then replaced with a new identity matrix and rotation starts again
                    // from zero.
                    this._RotationTracking += 15;
                    if (this._RotationTracking == 360)
                    {
                        this._RotationTracking = 0;
                        this._RotationMatrix.Dispose();
                        this._RotationMatrix = new Matrix();
                    }

                    TargetGraphics.Dispose();
                    TargetIcon.Dispose();
                }
                catch { }
            }
        }

        /// <summary>
        /// Adds a drive's menu entry, or for an existing drive only refreshes its text. A new entry
        /// also creates the drive's TrayClosureTimer, so it must be called with idcm_NewEntry true
        /// once per drive; a second new entry for the same drive makes the dictionary Add throw.
        /// </summary>
        private void InsertDrivesOnContextMenu(String idcm_Drive, String idcm_DeviceID, String idcm_DisplayText, Boolean idcm_NewEntry)
        {
            if (this.cmsMain.InvokeRequired)
            {
                SetOpticalDriveOnContextMenu d = new SetOpticalDriveOnContextMenu(InsertDrivesOnContextMenu);
                this.Invoke(d, new object[] { idcm_Drive, idcm_DeviceID, idcm_DisplayText, idcm_NewEntry });
            }
            else
            {
                if (idcm_NewEntry)
                {
                    ToolStripMenuItem tempDrive = new ToolStripMenuItem();
                    // The name strips ':' and '\', so "E:\" gives "tsmiEOpticalDrive";
                    // UpdateDisplayInformation and the update branch below look the item up by
                    // this same name.
                    tempDrive.Name = "tsmi" + idcm_Drive.Replace(":", "").Replace("\\", "") + "OpticalDrive";
                    tempDrive.Image = Resources.OpticalDriveLoaded.ToBitmap();
                    tempDrive.Text = idcm_DisplayText;
                    tempDrive.Tag = idcm_DeviceID;
                    tempDrive.Click += tsmiDrive_Click;

                    NumericSelection tempNumericSelection = new NumericSelection();
                    tempNumericSelection.Text = "Tray Close Timer (sec.)";
                    tempNumericSelection.ShowToolTip = true;
                    tempNumericSelection.ToolTipText = "Press the 'Enter' key to apply.";
                    tempNumericSelection.ToolTipDuration = 3500;
                    tempNumericSelection.ToolTipBackColor = tempDrive.BackColor;
                    // The limit is in seconds, so the longest delay is 3600 seconds, stored as
                    // 3,600,000 ms.
                    tempNumericSelection.Maximum = 3600;
                    // The tag is the dictionary key form ("E:"), which the edit handlers use to
                    // find the interval and timer.
                    tempNumericSelection.Tag = idcm_Drive.Replace("\\", "");
                    tempNumericSelection.BeginEditValue += tempNumericSelection_BeginEditValue;
                    tempNumericSelection.EndEditValue += tempNumericSelection_EndEditValue;
                    // A saved delay is shown in seconds, for example 30000 ms shows 30. A drive
                    // with no saved delay gets 0, which is also recorded so the timer below can be
                    // built from the dictionary.
                    if (this._TrayClosureIntervals.ContainsKey(idcm_Drive.Replace("\\", "")))
                    {
                        tempNumericSelection.Value = this._TrayClosureIntervals[idcm_Drive.Replace("\\", "")] / 1000;
                    }
                    else
                    {
                        tempNumericSelection.Value = 0;
                        this._TrayClosureIntervals.Add(idcm_Drive.Replace("\\", ""), 0);
                    }

                    // The timer receives its delay in milliseconds from the dictionary, so it
                    // matches the saved value exactly.
                    this._CloseTrayTimers.Add(idcm_Drive.Replace("\\", ""), new TrayClosureTimer(idcm_Drive.Replace("\\", ""), (double)this._TrayClosureIntervals[idcm_Drive.Replace("\\", "")]));
                    this._CloseTrayTimers[idcm_Drive.Replace("\\", "")].TimerElapsed += DiscEjector_TimerElapsed;

                    tempDrive.DropDownItems.Add(tempNumericSelection);

                    // Inserting at the index of tsmiSystemOptions places drive entries between the
                    // two separators, after Eject All and Load All.
                    this.cmsMain.Items.Insert(this.cmsMain.Items.IndexOfKey("tsmiSystemOptions"), tempDrive);
                }
                else
                {
                    // The item must already exist under the derived name; a missing item makes the
                    // indexer return null and the Text assignment throw.
                    this.cmsMain.Items["tsmi" + idcm_Drive.Replace(":", "").Replace("\\", "") + "OpticalDrive"].Text = idcm_DisplayText;
                }
            }
        }

        /// <summary>
        /// Releases the WMI watcher, the animation timer and each tray timer when the app closes.
        /// </summary>
        private void DiscEjector_FormClosing(object sender, FormClosingEventArgs e)
        {
            this._OpticalDriveStatus.Dispose();

            this._UpdateLoadedDiscIcon.Stop();

            // Each tray timer is stopped before Close so it does not fire during shutdown.
            foreach (TrayClosureTimer tempTrayTimerInstance in this._CloseTrayTimers.Values)
            {
                tempTrayTimerInstance.Stop();
                tempTrayTimerInstance.Close();
            }

            // The tray icon is released here, since Mono's container does not hold it and its
            // finalizer would otherwise run while the X connection is being torn down.
            this.ntfyDiscEjector.Dispose();

            if (this._LoadedDiscIconAnimator != null)
            {
                this._LoadedDiscIconAnimator.Abort();
            }

            this._UpdateLoadedDiscIcon.Dispose();
        }

        /// <summary>
        /// Showing the form hides it again at once, leaving the tray icon and its menu as the only
        /// visible UI.
        /// </summary>
        private void DiscEjector_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible == true)
            {
                this.Visible = false;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread; SetLoadedDiscIcon handles the marshalling.
        /// </summary>
        private void UpdateLoadedDiscIcon_Elapsed(Object sender, ElapsedEventArgs e)
        {
            this.SetLoadedDiscIcon();
        }

        /// <summary>
        /// Raised by a drive's TrayClosureTimer. The tray is closed only if it is still open and
        /// empty; after closing, the label is refreshed, the status is set to NoDisc and the timer
        /// is stopped, so it fires at most once per opening.
        /// </summary>
        private void DiscEjector_TimerElapsed(Object sender, ElapsedEventArgs te_ElapsedEvent, CloseTrayArgs te_CloseTray)
        {
            String sTempDriveLetter = te_CloseTray.DriveLetter;
            String sTempDeviceID = OpticalDriveCollection.GetOpticalDriveWithDriveLetter(sTempDriveLetter).DeviceID;

            if (OpticalDriveCollection.GetOpticalDriveWithDriveLetter(sTempDriveLetter).DiscOrTrayStatus == DiscOrTrayState.TrayOpenNoDisc)
            {
                // The MCI sequence opens the drive as a CD audio device under an alias such as
                // "DriveE", sets its door with "wait" so the call blocks until the tray has moved,
                // then closes the alias. The same three commands appear wherever a tray is opened
                // or closed.
                mciSendString("open " + sTempDriveLetter + " type CDAudio alias Drive" + sTempDriveLetter.Replace(":", ""), null, 0, new IntPtr(0));
                mciSendString("set Drive" + sTempDriveLetter.Replace(":", "") + " door closed wait", null, 0, new IntPtr(0));
                mciSendString("close Drive" + sTempDriveLetter.Replace(":", "") + " wait", null, 0, new IntPtr(0));

                this.InsertDrivesOnContextMenu(
                        sTempDriveLetter,
                        sTempDeviceID,
                        OpticalDriveCollection.Drives[sTempDeviceID].DisplayLabel,
                        false
                    );
                // The status is set directly instead of waiting for WMI, so later checks see the
                // tray as closed at once.
                OpticalDriveCollection.Drives[sTempDeviceID].SetDiscOrTrayStatus(DiscOrTrayState.NoDisc);

                this._CloseTrayTimers[sTempDriveLetter].Stop();
            }
        }

        #region ntfyDiscEjector command and control events.
        /// <summary>
        /// Double-click is a toggle across all drives: if any tray is open, every tray is closed;
        /// otherwise every tray is opened. This path only sets each drive's status and leaves the
        /// closure timers as they are.
        /// </summary>
        private void ntfyDiscEjector_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // One open tray is enough to choose the close-all branch, so with one tray open and
            // one closed a double-click closes both.
            Boolean bTrayOpen = false;
            foreach (OpticalDrive TempDrive in OpticalDriveCollection.Drives.Values)
            {
                if (TempDrive.DiscOrTrayStatus == DiscOrTrayState.TrayOpenNoDisc)
                {
                    bTrayOpen = true;
                    break;
                }
            }

            if (bTrayOpen)
            {
                foreach (OpticalDrive TempDrive in OpticalDriveCollection.Drives.Values)
                {
                    mciSendString("open " + TempDrive.DriveLetter + " type CDAudio alias Drive" + TempDrive.DriveLetter.Replace(":", ""), null, 0, new IntPtr(0));
                    mciSendString("set Drive" + TempDrive.DriveLetter.Replace(":", "") + " door closed wait", null, 0, new IntPtr(0));
                    mciSendString("close Drive" + TempDrive.DriveLetter.Replace(":", "") + " wait", null, 0, new IntPtr(0));
                    OpticalDriveCollection.Drives[TempDrive.DeviceID].SetDiscOrTrayStatus(DiscOrTrayState.NoDisc);
                }
            }
            else
            {
                foreach (OpticalDrive TempDrive in OpticalDriveCollection.Drives.Values)
                {
                    mciSendString("open " + TempDrive.DriveLetter + " type CDAudio alias Drive" + TempDrive.DriveLetter.Replace(":", ""), null, 0, new IntPtr(0));
                    mciSendString("set Drive" + TempDrive.DriveLetter.Replace(":", "") + " door open wait", null, 0, new IntPtr(0));
                    mciSendString("close Drive" + TempDrive.DriveLetter.Replace(":", "") + " wait", null, 0, new IntPtr(0));
                    OpticalDriveCollection.Drives[TempDrive.DeviceID].SetDiscOrTrayStatus(DiscOrTrayState.TrayOpenNoDisc);
                }
            }
        }

        /// <summary>
        /// Both WMI events end up in UpdateDisplayInformation, which rebuilds the balloon, the menu
        /// entries and the animation state from OpticalDriveCollection.
        /// </summary>
        private void OpticalDriveStatus_OpticalDiscEjected(Object sender, EventArgs e)
        {
            this.UpdateDisplayInformation();
        }

        private void OpticalDriveStatus_OpticalDiscLoaded(Object sender, EventArgs e)
        {
            this.UpdateDisplayInformation();
        }

        /// <summary>
        /// Opens every tray and starts each drive's closure timer, so any drive with a delay set
        /// closes again by itself.
        /// </summary>
        private void tsmiEjectAll_Click(Object sender, EventArgs e)
        {
            foreach (OpticalDrive TempDrive in OpticalDriveCollection.Drives.Values)
            {
                mciSendString("open " + TempDrive.DriveLetter + " type CDAudio alias Drive" + TempDrive.DriveLetter.Replace(":", ""), null, 0, new IntPtr(0));
                mciSendString("set Drive" + TempDrive.DriveLetter.Replace(":", "") + " door open wait", null, 0, new IntPtr(0));
                mciSendString("close Drive" + TempDrive.DriveLetter.Replace(":", "") + " wait", null, 0, new IntPtr(0));
                OpticalDriveCollection.Drives[TempDrive.DeviceID].SetDiscOrTrayStatus(DiscOrTrayState.TrayOpenNoDisc);
                // The timer is looked up by DriveLetter, which must equal the key form used when
                // the timer was created.
                this._CloseTrayTimers[TempDrive.DriveLetter].Start();
            }
        }

        /// <summary>
        /// Closes every tray and stops every closure timer, so no pending timer fires on an already
        /// closed tray.
        /// </summary>
        private void tsmiLoadAll_Click(Object sender, EventArgs e)
        {
            foreach (OpticalDrive TempDrive in OpticalDriveCollection.Drives.Values)
            {
                mciSendString("open " + TempDrive.DriveLetter + " type CDAudio alias Drive" + TempDrive.DriveLetter.Replace(":", ""), null, 0, new IntPtr(0));
                mciSendString("set Drive" + TempDrive.DriveLetter.Replace(":", "") + " door closed wait", null, 0, new IntPtr(0));
                mciSendString("close Drive" + TempDrive.DriveLetter.Replace(":", "") + " wait", null, 0, new IntPtr(0));
                OpticalDriveCollection.Drives[TempDrive.DeviceID].SetDiscOrTrayStatus(DiscOrTrayState.NoDisc);
                this._CloseTrayTimers[TempDrive.DriveLetter].Stop();
            }
        }

        private void tsmiDrive_Click(Object sender, EventArgs e)
        {
            String sTempTextValue = ((ToolStripMenuItem)sender).Text;
            String sTempDeviceID = ((ToolStripMenuItem)sender).Tag.ToString();
            // The drive letter is taken from the menu text up to the first ']', so "[E:] Some
            // Label" gives "E:"; text with no ']' makes Remove throw.
            sTempTextValue = sTempTextValue.Remove(sTempTextValue.IndexOf("]")).Replace("[", "");

            // An open, empty tray is closed and its timer stopped; every other state, including
            // DiscLoaded and NULL, opens the tray and starts the timer.
            switch (OpticalDriveCollection.Drives[sTempDeviceID].DiscOrTrayStatus)
            {
                case DiscOrTrayState.TrayOpenNoDisc:
                    mciSendString("open " + sTempTextValue + " type CDAudio alias Drive" + sTempTextValue.Replace(":", ""), null, 0, new IntPtr(0));
                    mciSendString("set Drive" + sTempTextValue.Replace(":", "") + " door closed wait", null, 0, new IntPtr(0));
                    mciSendString("close Drive" + sTempTextValue.Replace(":", "") + " wait", null, 0, new IntPtr(0));

                    this.InsertDrivesOnContextMenu(sTempTextValue, sTempDeviceID, OpticalDriveCollection.Drives[sTempDeviceID].DisplayLabel, false);

                    OpticalDriveCollection.Drives[sTempDeviceID].SetDiscOrTrayStatus(DiscOrTrayState.NoDisc);
                    this._CloseTrayTimers[sTempTextValue].Stop();
                    break;

                case DiscOrTrayState.DiscLoaded:
                case DiscOrTrayState.NULL:
                default:
                    mciSendString("open " + sTempTextValue + " type CDAudio alias Drive" + sTempTextValue.Replace(":", ""), null, 0, new IntPtr(0));
                    mciSendString("set Drive" + sTempTextValue.Replace(":", "") + " door open wait", null, 0, new IntPtr(0));
                    mciSendString("close Drive" + sTempTextValue.Replace(":", "") + " wait", null, 0, new IntPtr(0));

                    this.InsertDrivesOnContextMenu(sTempTextValue, sTempDeviceID, OpticalDriveCollection.Drives[sTempDeviceID].DisplayLabel, false);

                    OpticalDriveCollection.Drives[sTempDeviceID].SetDiscOrTrayStatus(DiscOrTrayState.TrayOpenNoDisc);
                    this._CloseTrayTimers[sTempTextValue].Start();
                    break;
            }
        }

        /// <summary>
        /// Keeps the Startup-folder shortcut and the check mark in step. The first two cases create
        /// or delete the shortcut; the last two only correct the check mark to match the file.
        /// </summary>
        private void tsmiStartWithWindows_Click(Object sender, EventArgs e)
        {
            IWshRuntimeLibrary.WshShell oWSShellObject = new IWshRuntimeLibrary.WshShell();

            // The shortcut points at the running executable and takes its icon from an .ico file
            // expected next to it.
            if (!File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\Disc Ejector.lnk") && !this.tsmiStartWithWindows.Checked)
            {
                IWshRuntimeLibrary.IWshShortcut DiscEjectorShortcut = (IWshRuntimeLibrary.IWshShortcut)oWSShellObject.CreateShortcut(Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\Disc Ejector.lnk");
                DiscEjectorShortcut.TargetPath = Application.ExecutablePath;
                DiscEjectorShortcut.IconLocation = Application.StartupPath + "\\DiscEjectorIconAllSizes.ico";
                DiscEjectorShortcut.Description = "Disc Ejector - Eject and load discs from your taskbar.";
                DiscEjectorShortcut.Save();

                this.tsmiStartWithWindows.Checked = true;
            }
            else if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\Disc Ejector.lnk") && this.tsmiStartWithWindows.Checked)
            {
                File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\Disc Ejector.lnk");

                this.tsmiStartWithWindows.Checked = false;
            }
            else if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\Disc Ejector.lnk") && !this.tsmiStartWithWindows.Checked)
            {
                // The file exists but the item was unchecked, so the mark is set to agree with the
                // file and nothing is created or deleted.
                this.tsmiStartWithWindows.Checked = true;
            }
            else if (!File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\Disc Ejector.lnk") && this.tsmiStartWithWindows.Checked)
            {
                this.tsmiStartWithWindows.Checked = false;
            }
        }

        /// <summary>
        /// Process.Start is given a document path, so the system's handler for .pdf files opens it.
        /// </summary>
        private void tsmiHelp_Click(Object sender, EventArgs e)
        {
            Process.Start(Application.StartupPath + "\\Documentation\\Disc Ejector Instruction Manual.pdf");
        }

        /// <summary>
        /// The About window is shown modeless, so the tray menu stays usable while it is open.
        /// </summary>
        private void tsmiAbout_Click(Object sender, EventArgs e)
        {
            AboutDiscEjector oAboutDiscEjector = new AboutDiscEjector();
            oAboutDiscEjector.Show();
        }

        private void tsmiExit_Click(Object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The menu text acts as the state: "Suppress Notifications" means notifications are
        /// showing now. Text matching neither string changes nothing except saving settings again.
        /// </summary>
        private void tsmiNotificationActions_Click(Object sender, EventArgs e)
        {
            if (this.tsmiNotificationActions.Text == "Suppress Notifications")
            {
                this.tsmiNotificationActions.Text = "Display Notifications";
                this.tsmiNotificationActions.Image = Properties.Resources.SuppressNotifications;
                Settings.Default.SuppressNotifications = true;
            }
            else if (this.tsmiNotificationActions.Text == "Display Notifications")
            {
                this.tsmiNotificationActions.Text = "Suppress Notifications";
                this.tsmiNotificationActions.Image = Properties.Resources.DisplayNotifications;
                Settings.Default.SuppressNotifications = false;
            }
            Settings.Default.Save();
        }

        /// <summary>
        /// The flag tracks hover rather than the click, so the menu closing while the pointer is on
        /// Exit counts as exiting.
        /// </summary>
        private void tsmiExit_MouseEnter(Object sender, EventArgs e)
        {
            this._FormClosing = true;
        }

        private void tsmiExit_MouseLeave(Object sender, EventArgs e)
        {
            this._FormClosing = false;
        }

        /// <summary>
        /// On every menu close except one caused by Exit, the delays are written back to settings
        /// and timers are restarted for open trays, since BeginEditValue stops a drive's timer
        /// while its delay is being edited.
        /// </summary>
        private void cmsMain_Closed(Object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (!this._FormClosing)
            {
                // The list is rebuilt from scratch so each drive appears once with its current
                // delay.
                Settings.Default.TrayClosingTimes.Clear();
                foreach (String sOpticalDriveLetter in this._CloseTrayTimers.Keys)
                {
                    // The stored value is the timer's interval in milliseconds, for example
                    // "E:<==---==>30000" for a 30-second delay, which the constructor parses back.
                    Settings.Default.TrayClosingTimes.Add(sOpticalDriveLetter + "<==---==>" + this._CloseTrayTimers[sOpticalDriveLetter].Interval.ToString());

                    if(OpticalDriveCollection.GetOpticalDriveWithDriveLetter(sOpticalDriveLetter).DiscOrTrayStatus == DiscOrTrayState.TrayOpenNoDisc)
                    {
                        this._CloseTrayTimers[sOpticalDriveLetter].Start();
                    }
                }

                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Applies an edited delay: the shown seconds are multiplied by 1000, so 30 becomes 30000
        /// ms in both the dictionary and the timer.
        /// </summary>
        private void tempNumericSelection_EndEditValue(Object sender, EventArgs e)
        {
            this._TrayClosureIntervals[((NumericSelection)sender).Tag.ToString()] = ((NumericSelection)sender).Value * 1000;
            this._CloseTrayTimers[((NumericSelection)sender).Tag.ToString()].Interval = (double)this._TrayClosureIntervals[((NumericSelection)sender).Tag.ToString()];
        }

        /// <summary>
        /// The timer is paused during editing so it cannot close the tray mid-edit; cmsMain_Closed
        /// restarts it if the tray is still open.
        /// </summary>
        private void tempNumericSelection_BeginEditValue(Object sender, EventArgs e)
        {
            this._CloseTrayTimers[((NumericSelection)sender).Tag.ToString()].Stop();
        }
        #endregion

        #region Private procedures.
        /// <summary>
        /// Starts the icon animation while at least one disc is loaded; otherwise stops it and
        /// shows the static empty-drive icon.
        /// </summary>
        private void CheckOpticalDiscLoaded()
        {
            if (!OpticalDriveCollection.AnyDiscsLoaded())
            {
                this._UpdateLoadedDiscIcon.Stop();
                this.ntfyDiscEjector.Icon = Properties.Resources.OpticalDriveEmpty;
            }
            else
            {
                this._UpdateLoadedDiscIcon.Start();
            }
        }

        /// <summary>
        /// Called for each WMI disc event. It lists every drive on its own balloon line, adds
        /// missing drives to the menu or refreshes existing ones, restarts the closure timer for
        /// any open tray, updates the animation, then shows the balloon unless notifications are
        /// suppressed.
        /// </summary>
        private void UpdateDisplayInformation()
        {
            int iDriveCount = 0;

            // Replaces the initializing tooltip set in the constructor once the first drive event
            // arrives.
            this.ntfyDiscEjector.Text = "Disc Ejector - Double-click to eject or load all optical media.";
            this.ntfyDiscEjector.BalloonTipText = String.Empty;

            // Each drive adds one second to how long the pop-up shows.
            foreach (OpticalDrive TempOpticalDrive in OpticalDriveCollection.Drives.Values)
            {
                iDriveCount++;
                this.ntfyDiscEjector.BalloonTipText = this.ntfyDiscEjector.BalloonTipText + TempOpticalDrive.DisplayLabel + Environment.NewLine;
                // The menu name is derived exactly as in InsertDrivesOnContextMenu, so a drive is
                // created once and only updated afterwards.
                if (!this.cmsMain.Items.ContainsKey("tsmi" + TempOpticalDrive.DriveLetter.Replace(":", "").Replace("\\", "") + "OpticalDrive"))
                {
                    this.InsertDrivesOnContextMenu(
                        TempOpticalDrive.DriveLetter,
                        TempOpticalDrive.DeviceID,
                        TempOpticalDrive.DisplayLabel,
                        true
                    );
                }
                else
                {
                    this.InsertDrivesOnContextMenu(
                        TempOpticalDrive.DriveLetter,
                        TempOpticalDrive.DeviceID,
                        TempOpticalDrive.DisplayLabel,
                        false
                    );
                    // Only drives already in the menu reach this check, because a new entry's
                    // timer is created in the call above.
                    if (TempOpticalDrive.DiscOrTrayStatus == DiscOrTrayState.TrayOpenNoDisc)
                    {
                        this._CloseTrayTimers[TempOpticalDrive.DriveLetter].Start();
                    }
                }
            }

            this.CheckOpticalDiscLoaded();

            // Empty text means no drives were found, so nothing is shown.
            if (this.ntfyDiscEjector.BalloonTipText != String.Empty && Settings.Default.SuppressNotifications == false)
            {
                // Drops the trailing newline added after the last drive's line.
                this.ntfyDiscEjector.BalloonTipText = this.ntfyDiscEjector.BalloonTipText.Remove(this.ntfyDiscEjector.BalloonTipText.LastIndexOf(Environment.NewLine));
                // With two drives the balloon is asked to show for 2 × 1000 + 500 = 2500 ms.
                this.ntfyDiscEjector.ShowBalloonTip((iDriveCount * 1000) + 500);
            }
        }

        /// <summary>
        /// Signature used to re-invoke SetLoadedDiscIcon on the UI thread.
        /// </summary>
        private delegate void SetLoadedDiscIndicatorCallback();

        /// <summary>
        /// Matches InsertDrivesOnContextMenu so it can be re-invoked on the UI thread with the same
        /// four arguments.
        /// </summary>
        private delegate void SetOpticalDriveOnContextMenu(String sodcm_Drive, String sodcm_DeviceID, String sodcm_DisplayText, Boolean sodcm_NewEntry);
        #endregion

        #region SendMCIString for Eject
        /// <summary>
        /// Sends an MCI command string; every call here passes a null buffer and zero size because
        /// no reply text is read.
        /// </summary>
        [DllImport("winmm.dll")]
        protected static extern int mciSendString(String mss_Command, StringBuilder mss_Buffer, int mss_BufferSize, IntPtr mss_HwndCallback);
        #endregion

        /// <summary>
        /// Frees the icon handle created by Bitmap.GetHicon in SetLoadedDiscIcon.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool DestroyIcon(IntPtr handle);
    }
}
