namespace SmartPinSysTray
{
    partial class SmartPinTray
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartPinTray));
            this.SmartPinIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.SysTrayContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.launchSmartPinToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.PercentFull = new System.Windows.Forms.ToolStripMenuItem();
            this.PercentFree = new System.Windows.Forms.ToolStripMenuItem();
            this.SpaceUsed = new System.Windows.Forms.ToolStripMenuItem();
            this.SpaceFree = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SmartPinServiceController = new System.ServiceProcess.ServiceController();
            this.RegReadTimer = new System.Windows.Forms.Timer(this.components);
            this.SysTrayContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // SmartPinIcon
            // 
            this.SmartPinIcon.ContextMenuStrip = this.SysTrayContextMenuStrip;
            resources.ApplyResources(this.SmartPinIcon, "SmartPinIcon");
            this.SmartPinIcon.DoubleClick += new System.EventHandler(this.SmartPinIcon_DoubleClick);
            // 
            // SysTrayContextMenuStrip
            // 
            this.SysTrayContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.launchSmartPinToolStripMenuItem,
            this.toolStripSeparator2,
            this.PercentFull,
            this.PercentFree,
            this.SpaceUsed,
            this.SpaceFree,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.SysTrayContextMenuStrip.Name = "contextMenuStrip1";
            this.SysTrayContextMenuStrip.ShowCheckMargin = true;
            resources.ApplyResources(this.SysTrayContextMenuStrip, "SysTrayContextMenuStrip");
            // 
            // launchSmartPinToolStripMenuItem
            // 
            this.launchSmartPinToolStripMenuItem.Name = "launchSmartPinToolStripMenuItem";
            resources.ApplyResources(this.launchSmartPinToolStripMenuItem, "launchSmartPinToolStripMenuItem");
            this.launchSmartPinToolStripMenuItem.Click += new System.EventHandler(this.launchSmartPinToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // PercentFull
            // 
            this.PercentFull.Checked = true;
            this.PercentFull.CheckState = System.Windows.Forms.CheckState.Checked;
            this.PercentFull.Name = "PercentFull";
            resources.ApplyResources(this.PercentFull, "PercentFull");
            this.PercentFull.Click += new System.EventHandler(this.PercentFull_Click);
            // 
            // PercentFree
            // 
            this.PercentFree.Name = "PercentFree";
            resources.ApplyResources(this.PercentFree, "PercentFree");
            this.PercentFree.Click += new System.EventHandler(this.PercentFree_Click);
            // 
            // SpaceUsed
            // 
            this.SpaceUsed.Name = "SpaceUsed";
            resources.ApplyResources(this.SpaceUsed, "SpaceUsed");
            this.SpaceUsed.Click += new System.EventHandler(this.SpaceUsed_Click);
            // 
            // SpaceFree
            // 
            this.SpaceFree.Name = "SpaceFree";
            resources.ApplyResources(this.SpaceFree, "SpaceFree");
            this.SpaceFree.Click += new System.EventHandler(this.SpaceFree_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // RegReadTimer
            // 
            this.RegReadTimer.Tick += new System.EventHandler(this.RegReadTimer_Tick);
            // 
            // SmartPinTray
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SmartPinTray";
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.SysTrayContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.NotifyIcon SmartPinIcon;
        private System.ServiceProcess.ServiceController SmartPinServiceController;
        private System.Windows.Forms.ContextMenuStrip SysTrayContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem launchSmartPinToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PercentFull;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem PercentFree;
        private System.Windows.Forms.ToolStripMenuItem SpaceUsed;
        private System.Windows.Forms.ToolStripMenuItem SpaceFree;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Timer RegReadTimer;
    }
}
