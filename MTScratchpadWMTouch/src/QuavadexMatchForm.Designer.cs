namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    partial class QuavadexMatchForm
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
            this._MatchInfo = new System.Windows.Forms.Label();
            this._MatchMove = new System.Windows.Forms.Label();
            this._MatchFinish = new System.Windows.Forms.Label();
            this._LoadingprogressBar = new System.Windows.Forms.ProgressBar();
            this._loadingIcon = new System.Windows.Forms.PictureBox();
            this.labloading = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this._escexitIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._loadingIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._escexitIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // _MatchInfo
            // 
            this._MatchInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._MatchInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(204)))));
            this._MatchInfo.Location = new System.Drawing.Point(820, 588);
            this._MatchInfo.Name = "_MatchInfo";
            this._MatchInfo.Size = new System.Drawing.Size(279, 28);
            this._MatchInfo.TabIndex = 0;
            this._MatchInfo.Text = "Touch to match this display";
            this._MatchInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _MatchMove
            // 
            this._MatchMove.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._MatchMove.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(204)))));
            this._MatchMove.Location = new System.Drawing.Point(820, 588);
            this._MatchMove.Name = "_MatchMove";
            this._MatchMove.Size = new System.Drawing.Size(289, 28);
            this._MatchMove.TabIndex = 1;
            this._MatchMove.Text = "Tap to move to next display";
            this._MatchMove.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _MatchFinish
            // 
            this._MatchFinish.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._MatchFinish.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(204)))));
            this._MatchFinish.Location = new System.Drawing.Point(820, 588);
            this._MatchFinish.Name = "_MatchFinish";
            this._MatchFinish.Size = new System.Drawing.Size(279, 28);
            this._MatchFinish.TabIndex = 2;
            this._MatchFinish.Text = "Tap to finish matching";
            this._MatchFinish.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _LoadingprogressBar
            // 
            this._LoadingprogressBar.Location = new System.Drawing.Point(640, 515);
            this._LoadingprogressBar.Name = "_LoadingprogressBar";
            this._LoadingprogressBar.Size = new System.Drawing.Size(100, 23);
            this._LoadingprogressBar.TabIndex = 3;
            this._LoadingprogressBar.Visible = false;
            // 
            // _loadingIcon
            // 
            this._loadingIcon.Location = new System.Drawing.Point(861, 408);
            this._loadingIcon.Name = "_loadingIcon";
            this._loadingIcon.Size = new System.Drawing.Size(200, 200);
            this._loadingIcon.TabIndex = 4;
            this._loadingIcon.TabStop = false;
            this._loadingIcon.Visible = false;
            // 
            // labloading
            // 
            this.labloading.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labloading.Location = new System.Drawing.Point(900, 653);
            this.labloading.Name = "labloading";
            this.labloading.Size = new System.Drawing.Size(118, 38);
            this.labloading.TabIndex = 5;
            this.labloading.Text = "Loading";
            this.labloading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // _escexitIcon
            // 
            this._escexitIcon.Location = new System.Drawing.Point(1842, 19);
            this._escexitIcon.Name = "_escexitIcon";
            this._escexitIcon.Size = new System.Drawing.Size(59, 56);
            this._escexitIcon.TabIndex = 6;
            this._escexitIcon.TabStop = false;
            // 
            // QuavadexMatchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 11F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1370, 750);
            this.Controls.Add(this._escexitIcon);
            this.Controls.Add(this.labloading);
            this.Controls.Add(this._loadingIcon);
            this.Controls.Add(this._LoadingprogressBar);
            this.Controls.Add(this._MatchInfo);
            this.Controls.Add(this._MatchFinish);
            this.Controls.Add(this._MatchMove);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "QuavadexMatchForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "QuavadexMatchForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.QuavadexMatchForm_FormClosing);
            this.Load += new System.EventHandler(this.QuavadexMatchForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.QuavadexMatchForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this._loadingIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._escexitIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label _MatchInfo;
        private System.Windows.Forms.Label _MatchMove;
        private System.Windows.Forms.Label _MatchFinish;
        private System.Windows.Forms.ProgressBar _LoadingprogressBar;
        private System.Windows.Forms.PictureBox _loadingIcon;
        private System.Windows.Forms.Label labloading;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.PictureBox _escexitIcon;
    }
}
