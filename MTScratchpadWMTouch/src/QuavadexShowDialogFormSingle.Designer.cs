namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    partial class QuavadexShowDialogFormSingle
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code
        private System.Windows.Forms.PictureBox _picsuccess;
        private System.Windows.Forms.Label _labCalibrationDone;
        private System.Windows.Forms.Button _btnCaliDone;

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
            this._picsuccess = new System.Windows.Forms.PictureBox();
            this._labCalibrationDone = new System.Windows.Forms.Label();
            this._btnCaliDone = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._picsuccess)).BeginInit();
            this.SuspendLayout();
            // 
            // _picsuccess
            // 
            this._picsuccess.BackColor = System.Drawing.Color.Transparent;
            this._picsuccess.Location = new System.Drawing.Point(188, 56);
            this._picsuccess.Name = "_picsuccess";
            this._picsuccess.Size = new System.Drawing.Size(83, 83);
            this._picsuccess.TabIndex = 0;
            this._picsuccess.TabStop = false;
            // 
            // _labCalibrationDone
            // 
            this._labCalibrationDone.BackColor = System.Drawing.Color.Transparent;
            this._labCalibrationDone.Font = new System.Drawing.Font("Open Sans", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labCalibrationDone.Location = new System.Drawing.Point(122, 184);
            this._labCalibrationDone.Name = "_labCalibrationDone";
            this._labCalibrationDone.Size = new System.Drawing.Size(218, 18);
            this._labCalibrationDone.TabIndex = 1;
            this._labCalibrationDone.Text = "Calibration was successful";
            this._labCalibrationDone.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _btnCaliDone
            // 
            this._btnCaliDone.BackColor = System.Drawing.Color.DarkGray;
            this._btnCaliDone.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnCaliDone.ForeColor = System.Drawing.Color.Transparent;
            this._btnCaliDone.Location = new System.Drawing.Point(39, 250);
            this._btnCaliDone.Name = "_btnCaliDone";
            this._btnCaliDone.Size = new System.Drawing.Size(380, 50);
            this._btnCaliDone.TabIndex = 2;
            this._btnCaliDone.UseVisualStyleBackColor = false;
            this._btnCaliDone.Click += new System.EventHandler(this._btnCaliDone_Click);
            // 
            // QuavadexShowDialogFormSingle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(458, 342);
            this.Controls.Add(this._btnCaliDone);
            this.Controls.Add(this._labCalibrationDone);
            this.Controls.Add(this._picsuccess);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "QuavadexShowDialogFormSingle";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QuavadexShowDialogFormSingle";
            this.TransparencyKey = System.Drawing.SystemColors.Control;
            ((System.ComponentModel.ISupportInitialize)(this._picsuccess)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
