namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    partial class DrawForm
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
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearAllStroksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.penWidthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripcboPenWidth = new System.Windows.Forms.ToolStripComboBox();
            this.enableSmoothToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripComboBoxThresholdMode = new System.Windows.Forms.ToolStripComboBox();
            this.enableEnhancedSmoothingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearAllStroksToolStripMenuItem,
            this.penWidthToolStripMenuItem,
            this.enableSmoothToolStripMenuItem,
            this.toolStripMenuItem1,
            this.enableEnhancedSmoothingToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(236, 164);
            // 
            // clearAllStroksToolStripMenuItem
            // 
            this.clearAllStroksToolStripMenuItem.Name = "clearAllStroksToolStripMenuItem";
            this.clearAllStroksToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.clearAllStroksToolStripMenuItem.Text = "Clear all stroks";
            this.clearAllStroksToolStripMenuItem.Click += new System.EventHandler(this.clearAllStroksToolStripMenuItem_Click);
            // 
            // penWidthToolStripMenuItem
            // 
            this.penWidthToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripcboPenWidth});
            this.penWidthToolStripMenuItem.Name = "penWidthToolStripMenuItem";
            this.penWidthToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.penWidthToolStripMenuItem.Text = "Pen Width";
            // 
            // toolStripcboPenWidth
            // 
            this.toolStripcboPenWidth.Name = "toolStripcboPenWidth";
            this.toolStripcboPenWidth.Size = new System.Drawing.Size(121, 23);
            this.toolStripcboPenWidth.SelectedIndexChanged += new System.EventHandler(this.toolStripcboPenWidth_SelectedIndexChanged);
            // 
            // enableSmoothToolStripMenuItem
            // 
            this.enableSmoothToolStripMenuItem.CheckOnClick = true;
            this.enableSmoothToolStripMenuItem.Name = "enableSmoothToolStripMenuItem";
            this.enableSmoothToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.enableSmoothToolStripMenuItem.Text = "Enable Smoothing";
            this.enableSmoothToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.enableSmoothToolStripMenuItem_CheckStateChanged);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripComboBoxThresholdMode});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(235, 22);
            this.toolStripMenuItem1.Text = "Threshold Select";
            // 
            // toolStripComboBoxThresholdMode
            // 
            this.toolStripComboBoxThresholdMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxThresholdMode.Items.AddRange(new object[] {
            "None",
            "Mode 1",
            "Mode 2"});
            this.toolStripComboBoxThresholdMode.Name = "toolStripComboBoxThresholdMode";
            this.toolStripComboBoxThresholdMode.Size = new System.Drawing.Size(121, 23);
            this.toolStripComboBoxThresholdMode.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxThresholdMode_SelectedIndexChanged);
            // 
            // enableEnhancedSmoothingToolStripMenuItem
            // 
            this.enableEnhancedSmoothingToolStripMenuItem.CheckOnClick = true;
            this.enableEnhancedSmoothingToolStripMenuItem.Name = "enableEnhancedSmoothingToolStripMenuItem";
            this.enableEnhancedSmoothingToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.enableEnhancedSmoothingToolStripMenuItem.Text = "Enable Enhanced Smoothing";
            this.enableEnhancedSmoothingToolStripMenuItem.Visible = false;
            this.enableEnhancedSmoothingToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.enableEnhancedSmoothingToolStripMenuItem_CheckStateChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(232, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // DrawForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(331, 326);
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "DrawForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DrawForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.DrawForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DrawForm_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DrawForm_KeyDown);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion // End of Windows Form Designer generated code

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearAllStroksToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem enableSmoothToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem enableEnhancedSmoothingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem penWidthToolStripMenuItem;
        private System.Windows.Forms.ToolStripComboBox toolStripcboPenWidth;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxThresholdMode;

    }
}
