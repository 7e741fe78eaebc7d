using System;
using System.Windows.Forms;

namespace DiscEjector
{
    /// <summary>
    /// The Program class of the Disc Ejector Application.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Boolean AlreadyRunning = false;
            // Scans every process and compares names, so any other process whose name matches this
            // executable's file name also blocks startup.
            System.Diagnostics.Process[] RunningProcesses = System.Diagnostics.Process.GetProcesses();
            int CurrentProcessId = System.Diagnostics.Process.GetCurrentProcess().Id;

            foreach(System.Diagnostics.Process SingleProcess in RunningProcesses)
            {
                // The module name includes the extension, while ProcessName has none, hence the
                // GetFileNameWithoutExtension below.
                string ModuleName = System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name;
                // The current process is skipped by Id, since it always matches its own name.
                if (SingleProcess.Id != CurrentProcessId && SingleProcess.ProcessName == System.IO.Path.GetFileNameWithoutExtension(ModuleName))
                {
                    AlreadyRunning = true;
                    break;
                }
            }
            // Don't allow more than one copy of Disc Ejector to run at once
            if (!AlreadyRunning)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new DiscEjector());
            }
        }
    }
}
