using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DiscEjector.Objects;
using DiscEjector.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DiscEjector.Tests
{
    /// <summary>
    /// Starts the program's form on a drives file of its own and reaches its handlers as the
    /// menu does. The drives are static in the program, so tests run one at a time.
    /// </summary>
    internal sealed class ProgramHarness : IDisposable
    {
        internal readonly String DrivesFile = Path.GetTempFileName();
        internal DiscEjector Form;

        internal ProgramHarness(String ph_Drives)
        {
            File.WriteAllText(this.DrivesFile, ph_Drives);
            Environment.SetEnvironmentVariable("DISC_EJECTOR_DRIVES", this.DrivesFile);
            Settings.Default.Reset();
        }

        /// <summary>
        /// Builds the form as Program.Main does and waits until every drive has its entry.
        /// </summary>
        internal ProgramHarness Start()
        {
            OpticalDriveCollection.Drives.Clear();
            this.Form = new DiscEjector();
            IntPtr FormHandle = this.Form.Handle;
            int iDrives = File.ReadAllLines(this.DrivesFile).Length;
            WaitFor(() => this.DriveEntries().Length == iDrives);
            return this;
        }

        /// <summary>
        /// Runs the form's message loop, as Application.Run does, until the condition holds: the
        /// poller's drive events reach the menu through Invoke.
        /// </summary>
        internal static void WaitFor(Func<Boolean> wf_Condition)
        {
            DateTime Deadline = DateTime.Now.AddSeconds(10);
            while (!wf_Condition())
            {
                Assert.True(DateTime.Now < Deadline, "Timed out waiting for the program.");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        internal static T Field<T>(Object f_Owner, String f_Name)
        {
            return (T)f_Owner.GetType().GetField(f_Name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f_Owner);
        }

        /// <summary>
        /// Runs one of the form's event handlers, as its menu item or the icon would.
        /// </summary>
        internal void Click(String c_Handler, Object c_Sender = null, EventArgs c_Event = null)
        {
            this.Form.GetType().GetMethod(c_Handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(this.Form, new Object[] { c_Sender, c_Event ?? EventArgs.Empty });
        }

        internal ContextMenuStrip Menu
        {
            get { return Field<ContextMenuStrip>(this.Form, "cmsMain"); }
        }

        internal ToolStripMenuItem[] DriveEntries()
        {
            return this.Menu.Items.OfType<ToolStripMenuItem>().Where(i => i.Name.EndsWith("OpticalDrive")).ToArray();
        }

        internal String EntryText(String et_Letter)
        {
            return this.Menu.Items["tsmi" + et_Letter + "OpticalDrive"].Text;
        }

        internal String Drives()
        {
            return File.ReadAllText(this.DrivesFile);
        }

        public void Dispose()
        {
            if (this.Form != null && !this.Form.IsDisposed)
            {
                this.Form.Close();
            }
            OpticalDriveCollection.Drives.Clear();
            Settings.Default.Reset();
            File.Delete(this.DrivesFile);
        }
    }
}
