/*
 * A borderless dialog that, once InitializeComponent has built its controls, shows a background, a
 * success icon and a button image from Resources, and closes itself when that button is clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using pctdemo;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public partial class QuavadexShowDialogFormSingle : WMTouchForm
    {
        internal const int TOUCHEVENTF_MOVE = 0x0001;
        internal const int TOUCHEVENTF_DOWN = 0x0002;
        internal const int TOUCHEVENTF_UP = 0x0004;

        public QuavadexShowDialogFormSingle()
        {

            InitializeComponent();

            // This must follow InitializeComponent, because the picture box and button it fills
            // are created there.
            this.BackgroundImage = Resources.success_dialog_background_new;
            this.BackgroundImageLayout = ImageLayout.Center;
            _picsuccess.Image = Resources.success_icon;
            _picsuccess.Visible = true;
            _btnCaliDone.Image = Resources.success_dialog_done_button;
            _btnCaliDone.Visible = true;
            _labCalibrationDone.Visible = true;
        }

        private void _btnCaliDone_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
