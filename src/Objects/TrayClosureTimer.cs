using System.ComponentModel;
using System.Timers;
using DiscEjector.CustomEventArguments;

namespace DiscEjector.Objects
{
    /// <summary>
    /// Used to close the disc drive's tray after a given interval has elapsed.
    /// </summary>
    public class TrayClosureTimer : System.Timers.Timer
    {
        /// <summary>
        /// Defines the method that will be fired when the TrayClosureTimer elapses.
        /// </summary>
        /// <param name="sender">The object that triggered the CloseTrayArgs.</param>
        /// <param name="te_ElapsedEvent">The event that triggered the elapsed timer.</param>
        /// <param name="te_CloseTray">The event argument that validates the drive and the tray closure event.</param>
        public delegate void TimerElapsedHandler(object sender, ElapsedEventArgs te_ElapsedEvent, CloseTrayArgs te_CloseTray);
        /// <summary>
        /// Holds the letter handed on in CloseTrayArgs each time the countdown elapses, so
        /// subscribers learn which drive to close.
        /// </summary>
        private string _DriveLetter = string.Empty;
        /// <summary>
        /// The countdown is a separate inner Timer. This class's own base Timer is never started
        /// here, so the base Interval, Start and Stop are hidden rather than used.
        /// </summary>
        private Timer _TrayClosureCountdown = new Timer();

        /// <summary>
        /// Allows the handler method to close the disc drive's tray with either
        /// the LoadMedia or LoadMediaAsync method.
        /// </summary>
        /// <param name="tct_DriveLetter">The drive letter of the optical drive in which to close.</param>
        /// <param name="tct_Interval">The interval, in milliseconds, to wait until the tray is closed.</param>
        public TrayClosureTimer(string tct_DriveLetter, double tct_Interval)
        {
            // Any requested interval under 100 ms is raised to 100. Start still refuses to run
            // below 1000 ms, so a delay of 500 gets stored but never fires.
            if (tct_Interval < 100)
            {
                tct_Interval = 100;
            }
            this._TrayClosureCountdown.Interval = tct_Interval;
            // The inner timer keeps its default AutoReset of true, so once started it raises
            // TimerElapsed again every interval until Stop or Close is called.
            this._TrayClosureCountdown.Elapsed += new System.Timers.ElapsedEventHandler(this._TrayClosureCountdown_Elapsed);
            this._DriveLetter = tct_DriveLetter;
        }
        /// <summary>
        /// Gets or sets the interval, in milliseconds, to wait until the tray is closed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public double Interval
        {
            get
            {
                return this._TrayClosureCountdown.Interval;
            }
            set
            {
                // Like the constructor, the setter raises any value under 100 ms to 100, so 0
                // (never) is kept and Start's 999 ms check leaves it off.
                this._TrayClosureCountdown.Interval = value < 100 ? 100 : value;
            }
        }
        /// <summary>
        /// Activates when the tray closure countdown has elapsed.
        /// </summary>
        /// <param name="sender">The object that triggered the CloseTrayArgs.</param>
        /// <param name="e">The event that triggered the elapsed timer.</param>
        private void _TrayClosureCountdown_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread, so handlers that touch Windows Forms controls
            // must marshal back to the UI thread themselves.
            if (this.TimerElapsed != null)
            {
                this.TimerElapsed(this, e, new CloseTrayArgs(this._DriveLetter));
            }
        }
        /// <summary>
        /// Starts the TrayClosureTimer
        /// </summary>
        public void Start()
        {
            // Only intervals of at least 1000 ms start the countdown. Shorter ones make Start a
            // silent no-op with no event raised.
            if (this._TrayClosureCountdown.Interval > 999)
            {
                this._TrayClosureCountdown.Start();
            }
        }
        /// <summary>
        /// Stops the TrayClosureTimer
        /// </summary>
        public void Stop()
        {
            this._TrayClosureCountdown.Stop();
        }
        /// <summary>
        /// Closes the TrayClosureTimer
        /// </summary>
        public void Close()
        {
            this._TrayClosureCountdown.Close();
        }
        /// <summary>
        /// Occurs when the interval on a Timer instance has elapsed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event TimerElapsedHandler TimerElapsed;
    }
}
