namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    partial class WelcomeForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomeForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.picMatchingTool = new System.Windows.Forms.PictureBox();
            this.button1 = new System.Windows.Forms.Button();
            this.picPenTool = new System.Windows.Forms.PictureBox();
            this.picExitButton = new System.Windows.Forms.PictureBox();
            this.picHelpButton = new System.Windows.Forms.PictureBox();
            this.picBrushTool = new System.Windows.Forms.PictureBox();
            this.picCalibrateTool2 = new System.Windows.Forms.PictureBox();
            this.picCalibrateTool = new System.Windows.Forms.PictureBox();
            this.picBrandPlace = new System.Windows.Forms.PictureBox();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMatchingTool)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPenTool)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picExitButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHelpButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBrushTool)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCalibrateTool2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCalibrateTool)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBrandPlace)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.picMatchingTool);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.picPenTool);
            this.panel1.Controls.Add(this.picExitButton);
            this.panel1.Controls.Add(this.picHelpButton);
            this.panel1.Controls.Add(this.picBrushTool);
            this.panel1.Controls.Add(this.picCalibrateTool2);
            this.panel1.Controls.Add(this.picCalibrateTool);
            this.panel1.Controls.Add(this.picBrandPlace);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(304, 433);
            this.panel1.TabIndex = 0;
            // 
            // picMatchingTool
            // 
            this.picMatchingTool.Location = new System.Drawing.Point(2, 312);
            this.picMatchingTool.Name = "picMatchingTool";
            this.picMatchingTool.Size = new System.Drawing.Size(100, 108);
            this.picMatchingTool.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picMatchingTool.TabIndex = 8;
            this.picMatchingTool.TabStop = false;
            this.picMatchingTool.Click += new System.EventHandler(this.picMatchingTool_Click);
            this.picMatchingTool.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picMatchingTool_MouseDown);
            this.picMatchingTool.MouseLeave += new System.EventHandler(this.picMatchingTool_MouseLeave);
            this.picMatchingTool.MouseHover += new System.EventHandler(this.picMatchingTool_MouseHover);
            // 
            // button1
            // 
            this.button1.Enabled = false;
            this.button1.Location = new System.Drawing.Point(216, 204);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 25);
            this.button1.TabIndex = 7;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // picPenTool
            // 
            this.picPenTool.Location = new System.Drawing.Point(302, 312);
            this.picPenTool.Name = "picPenTool";
            this.picPenTool.Size = new System.Drawing.Size(100, 108);
            this.picPenTool.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picPenTool.TabIndex = 6;
            this.picPenTool.TabStop = false;
            this.picPenTool.Click += new System.EventHandler(this.picPenTool_Click);
            this.picPenTool.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picPenTool_MouseDown);
            this.picPenTool.MouseEnter += new System.EventHandler(this.picPenTool_MouseEnter);
            this.picPenTool.MouseLeave += new System.EventHandler(this.picPenTool_MouseLeave);
            this.picPenTool.MouseHover += new System.EventHandler(this.picPenTool_MouseHover);
            // 
            // picExitButton
            // 
            this.picExitButton.Location = new System.Drawing.Point(281, 4);
            this.picExitButton.Name = "picExitButton";
            this.picExitButton.Size = new System.Drawing.Size(18, 20);
            this.picExitButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picExitButton.TabIndex = 5;
            this.picExitButton.TabStop = false;
            this.picExitButton.Click += new System.EventHandler(this.picExitButton_Click);
            this.picExitButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picExitButton_MouseDown);
            this.picExitButton.MouseLeave += new System.EventHandler(this.picExitButton_MouseLeave);
            this.picExitButton.MouseHover += new System.EventHandler(this.picExitButton_MouseHover);
            this.picExitButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picExitButton_MouseUp);
            // 
            // picHelpButton
            // 
            this.picHelpButton.Location = new System.Drawing.Point(259, 2);
            this.picHelpButton.Name = "picHelpButton";
            this.picHelpButton.Size = new System.Drawing.Size(20, 22);
            this.picHelpButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picHelpButton.TabIndex = 4;
            this.picHelpButton.TabStop = false;
            this.picHelpButton.Click += new System.EventHandler(this.picHelpButton_Click);
            this.picHelpButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picHelpButton_MouseDown);
            this.picHelpButton.MouseLeave += new System.EventHandler(this.picHelpButton_MouseLeave);
            this.picHelpButton.MouseHover += new System.EventHandler(this.picHelpButton_MouseHover);
            this.picHelpButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picHelpButton_MouseUp);
            // 
            // picBrushTool
            // 
            this.picBrushTool.Location = new System.Drawing.Point(202, 312);
            this.picBrushTool.Name = "picBrushTool";
            this.picBrushTool.Size = new System.Drawing.Size(100, 108);
            this.picBrushTool.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picBrushTool.TabIndex = 3;
            this.picBrushTool.TabStop = false;
            this.picBrushTool.Click += new System.EventHandler(this.picBrushTool_Click);
            this.picBrushTool.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picBrushTool_MouseDown);
            this.picBrushTool.MouseLeave += new System.EventHandler(this.picBrushTool_MouseLeave);
            this.picBrushTool.MouseHover += new System.EventHandler(this.picBrushTool_MouseHover);
            this.picBrushTool.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picBrushTool_MouseUp);
            // 
            // picCalibrateTool2
            // 
            this.picCalibrateTool2.Location = new System.Drawing.Point(102, 312);
            this.picCalibrateTool2.Name = "picCalibrateTool2";
            this.picCalibrateTool2.Size = new System.Drawing.Size(100, 108);
            this.picCalibrateTool2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picCalibrateTool2.TabIndex = 2;
            this.picCalibrateTool2.TabStop = false;
            this.picCalibrateTool2.Click += new System.EventHandler(this.picCalibrateTool2_Click);
            this.picCalibrateTool2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picCalibrateTool2_MouseDown);
            this.picCalibrateTool2.MouseLeave += new System.EventHandler(this.picCalibrateTool2_MouseLeave);
            this.picCalibrateTool2.MouseHover += new System.EventHandler(this.picCalibrateTool2_MouseHover);
            this.picCalibrateTool2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picCalibrateTool2_MouseUp);
            // 
            // picCalibrateTool
            // 
            this.picCalibrateTool.Enabled = false;
            this.picCalibrateTool.Location = new System.Drawing.Point(2, 312);
            this.picCalibrateTool.Name = "picCalibrateTool";
            this.picCalibrateTool.Size = new System.Drawing.Size(100, 108);
            this.picCalibrateTool.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picCalibrateTool.TabIndex = 1;
            this.picCalibrateTool.TabStop = false;
            this.picCalibrateTool.Visible = false;
            this.picCalibrateTool.Click += new System.EventHandler(this.picCalibrateTool_Click);
            this.picCalibrateTool.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picCalibrateTool_MouseDown);
            this.picCalibrateTool.MouseLeave += new System.EventHandler(this.picCalibrateTool_MouseLeave);
            this.picCalibrateTool.MouseHover += new System.EventHandler(this.picCalibrateTool_MouseHover);
            this.picCalibrateTool.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picCalibrateTool_MouseUp);
            // 
            // picBrandPlace
            // 
            this.picBrandPlace.Location = new System.Drawing.Point(12, 11);
            this.picBrandPlace.Name = "picBrandPlace";
            this.picBrandPlace.Size = new System.Drawing.Size(284, 163);
            this.picBrandPlace.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picBrandPlace.TabIndex = 0;
            this.picBrandPlace.TabStop = false;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Font = new System.Drawing.Font("Open Sans", 9F);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(97, 26);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(96, 22);
            this.toolStripMenuItem1.Text = "Exit";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // WelcomeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(304, 433);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "WelcomeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WelcomeForm";
            this.Load += new System.EventHandler(this.WelcomeForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WelcomeForm_KeyDown);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picMatchingTool)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPenTool)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picExitButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHelpButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBrushTool)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCalibrateTool2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCalibrateTool)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBrandPlace)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox picExitButton;
        private System.Windows.Forms.PictureBox picHelpButton;
        private System.Windows.Forms.PictureBox picBrushTool;
        private System.Windows.Forms.PictureBox picCalibrateTool2;
        private System.Windows.Forms.PictureBox picCalibrateTool;
        private System.Windows.Forms.PictureBox picBrandPlace;
        private System.Windows.Forms.PictureBox picPenTool;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.PictureBox picMatchingTool;
    }
}
