using System;
using System.ComponentModel;

namespace DiscEjector.Objects
{
    /// <summary>
    /// The OpticalDrive class contains data about Optical Drives on the Client's System.
    /// </summary>
    class OpticalDrive
    {
        /// <summary>
        /// Used in DisplayLabel while no real letter has been assigned. The setter also falls back
        /// to it on null.
        /// </summary>
        private string _DriveLetter = "N/A";
        /// <summary>
        /// A null volume name is what marks the drive as having no disc. Non-null, including empty,
        /// counts as loaded.
        /// </summary>
        private string _VolumeName = null;
        private string _DriveStatus = String.Empty;
        /// <summary>
        /// Shown until VolumeName or SetDiscOrTrayStatus sets a state-specific suffix.
        /// </summary>
        private String _AppendToDisplayLabel = "Status Undetermined";
        /// <summary>
        /// NULL means the state is not yet known. The first null VolumeName then reports NoDisc
        /// rather than an open tray.
        /// </summary>
        private DiscOrTrayState _DiscOrTrayStatus = DiscOrTrayState.NULL;

        internal OpticalDrive()
        {

        }

        #region Properties

        internal OpticalDriveAvailability Availability { get; set; }

        internal String DeviceID { get; set; }

        internal DiscOrTrayState DiscOrTrayStatus
        {
            get
            {
                return this._DiscOrTrayStatus;
            }
        }

        internal String DisplayLabel
        {
            get
            {
                // The loaded suffix starts with " - ", so it reads like "[X] Name - Disc Loaded".
                // The no-name branch relies on the suffix having no leading separator.
                if (this.VolumeName != null)
                {
                    return ("[" + this.DriveLetter + "] " + this.VolumeName + this._AppendToDisplayLabel);
                }
                else
                {
                    return ("[" + this.DriveLetter + "] " + this._AppendToDisplayLabel);
                }
            }
        }

        internal String DriveLetter
        {
            get
            {
                return this._DriveLetter;
            }
            set
            {
                this._DriveLetter = value;
                // Null is swapped for "N/A" so that DisplayLabel and the letter comparisons never
                // see a null letter.
                if (this._DriveLetter == null)
                {
                    this._DriveLetter = "N/A";
                }
            }
        }

        internal String DriveStatus
        {
            get
            {
                return this._DriveStatus;
            }
            set
            {
                // StatusChanged fires only on an actual change. Assigning the same text again,
                // including the initial empty string, raises nothing.
                Boolean ValueChanged = (this._DriveStatus != value);

                this._DriveStatus = value;

                if (ValueChanged && this.StatusChanged != null)
                {
                    this.StatusChanged(this, new System.EventArgs());
                }
            }
        }

        internal String Manufacturer { get; set; }

        internal Boolean MediaLoaded { get; set; }

        internal String MediaType { get; set; }

        internal String Name { get; set; }
        
        internal long Size { get; set; }

        internal String VolumeName
        {
            get
            {
                return this._VolumeName;
            }
            set
            {
                Boolean ValueChanged = (this._VolumeName != value);

                this._VolumeName = value;

                // NoOpticalDisc is raised only on a change.
                if (this._VolumeName == null)
                {
                    // The first null after an undetermined state yields NoDisc. A name that goes
                    // away is read as an open tray; an unchanged null leaves the state as it is.
                    if (this._DiscOrTrayStatus == DiscOrTrayState.NULL)
                    {
                        this._DiscOrTrayStatus = DiscOrTrayState.NoDisc;
                        this._AppendToDisplayLabel = "No Disc Loaded";
                    }
                    else if (ValueChanged)
                    {
                        this._DiscOrTrayStatus = DiscOrTrayState.TrayOpenNoDisc;
                        this._AppendToDisplayLabel = "Tray Open / No Disc";
                    }

                    if (ValueChanged && this.NoOpticalDisc != null)
                    {
                        this.NoOpticalDisc(this, new System.EventArgs());
                    }
                }
                else
                {
                    // Any non-null name, including an empty one, is treated as a loaded disc.
                    this._DiscOrTrayStatus = DiscOrTrayState.DiscLoaded;
                    this._AppendToDisplayLabel = " - Disc Loaded";

                    if (ValueChanged && this.OpticalDiscLoaded != null)
                    {
                        this.OpticalDiscLoaded(this, new System.EventArgs());
                    }
                }
            }
        }

        internal String VolumeSerialNumber { get; set; }

        #endregion

        /// <summary>
        /// Unlike VolumeName, this raises NoOpticalDisc even when the state is unchanged. Setting
        /// DiscLoaded or NULL here changes the state but leaves the label suffix and events
        /// untouched.
        /// </summary>
        internal void SetDiscOrTrayStatus(DiscOrTrayState sdts_Status)
        {
            this._DiscOrTrayStatus = sdts_Status;

            switch (this._DiscOrTrayStatus)
            {
                case DiscOrTrayState.TrayOpenNoDisc:
                    this._AppendToDisplayLabel = "Tray Open / No Disc";

                    if (this.NoOpticalDisc != null)
                    {
                        this.NoOpticalDisc(this, new System.EventArgs());
                    }
                    break;
                case DiscOrTrayState.NoDisc:
                    this._AppendToDisplayLabel = "No Disc Loaded";

                    if (this.NoOpticalDisc != null)
                    {
                        this.NoOpticalDisc(this, new System.EventArgs());
                    }
                    break;
            }
        }

        #region Events

        /// <summary>
        /// Occurs when the status of the optical drive has changed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [System.ComponentModel.Description("Activated whenever the status of the optical drive has changed.")]
        public event EventHandler StatusChanged;
        /// <summary>
        /// Occurs when the tray is opened or no optical disc is present in the optical drive.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [System.ComponentModel.Description("Activated when either the tray has been opened, or no optical disc is present in the drive.")]
        public event EventHandler NoOpticalDisc;
        /// <summary>
        /// Occurs when an optical disc is loaded into the optical drive.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [System.ComponentModel.Description("Activated when the user loads an optical disc.")]
        public event EventHandler OpticalDiscLoaded;

        #endregion
    }
    /// <summary>
    /// Defines the manner in which an optical disc is loaded or unloaded.
    /// </summary>
    internal enum DiscOrTrayState : int
    {
        /// <summary>
        /// Where the tray is open, but no disc is present
        /// </summary>
        TrayOpenNoDisc = 0,
        /// <summary>
        /// Where the tray is NOT open, and an optical disc is present.
        /// </summary>
        DiscLoaded = 1,
        /// <summary>
        /// Where no optical disc is loaded in the drive.
        /// </summary>
        NoDisc = 2,
        /// <summary>
        /// Where a condition has not been determined.
        /// </summary>
        NULL = 3
    }
    /// <summary>
    /// Defines the different availability states of an optical drive.
    /// </summary>
    internal enum OpticalDriveAvailability : short
    {
        /// <summary>
        /// Specifies that the optical drive is in an unknown or unavailable state.
        /// </summary>
        Unknown = 2,
        /// <summary>
        /// Specifies that the optical drive is running at full power.
        /// </summary>
        Running_FullPower = 3,
        /// <summary>
        /// Specifies that the optical drive is in a warning state.
        /// </summary>
        Warning = 4,
        /// <summary>
        /// Specifies that the optical drive is in a test state.
        /// </summary>
        InTest = 5,
        /// <summary>
        /// Not applicable to Optical Drives.
        /// </summary>
        NotApplicable = 6,
        /// <summary>
        /// The optical drive is off.
        /// </summary>
        PowerOff = 7,
        /// <summary>
        /// The optical drive is in offline state.
        /// </summary>
        OffLine = 8,
        /// <summary>
        /// Specifies that the optical drive is off duty.
        /// </summary>
        OffDuty = 9,
        /// <summary>
        /// Specifies that the optical drive is in a degraded state. The degraded state should be 
        /// used when the optical drive is functioning, but not at full capacity. 
        /// </summary>
        Degraded = 10,
        /// <summary>
        /// Specifies that the optical drive is not installed.
        /// </summary>
        NotInstalled = 11,
        /// <summary>
        /// Specifies that the optical drive indicates a device installation error.
        /// </summary>
        InstallError = 12,
        /// <summary>
        /// Specifies that the optical drive is in a power save State, but the exact nature of the 
        /// state is unknown. Enhanced power management techniques may be applied to a device, or individual disks, 
        /// that support various power states through the field Optimum Power. 
        /// </summary>
        PowerSave_Unknown = 13,
        /// <summary>
        /// Specifies that the optical drive is in a power save State and the optical drive will continue to 
        /// function in some capacity. Also, the optical drive can be returned to full power (by SWITCHING Optimum Power
        /// property to 3: Full Power, for example). For example, the value 14 could be used for disks that 
        /// can spin slower than their rated speed while still servicing I/O requests. 
        /// </summary>
        PowerSave_LowPowerMode = 14,
        /// <summary>
        /// Specifies that the optical drive is in a power save state in which the optical drive is not 
        /// functioning, but could be brought to full power 'quickly'. For example, the value 15 could be used by 
        /// disks that are not spinning, but could be spun up without user intervention. 
        /// </summary>
        PowerSave_Standby = 15,
        /// <summary>
        /// Specifies that the optical drive is in a warning state in which the optical drive is no longer 
        /// functioning, and user intervention may be necessary for the device to be 
        /// returned to OPERATIONAL status. For example, a value of 16 would be expected when the optical drive may
        /// need to be replaced. 
        /// </summary>
        PowerCycle = 16,
        /// <summary>
        /// Specifies that the optical drive is in a warning state in which the optical drive could be 
        /// made OPERATIONAL in the power save state. Enhanced power management techniques may be applied to the 
        /// optical drive. Also, the optical drive can be returned to full power (by SWITCHING Optimum Power
        /// property to 3: Full Power). For example, if an optical drive was not automatically restarted after a 
        /// power loss, resulting in a False for the OperationalStatus property, the value 17 could be used for the 
        /// optical drive when the power is restored, and Fix Power would request that power be cycled. 
        /// </summary>
        PowerSave_Warning = 17,
        /// <summary>
        /// Specifies that the optical drive is other than one of the specified listed states.
        /// </summary>
        Other = 1
    }
}
