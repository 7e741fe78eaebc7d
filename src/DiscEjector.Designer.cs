namespace DiscEjector
{
    partial class DiscEjector
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscEjector));
            this.ntfyDiscEjector = new System.Windows.Forms.NotifyIcon(this.components);
            this.cmsMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiEjectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLoadAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOpticalDriveOptions = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiSystemOptions = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiStartWithWindows = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiNotificationActions = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiExit = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // ntfyDiscEjector
            // 
            this.ntfyDiscEjector.BalloonTipTitle = "Status of Optical Drive(s):";
            this.ntfyDiscEjector.ContextMenuStrip = this.cmsMain;
            this.ntfyDiscEjector.Text = "Disc Ejector";
            this.ntfyDiscEjector.Visible = true;
            this.ntfyDiscEjector.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ntfyDiscEjector_MouseDoubleClick);
            // 
            // cmsMain
            // 
            this.cmsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiEjectAll,
            this.tsmiLoadAll,
            this.tsmiOpticalDriveOptions,
            this.tsmiSystemOptions,
            this.tsmiStartWithWindows,
            this.tsmiNotificationActions,
            this.tsmiHelp,
            this.tsmiAbout,
            this.toolStripMenuItem1,
            this.tsmiExit});
            this.cmsMain.Name = "cmsMain";
            this.cmsMain.Size = new System.Drawing.Size(193, 198);
            this.cmsMain.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.cmsMain_Closed);
            // 
            // tsmiEjectAll
            // 
            this.tsmiEjectAll.Image = global::DiscEjector.Properties.Resources.EjectAll;
            this.tsmiEjectAll.Name = "tsmiEjectAll";
            this.tsmiEjectAll.Size = new System.Drawing.Size(192, 22);
            this.tsmiEjectAll.Text = "Eject All";
            this.tsmiEjectAll.Click += new System.EventHandler(this.tsmiEjectAll_Click);
            // 
            // tsmiLoadAll
            // 
            this.tsmiLoadAll.Image = global::DiscEjector.Properties.Resources.LoadAll;
            this.tsmiLoadAll.Name = "tsmiLoadAll";
            this.tsmiLoadAll.Size = new System.Drawing.Size(192, 22);
            this.tsmiLoadAll.Text = "Load All";
            this.tsmiLoadAll.Click += new System.EventHandler(this.tsmiLoadAll_Click);
            // 
            // tsmiOpticalDriveOptions
            // 
            this.tsmiOpticalDriveOptions.Name = "tsmiOpticalDriveOptions";
            this.tsmiOpticalDriveOptions.Size = new System.Drawing.Size(189, 6);
            // 
            // tsmiSystemOptions
            // 
            this.tsmiSystemOptions.Name = "tsmiSystemOptions";
            this.tsmiSystemOptions.Size = new System.Drawing.Size(189, 6);
            // 
            // tsmiStartWithWindows
            // 
            this.tsmiStartWithWindows.Name = "tsmiStartWithWindows";
            this.tsmiStartWithWindows.Size = new System.Drawing.Size(192, 22);
            this.tsmiStartWithWindows.Text = "Start with Windows";
            this.tsmiStartWithWindows.Click += new System.EventHandler(this.tsmiStartWithWindows_Click);
            // 
            // tsmiNotificationActions
            // 
            this.tsmiNotificationActions.Image = global::DiscEjector.Properties.Resources.DisplayNotifications;
            this.tsmiNotificationActions.Name = "tsmiNotificationActions";
            this.tsmiNotificationActions.Size = new System.Drawing.Size(192, 22);
            this.tsmiNotificationActions.Text = "Suppress Notifications";
            this.tsmiNotificationActions.Click += new System.EventHandler(this.tsmiNotificationActions_Click);
            // 
            // tsmiHelp
            // 
            this.tsmiHelp.Image = ((System.Drawing.Image)(resources.GetObject("tsmiHelp.Image")));
            this.tsmiHelp.Name = "tsmiHelp";
            this.tsmiHelp.Size = new System.Drawing.Size(192, 22);
            this.tsmiHelp.Text = "Help...";
            this.tsmiHelp.Click += new System.EventHandler(this.tsmiHelp_Click);
            // 
            // tsmiAbout
            // 
            this.tsmiAbout.Image = global::DiscEjector.Properties.Resources.DiscEjectorAbout;
            this.tsmiAbout.Name = "tsmiAbout";
            this.tsmiAbout.Size = new System.Drawing.Size(192, 22);
            this.tsmiAbout.Text = "About...";
            this.tsmiAbout.Click += new System.EventHandler(this.tsmiAbout_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(189, 6);
            // 
            // tsmiExit
            // 
            this.tsmiExit.Image = ((System.Drawing.Image)(resources.GetObject("tsmiExit.Image")));
            this.tsmiExit.Name = "tsmiExit";
            this.tsmiExit.Size = new System.Drawing.Size(192, 22);
            this.tsmiExit.Text = "Exit Disc Ejector";
            this.tsmiExit.Click += new System.EventHandler(this.tsmiExit_Click);
            this.tsmiExit.MouseEnter += new System.EventHandler(this.tsmiExit_MouseEnter);
            this.tsmiExit.MouseLeave += new System.EventHandler(this.tsmiExit_MouseLeave);
            // 
            // DiscEjector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(184, 23);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(-201, -39);
            this.Name = "DiscEjector";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Disc Ejector";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DiscEjector_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.DiscEjector_VisibleChanged);
            this.cmsMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.NotifyIcon ntfyDiscEjector;
        private System.Windows.Forms.ContextMenuStrip cmsMain;
        private System.Windows.Forms.ToolStripMenuItem tsmiEjectAll;
        private System.Windows.Forms.ToolStripMenuItem tsmiLoadAll;
        private System.Windows.Forms.ToolStripSeparator tsmiOpticalDriveOptions;
        private System.Windows.Forms.ToolStripSeparator tsmiSystemOptions;
        private System.Windows.Forms.ToolStripMenuItem tsmiStartWithWindows;
        private System.Windows.Forms.ToolStripMenuItem tsmiNotificationActions;
        private System.Windows.Forms.ToolStripMenuItem tsmiHelp;
        private System.Windows.Forms.ToolStripMenuItem tsmiAbout;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tsmiExit;
    }
}
