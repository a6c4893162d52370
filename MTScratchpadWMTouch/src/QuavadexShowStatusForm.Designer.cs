using System.Windows.Forms;
using pctdemo;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    partial class QuavadexShowStatusForm
    {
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
            this._btnStatusOK = new System.Windows.Forms.Button();
            this._labVRSWVersion = new System.Windows.Forms.Label();
            this._labMDDataText = new System.Windows.Forms.Label();
            this._labMDDisplayText = new System.Windows.Forms.Label();
            this._labMDPCTText = new System.Windows.Forms.Label();
            this._labCurrentStateText = new System.Windows.Forms.Label();
            this._labCSDisplayText = new System.Windows.Forms.Label();
            this._labCSPCTText = new System.Windows.Forms.Label();
            this._labModeInjectionText = new System.Windows.Forms.Label();
            this._labModeHIDText = new System.Windows.Forms.Label();
            this._labMDDisplaycnt = new System.Windows.Forms.Label();
            this._labMDPCTcnt = new System.Windows.Forms.Label();
            this._labCSDisplaycnt = new System.Windows.Forms.Label();
            this._labCSPCTcnt = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _btnStatusOK
            // 
            this._btnStatusOK.BackColor = System.Drawing.Color.DarkGray;
            this._btnStatusOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnStatusOK.ForeColor = System.Drawing.Color.Transparent;
            this._btnStatusOK.Location = new System.Drawing.Point(30, 250);
            this._btnStatusOK.Name = "_btnStatusOK";
            this._btnStatusOK.Size = new System.Drawing.Size(380, 54);
            this._btnStatusOK.TabIndex = 0;
            this._btnStatusOK.UseVisualStyleBackColor = false;
            this._btnStatusOK.Click += new System.EventHandler(this._btnStatusOK_Click);
            // 
            // _labVRSWVersion
            // 
            this._labVRSWVersion.AutoSize = true;
            this._labVRSWVersion.BackColor = System.Drawing.Color.White;
            this._labVRSWVersion.Font = new System.Drawing.Font("Open Sans", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labVRSWVersion.Location = new System.Drawing.Point(30, 20);
            this._labVRSWVersion.Name = "_labVRSWVersion";
            this._labVRSWVersion.Size = new System.Drawing.Size(139, 18);
            this._labVRSWVersion.TabIndex = 1;
            this._labVRSWVersion.Text = "PCT Calibration Tool V";
            // 
            // _labMDDataText
            // 
            this._labMDDataText.AutoSize = true;
            this._labMDDataText.BackColor = System.Drawing.Color.White;
            this._labMDDataText.Font = new System.Drawing.Font("Open Sans", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labMDDataText.Location = new System.Drawing.Point(30, 45);
            this._labMDDataText.Name = "_labMDDataText";
            this._labMDDataText.Size = new System.Drawing.Size(92, 18);
            this._labMDDataText.TabIndex = 2;
            this._labMDDataText.Text = "Matched Data";
            // 
            // _labMDDisplayText
            // 
            this._labMDDisplayText.AutoSize = true;
            this._labMDDisplayText.BackColor = System.Drawing.Color.White;
            this._labMDDisplayText.Font = new System.Drawing.Font("Open Sans", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labMDDisplayText.Location = new System.Drawing.Point(40, 70);
            this._labMDDisplayText.Name = "_labMDDisplayText";
            this._labMDDisplayText.Size = new System.Drawing.Size(126, 18);
            this._labMDDisplayText.TabIndex = 3;
            this._labMDDisplayText.Text = "Display connected : ";
            // 
            // _labMDPCTText
            // 
            this._labMDPCTText.AutoSize = true;
            this._labMDPCTText.BackColor = System.Drawing.Color.White;
            this._labMDPCTText.Font = new System.Drawing.Font("Open Sans", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labMDPCTText.Location = new System.Drawing.Point(40, 95);
            this._labMDPCTText.Name = "_labMDPCTText";
            this._labMDPCTText.Size = new System.Drawing.Size(106, 18);
            this._labMDPCTText.TabIndex = 4;
            this._labMDPCTText.Text = "PCT connected : ";
            // 
            // _labCurrentStateText
            // 
            this._labCurrentStateText.AutoSize = true;
            this._labCurrentStateText.BackColor = System.Drawing.Color.White;
            this._labCurrentStateText.Font = new System.Drawing.Font("Open Sans", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labCurrentStateText.Location = new System.Drawing.Point(30, 120);
            this._labCurrentStateText.Name = "_labCurrentStateText";
            this._labCurrentStateText.Size = new System.Drawing.Size(87, 18);
            this._labCurrentStateText.TabIndex = 5;
            this._labCurrentStateText.Text = "Current state";
            // 
            // _labCSDisplayText
            // 
            this._labCSDisplayText.AutoSize = true;
            this._labCSDisplayText.BackColor = System.Drawing.Color.White;
            this._labCSDisplayText.Font = new System.Drawing.Font("Open Sans", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labCSDisplayText.Location = new System.Drawing.Point(40, 145);
            this._labCSDisplayText.Name = "_labCSDisplayText";
            this._labCSDisplayText.Size = new System.Drawing.Size(126, 18);
            this._labCSDisplayText.TabIndex = 6;
            this._labCSDisplayText.Text = "Display connected : ";
            // 
            // _labCSPCTText
            // 
            this._labCSPCTText.AutoSize = true;
            this._labCSPCTText.BackColor = System.Drawing.Color.White;
            this._labCSPCTText.Font = new System.Drawing.Font("Open Sans", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labCSPCTText.Location = new System.Drawing.Point(40, 170);
            this._labCSPCTText.Name = "_labCSPCTText";
            this._labCSPCTText.Size = new System.Drawing.Size(106, 18);
            this._labCSPCTText.TabIndex = 7;
            this._labCSPCTText.Text = "PCT connected : ";
            // 
            // _labModeInjectionText
            // 
            this._labModeInjectionText.AutoSize = true;
            this._labModeInjectionText.BackColor = System.Drawing.Color.White;
            this._labModeInjectionText.Font = new System.Drawing.Font("Open Sans", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labModeInjectionText.Location = new System.Drawing.Point(30, 195);
            this._labModeInjectionText.Name = "_labModeInjectionText";
            this._labModeInjectionText.Size = new System.Drawing.Size(182, 18);
            this._labModeInjectionText.TabIndex = 8;
            this._labModeInjectionText.Text = "Mode : Touch Injection Mode";
            // 
            // _labModeHIDText
            // 
            this._labModeHIDText.AutoSize = true;
            this._labModeHIDText.BackColor = System.Drawing.Color.White;
            this._labModeHIDText.Font = new System.Drawing.Font("Open Sans", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labModeHIDText.Location = new System.Drawing.Point(30, 195);
            this._labModeHIDText.Name = "_labModeHIDText";
            this._labModeHIDText.Size = new System.Drawing.Size(268, 18);
            this._labModeHIDText.TabIndex = 9;
            this._labModeHIDText.Text = "Mode : HID Mode. Please Perform matching";
            // 
            // _labMDDisplaycnt
            // 
            this._labMDDisplaycnt.AutoSize = true;
            this._labMDDisplaycnt.BackColor = System.Drawing.Color.White;
            this._labMDDisplaycnt.Font = new System.Drawing.Font("Open Sans", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labMDDisplaycnt.Location = new System.Drawing.Point(171, 70);
            this._labMDDisplaycnt.Name = "_labMDDisplaycnt";
            this._labMDDisplaycnt.Size = new System.Drawing.Size(15, 18);
            this._labMDDisplaycnt.TabIndex = 10;
            this._labMDDisplaycnt.Text = "1";
            // 
            // _labMDPCTcnt
            // 
            this._labMDPCTcnt.AutoSize = true;
            this._labMDPCTcnt.BackColor = System.Drawing.Color.White;
            this._labMDPCTcnt.Font = new System.Drawing.Font("Open Sans", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labMDPCTcnt.Location = new System.Drawing.Point(151, 95);
            this._labMDPCTcnt.Name = "_labMDPCTcnt";
            this._labMDPCTcnt.Size = new System.Drawing.Size(15, 18);
            this._labMDPCTcnt.TabIndex = 11;
            this._labMDPCTcnt.Text = "1";
            // 
            // _labCSDisplaycnt
            // 
            this._labCSDisplaycnt.AutoSize = true;
            this._labCSDisplaycnt.BackColor = System.Drawing.Color.White;
            this._labCSDisplaycnt.Font = new System.Drawing.Font("Open Sans", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labCSDisplaycnt.Location = new System.Drawing.Point(171, 145);
            this._labCSDisplaycnt.Name = "_labCSDisplaycnt";
            this._labCSDisplaycnt.Size = new System.Drawing.Size(15, 18);
            this._labCSDisplaycnt.TabIndex = 12;
            this._labCSDisplaycnt.Text = "1";
            // 
            // _labCSPCTcnt
            // 
            this._labCSPCTcnt.AutoSize = true;
            this._labCSPCTcnt.BackColor = System.Drawing.Color.White;
            this._labCSPCTcnt.Font = new System.Drawing.Font("Open Sans", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labCSPCTcnt.Location = new System.Drawing.Point(151, 170);
            this._labCSPCTcnt.Name = "_labCSPCTcnt";
            this._labCSPCTcnt.Size = new System.Drawing.Size(15, 18);
            this._labCSPCTcnt.TabIndex = 13;
            this._labCSPCTcnt.Text = "1";
            // 
            // panel1
            // 
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(440, 324);
            this.panel1.TabIndex = 14;
            // 
            // QuavadexShowStatusForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(442, 326);
            this.Controls.Add(this._labCSPCTcnt);
            this.Controls.Add(this._labCSDisplaycnt);
            this.Controls.Add(this._labMDPCTcnt);
            this.Controls.Add(this._labMDDisplaycnt);
            this.Controls.Add(this._labModeInjectionText);
            this.Controls.Add(this._labCSPCTText);
            this.Controls.Add(this._labCSDisplayText);
            this.Controls.Add(this._labCurrentStateText);
            this.Controls.Add(this._labMDPCTText);
            this.Controls.Add(this._labMDDisplayText);
            this.Controls.Add(this._labMDDataText);
            this.Controls.Add(this._labVRSWVersion);
            this.Controls.Add(this._btnStatusOK);
            this.Controls.Add(this._labModeHIDText);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "QuavadexShowStatusForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QuavadexShowStatusForm";
            this.TransparencyKey = System.Drawing.SystemColors.Control;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.QuavadexShowStatusForm_FormClosing);
            this.Load += new System.EventHandler(this.QuavadexShowStatusForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.QuavadexShowStatusForm_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
