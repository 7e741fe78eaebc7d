/*
 * Keeps the shared static OpticalDriveCollection in step with the machine's optical drives by
 * polling WMI on a System.Timers.Timer, and re-raises each drive's StatusChanged, NoOpticalDisc
 * and OpticalDiscLoaded events as its own. On each tick, an empty collection is filled from
 * CIM_CDROMDrive. Otherwise Win32_LogicalDisk is queried, and the whole collection is refreshed
 * when a drive letter is unknown or its volume name has changed. The first pass that finishes
 * raises OpticalDiscLoaded once and clears Initializing. With no SynchronizingObject set, ticks
 * and the events raised from them run on thread-pool threads, so handlers that touch forms must
 * marshal to the UI thread.
 */
using System;
using System.Management;
using System.Windows.Forms;
using DiscEjector.Objects;

namespace DiscEjector.Helpers
{
    /// <summary>
    /// WMI utility class to retrieve information on drives accepting CDs, DVDs, Blu-rays, etc as well as properties of devices and media within those drives that accept these media types.
    /// </summary>
    public class OpticalDriveWMI
    {
        #region Internal Variables
        /// <summary>
        /// True until the first timer pass completes without throwing; read through Initializing
        /// and used to raise OpticalDiscLoaded exactly once.
        /// </summary>
        bool _Initializing = true;

        /// <summary>
        /// Set while a pass is running, so a tick that fires during a slow WMI query returns at
        /// once instead of starting a second pass over the same collection.
        /// </summary>
        bool _InTimerElapsed = false;
        System.Timers.Timer _DriveInfoRequest = new System.Timers.Timer();
        #endregion Internal Variables

        #region Delegates
        /// <summary>
        /// Activated whenever the status of the optical drive has changed.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Description("Activated whenever the status of the optical drive has changed.")]
        public event EventHandler StatusChanged;

        /// <summary>
        /// Activated when either the tray has been opened, or no optical disc is present in the drive.  Can also be raised when the status of the disc has changed.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Description("Activated when either the tray has been opened, or no optical disc is present in the drive.")]
        public event EventHandler NoOpticalDisc;

        /// <summary>
        /// Activated when the system loads an optical disc into the optical disc drive.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Description("Activated when the user loads an optical disc.")]
        public event EventHandler OpticalDiscLoaded;
        #endregion Delegates

        #region Constructor
        /// <summary>
        /// Optical Disc Drive WMI constructor.
        /// </summary>
        public OpticalDriveWMI()
        {            
            // A failure here shows a message box instead of throwing, so the object is still
            // created but never polls.
            try
            {
                // set up the drive information timer
                _DriveInfoRequest.Interval = 1000;
                _DriveInfoRequest.Elapsed += new System.Timers.ElapsedEventHandler(_DriveInfoRequest_Elapsed);
                _DriveInfoRequest.Start();
            }
            catch (Exception ex)
            {
                // The inner message is appended straight after the outer one with no separator; it
                // stays empty when there is no inner exception.
                string error_msg = string.Empty;
                if(ex.InnerException != null)
                    error_msg = ex.InnerException.Message;

                MessageBox.Show("The timer used to poll the optical drive did not initialize:" + Environment.NewLine + Environment.NewLine +
                                ex.Message + error_msg);
            }
        }

        /// <summary>
        /// Optical Disc Drive WMI constructor.
        /// </summary>
        public OpticalDriveWMI(int odw_TimerInterval)
        {            
            // The interval is in milliseconds. A value of 0 or less makes the Interval setter
            // throw, which lands in the catch below, so no polling happens.
            try
            {
                // set up the drive information timer
                _DriveInfoRequest.Interval = odw_TimerInterval;
                _DriveInfoRequest.Elapsed += new System.Timers.ElapsedEventHandler(_DriveInfoRequest_Elapsed);
                _DriveInfoRequest.Start();
            }
            catch (Exception ex)
            {
                string error_msg = string.Empty;
                if (ex.InnerException != null)
                    error_msg = ex.InnerException.Message;

                MessageBox.Show("The timer used to poll the optical drive did not initialize:" + Environment.NewLine + Environment.NewLine +
                                ex.Message + error_msg);
            }
        }
        #endregion Constructor

        #region Referenced Variables
        /// <summary>
        /// Gets a value indicating whether this <see cref="OpticalDriveWMI"/> is initializing.
        /// </summary>
        public bool Initializing
        {
            get { return _Initializing; }
        }
        #endregion Referenced Variables

        #region Events
        /// <summary>
        /// Runs one polling pass. Because the collection is static and shared, every instance's
        /// timer reads and refreshes the same drives.
        /// </summary>
        private void _DriveInfoRequest_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if(!_InTimerElapsed)
            {
                _InTimerElapsed = true;
                try
                {
                    if (OpticalDriveCollection.Drives.Count > 0)
                    {
                        // DriveType 5 limits the query to logical disks that Windows reports as
                        // compact-disc drives; their DeviceID is a drive letter such as "D:".
                        WqlObjectQuery query = new WqlObjectQuery("SELECT * FROM Win32_LogicalDisk WHERE DriveType = 5");
                        ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);

                        foreach (ManagementObject result in searcher.Get())
                        {
                            // A drive letter missing from the collection is added by the refresh below.
                            OpticalDrive KnownDrive = OpticalDriveCollection.GetOpticalDriveWithDriveLetter(result["DeviceID"].ToString());
                            // object.Equals treats two nulls as equal and a null against text as
                            // different. For example, a stored "DATA" against a WMI null (disc
                            // ejected) triggers a refresh.
                            object vname = KnownDrive != null ? KnownDrive.VolumeName : null;
                            if(KnownDrive == null || !object.Equals(vname, result["VolumeName"]))
                            {
                                // The refresh reloads every CDROM drive, so vname is read again
                                // from the collection afterwards to pick up the new volume name.
                                EditOpticalDriveCollection();
                                vname = OpticalDriveCollection.GetOpticalDriveWithDriveLetter(result["DeviceID"].ToString()).VolumeName;
                            }
                        
                            if (vname == null)
                            {
                                // Looks the drive up again by its DeviceID key and writes null
                                // only when the stored VolumeName is not already null.
                                string DeviceID = OpticalDriveCollection.GetOpticalDriveWithDriveLetter(result["DeviceID"].ToString()).DeviceID;
                                if(OpticalDriveCollection.Drives[DeviceID].VolumeName != null)
                                    OpticalDriveCollection.Drives[DeviceID].VolumeName = null;
                            }
                        }

                        searcher.Dispose();
                    }
                    else
                            EditOpticalDriveCollection();

                    // On the first successful pass OpticalDiscLoaded is raised with this instance
                    // as sender, whether or not any disc is present, so listeners can read the
                    // initial state.
                    if (_Initializing)
                        OpticalDrive_OpticalDiscLoaded(this, new EventArgs());

                    _Initializing = false;
                }
                finally
                {
                    // Cleared even when the pass throws, so the next tick polls again.
                    _InTimerElapsed = false;
                }
            }
        }

        /// <summary>
        /// Relays OpticalDiscLoaded, passing on the sender it receives unchanged.
        /// </summary>
        private void OpticalDrive_OpticalDiscLoaded(object sender, EventArgs e)
        {
            if (OpticalDiscLoaded != null)
                OpticalDiscLoaded(sender, e);            
        }

        /// <summary>
        /// Relays NoOpticalDisc, passing on the sender it receives unchanged.
        /// </summary>
        private void OpticalDrive_NoOpticalDisc(object sender, EventArgs e)
        {
            if (NoOpticalDisc != null)
                NoOpticalDisc(sender, e);
        }

        /// <summary>
        /// Relays StatusChanged, passing on the sender it receives unchanged.
        /// </summary>
        private void OpticalDrive_StatusChanged(object sender, EventArgs e)
        {
            if (StatusChanged != null)
                StatusChanged(sender, e);
        }
        #endregion Events

        #region Public Methods
        /// <summary>
        /// Stops polling the drives and detaches from their events.
        /// </summary>
        public void Dispose()
        {
            // Stopping the timer before disposing it prevents new ticks; drives stay in the shared
            // collection, only this instance's handlers are removed.
            _DriveInfoRequest.Stop();
            _DriveInfoRequest.Dispose();

            foreach (OpticalDrive optDrv in OpticalDriveCollection.Drives.Values)
            {
                // Removal with a new delegate works because delegates compare by target and
                // method, so these match the handlers added in EditOpticalDriveCollection.
                optDrv.StatusChanged -= new EventHandler(OpticalDrive_StatusChanged);
                optDrv.NoOpticalDisc -= new EventHandler(OpticalDrive_NoOpticalDisc);
                optDrv.OpticalDiscLoaded -= new EventHandler(OpticalDrive_OpticalDiscLoaded);
            }
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Reads every CIM_CDROMDrive. Drives not yet keyed by DeviceID are built in full and
        /// hooked to this instance; known drives get their status, volume and size updated. Drives
        /// that WMI no longer reports are left in the collection.
        /// </summary>
        private void EditOpticalDriveCollection()
        {
            WqlObjectQuery searchquery = new WqlObjectQuery("SELECT * FROM CIM_CDROMDrive");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(searchquery);

            foreach (ManagementObject result in searcher.Get())
            {
                if (!OpticalDriveCollection.Drives.ContainsKey(result["DeviceID"].ToString()))
                {
                    OpticalDrive optDrv = new OpticalDrive();

                    // Availability is a numeric WMI code cast to the enum; a missing value
                    // converts to 0.
                    optDrv.Availability = (OpticalDriveAvailability)Convert.ToInt16(result["Availability"]);
                    optDrv.DeviceID = result["DeviceID"].ToString();
                    // Id holds the drive letter, which is what the Win32_LogicalDisk DeviceID
                    // lookups in the timer pass match against.
                    optDrv.DriveLetter = result["Id"].ToString();
                    // ToString on a missing Id, MediaType or Name throws; a missing Manufacturer or
                    // Status reads as empty, a missing MediaLoaded as false.
                    optDrv.Manufacturer = Convert.ToString(result["Manufacturer"]);
                    optDrv.MediaLoaded = Convert.ToBoolean(result["MediaLoaded"]);
                    optDrv.MediaType = result["MediaType"].ToString();
                    optDrv.Name = result["Name"].ToString();
                    optDrv.DriveStatus = Convert.ToString(result["Status"]);
                    // A missing volume name is stored as null, not empty text, so the
                    // object.Equals check in the timer pass matches WMI's null and does not
                    // refresh on every tick.
                    if (result["VolumeName"] != null)
                        optDrv.VolumeName = result["VolumeName"].ToString();
                    else
                        optDrv.VolumeName = null;
                    // Same null handling as VolumeName.
                    if (result["VolumeSerialNumber"] != null)
                        optDrv.VolumeSerialNumber = result["VolumeSerialNumber"].ToString();
                    else
                        optDrv.VolumeSerialNumber = null;
                    // Without a disc Size is absent and the drive's size is 0.
                    if (result["Size"] != null)
                        optDrv.Size = Convert.ToInt64(result["Size"]);

                    // Hooks the new drive's events so they surface through this instance.
                    optDrv.StatusChanged += new EventHandler(OpticalDrive_StatusChanged);
                    optDrv.NoOpticalDisc += new EventHandler(OpticalDrive_NoOpticalDisc);
                    optDrv.OpticalDiscLoaded += new EventHandler(OpticalDrive_OpticalDiscLoaded);

                    // Keyed by the WMI DeviceID, the same key ContainsKey tests above, so a drive
                    // is added once.
                    OpticalDriveCollection.Drives.Add(result["DeviceID"].ToString(), optDrv);
                    optDrv = null;
                }
                else
                {
                    // A drive that an earlier instance added is joined to this one's events too;
                    // removing first keeps one handler of each.
                    OpticalDriveCollection.Drives[result["DeviceID"].ToString()].StatusChanged -= new EventHandler(OpticalDrive_StatusChanged);
                    OpticalDriveCollection.Drives[result["DeviceID"].ToString()].NoOpticalDisc -= new EventHandler(OpticalDrive_NoOpticalDisc);
                    OpticalDriveCollection.Drives[result["DeviceID"].ToString()].OpticalDiscLoaded -= new EventHandler(OpticalDrive_OpticalDiscLoaded);
                    OpticalDriveCollection.Drives[result["DeviceID"].ToString()].StatusChanged += new EventHandler(OpticalDrive_StatusChanged);
                    OpticalDriveCollection.Drives[result["DeviceID"].ToString()].NoOpticalDisc += new EventHandler(OpticalDrive_NoOpticalDisc);
                    OpticalDriveCollection.Drives[result["DeviceID"].ToString()].OpticalDiscLoaded += new EventHandler(OpticalDrive_OpticalDiscLoaded);
                    // Status and volume details are the only fields refreshed for a known drive;
                    // name, manufacturer and media type keep their first values.
                    OpticalDriveCollection.Drives[result["DeviceID"].ToString()].DriveStatus = Convert.ToString(result["Status"]);
                    if (result["VolumeName"] != null)
                        OpticalDriveCollection.Drives[result["DeviceID"].ToString()].VolumeName = result["VolumeName"].ToString();
                    else
                        OpticalDriveCollection.Drives[result["DeviceID"].ToString()].VolumeName = null;
                    // Same null handling as VolumeName.
                    if (result["VolumeSerialNumber"] != null)
                        OpticalDriveCollection.Drives[result["DeviceID"].ToString()].VolumeSerialNumber = result["VolumeSerialNumber"].ToString();
                    else
                        OpticalDriveCollection.Drives[result["DeviceID"].ToString()].VolumeSerialNumber = null;
                    // Size is reset to 0 when WMI reports none, so the size of an ejected disc
                    // does not linger.
                    if (result["Size"] != null)
                        OpticalDriveCollection.Drives[result["DeviceID"].ToString()].Size = Convert.ToInt64(result["Size"]);
                    else
                        OpticalDriveCollection.Drives[result["DeviceID"].ToString()].Size = 0;
                }
            }
            
            // The searcher is released once every result has been processed.
            searcher.Dispose();
            searchquery = null;
        }
        #endregion Private Methods
    }
}
