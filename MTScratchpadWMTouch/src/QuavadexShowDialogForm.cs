/*
 * Shows a centered, borderless success panel whose caption reports either calibration or matching
 * success. The panel closes on a Done button click or when a touch is lifted on the given HID
 * window. The constructor subscribes to that window's OnTouch event, and FormClosing unsubscribes,
 * so touches stop reaching the form once it closes. The form makes itself topmost on Load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CoreSHID;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    ///     A success dialog form that stays on top of all other windows.
    /// </summary>
    public class QuavadexShowDialogForm : Form
    {
        public QuavadexShowDialogForm(bool CalibrateOrMatch, CoreSHidWin hidwin)
        {
            InitializeComponent();

            BackgroundImage = pctdemo.Resources.success_dialog_background_new;
            BackgroundImageLayout = ImageLayout.Center;
            _picsuccess.Image = pctdemo.Resources.success_icon;
            _picsuccess.Visible = true;
            _btnCaliDone.Image = pctdemo.Resources.success_dialog_done_button;
            _btnCaliDone.Visible = true;

            // True shows the calibration caption and false shows the matching caption. Both labels
            // share one location, so only one is visible at a time.
            if (CalibrateOrMatch == true)
            {
                _labCalibrationDone.Visible = true;
                _labMatchingDone.Visible = false;
            }
            else
            {
                _labCalibrationDone.Visible = false;
                _labMatchingDone.Visible = true;
            }
            // Also close when a touch is lifted
            _hidwin = hidwin;                  
            _hidwin.OnTouch += _hidwin_OnTouch; 
        } // QuavadexShowDialogForm

        void _hidwin_OnTouch(object sender, TouchEventArgs e)
        {

            MethodInvoker closeform = null;
            foreach (var t in e.Points)
            {
                // Flags is compared for equality, so a point whose flags hold UP together with
                // other bits does not close the form.
                if (t.Flags == TOUCHEVENTF_UP)
                {
                    // The delegate is built once per event and reused, though each lifted point in
                    // the same event still calls Invoke.
                    if (closeform == null)
                    {
                       closeform = delegate
                       {
                           this.Close();
                       };
                    }
                    // Invoke runs Close on the thread that owns the form, whatever thread raises
                    // OnTouch.
                    this.Invoke(closeform);
                }
            }
        }

        private void _btnCaliDone_Click(object sender, EventArgs e)
        {
            Close();
        } // _btnCaliDone_Click

        private void QuavadexShowDialogForm_Load(object sender, EventArgs e)
        {
            TopMost = true;
        } // QuavadexShowDialogForm_Load

        private void QuavadexShowDialogForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Without this, the HID window would keep calling into the closed form on later
            // touches.
            _hidwin.OnTouch -= _hidwin_OnTouch; 
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _btnCaliDone = new Button();
            _labCalibrationDone = new Label();
            _picsuccess = new PictureBox();
            _labMatchingDone = new Label();
            ((System.ComponentModel.ISupportInitialize)_picsuccess).BeginInit();
            SuspendLayout();
            // 
            // _btnCaliDone
            // 
            _btnCaliDone.BackColor = Color.DarkGray;
            _btnCaliDone.FlatStyle = FlatStyle.Flat;
            _btnCaliDone.ForeColor = Color.Transparent;
            _btnCaliDone.Location = new Point(39, 250);
            _btnCaliDone.Name = "_btnCaliDone";
            _btnCaliDone.Size = new Size(380, 50);
            _btnCaliDone.TabIndex = 0;
            _btnCaliDone.UseVisualStyleBackColor = false;
            _btnCaliDone.Click += _btnCaliDone_Click;
            // 
            // _labCalibrationDone
            // 
            _labCalibrationDone.BackColor = Color.Transparent;
            _labCalibrationDone.Font = new Font("Open Sans", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _labCalibrationDone.ForeColor = Color.Black;
            _labCalibrationDone.Location = new Point(122, 184);
            _labCalibrationDone.Name = "_labCalibrationDone";
            _labCalibrationDone.Size = new Size(218, 18);
            _labCalibrationDone.TabIndex = 1;
            _labCalibrationDone.Text = "Calibration was successful";
            _labCalibrationDone.TextAlign = ContentAlignment.MiddleCenter;
            _labCalibrationDone.Visible = false;
            // 
            // _picsuccess
            // 
            _picsuccess.BackColor = Color.Transparent;
            _picsuccess.Location = new Point(188, 56);
            _picsuccess.Name = "_picsuccess";
            _picsuccess.Size = new Size(83, 83);
            _picsuccess.TabIndex = 2;
            _picsuccess.TabStop = false;
            // 
            // _labMatchingDone
            // 
            _labMatchingDone.BackColor = Color.Transparent;
            _labMatchingDone.Font = new Font("Open Sans", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _labMatchingDone.ForeColor = Color.Black;
            _labMatchingDone.Location = new Point(122, 184);
            _labMatchingDone.Name = "_labMatchingDone";
            _labMatchingDone.Size = new Size(218, 18);
            _labMatchingDone.TabIndex = 3;
            _labMatchingDone.Text = "Matching was successful";
            _labMatchingDone.TextAlign = ContentAlignment.MiddleCenter;
            _labMatchingDone.Visible = false;
            // 
            // QuavadexShowDialogForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Gray;
            BackgroundImageLayout = ImageLayout.None;
            ClientSize = new Size(458, 342);
            Controls.Add(_picsuccess);
            Controls.Add(_btnCaliDone);
            Controls.Add(_labMatchingDone);
            Controls.Add(_labCalibrationDone);
            DoubleBuffered = true;
            Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ForeColor = Color.Black;
            FormBorderStyle = FormBorderStyle.None;
            Name = "QuavadexShowDialogForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "QuavadexShowDialogForm";
            TransparencyKey = SystemColors.Control;
            FormClosing += QuavadexShowDialogForm_FormClosing;
            Load += QuavadexShowDialogForm_Load;
            ((System.ComponentModel.ISupportInitialize)_picsuccess).EndInit();
            ResumeLayout(false);
        }

        // Touch point flags checked in _hidwin_OnTouch.
        internal const int TOUCHEVENTF_MOVE = 0x0001;
        internal const int TOUCHEVENTF_DOWN = 0x0002;
        internal const int TOUCHEVENTF_UP = 0x0004;

        /// <summary>
        /// Set once in the constructor and used again in FormClosing to remove the touch handler.
        /// </summary>
        private CoreSHidWin _hidwin;
        private System.ComponentModel.IContainer components = null;
        private Button _btnCaliDone;
        private Label _labCalibrationDone;
        private PictureBox _picsuccess;
        private Label _labMatchingDone;
    }
    // class QuavadexShowDialogForm 
} // namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
