namespace GalneTix.Client
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCompact = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.ctlBadgeOptions1 = new GalneTix.Client.ctlBadgeOptions();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(686, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOpen,
            this.mnuCompact,
            this.mnuUpdate});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Text = "&File";
            // 
            // mnuOpen
            // 
            this.mnuOpen.Name = "mnuOpen";
            this.mnuOpen.Text = "&Open conference file...";
            this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
            // 
            // mnuCompact
            // 
            this.mnuCompact.Name = "mnuCompact";
            this.mnuCompact.Text = "&Compact conference file";
            this.mnuCompact.Click += new System.EventHandler(this.mnuCompact_Click);
            // 
            // mnuUpdate
            // 
            this.mnuUpdate.Name = "mnuUpdate";
            this.mnuUpdate.Text = "Check for &update";
            this.mnuUpdate.Click += new System.EventHandler(this.mnuUpdate_Click);
            // 
            // ctlBadgeOptions1
            // 
            this.ctlBadgeOptions1.Location = new System.Drawing.Point(3, 30);
            this.ctlBadgeOptions1.Name = "ctlBadgeOptions1";
            this.ctlBadgeOptions1.Size = new System.Drawing.Size(680, 53);
            this.ctlBadgeOptions1.TabIndex = 1;
            this.ctlBadgeOptions1.ClosingForm += new GalneTix.Client.NameBadgeDelegate(this.ctlBadgeOptions1_ClosingForm);
            this.ctlBadgeOptions1.CancelOperation += new System.EventHandler(this.ctlBadgeOptions1_CancelOperation);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(686, 90);
            this.Controls.Add(this.ctlBadgeOptions1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmMain";
            this.Text = "GalneTix";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuOpen;
        private System.Windows.Forms.ToolStripMenuItem mnuCompact;
        private System.Windows.Forms.ToolStripMenuItem mnuUpdate;
        private GalneTix.Client.ctlBadgeOptions ctlBadgeOptions1;
    }
}
