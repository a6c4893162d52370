/*
 * A borderless status window that shows a version string, matched and current counts, and a mode
 * line. All of these come from constructor arguments and are set once in the constructor. The
 * window is clipped to a rounded GDI region whose handle is kept in a field and deleted when the
 * form closes. The form is made topmost on Load, and OK closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using pctdemo;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public partial class QuavadexShowStatusForm : System.Windows.Forms.Form
    {
        public QuavadexShowStatusForm(int vmajor, int vminor, int vbuild, int vrevision, int mapcnt, int displaycnt, int pctcnt, int mode, int single)
        {
            InitializeComponent();

            panel1.BackgroundImage = Resources.success_dialog_background_new;
            panel1.BackgroundImageLayout = ImageLayout.Center;

            // The region spans 0..Width-1 by 0..Height-1 with 19-pixel corner ellipses, so it must
            // be built after InitializeComponent has set the size (442x326 with no border). The
            // handle is kept so FormClosing can delete it.
            _roundptr = CreateRoundRectRgn(0, 0, this.Width - 1, this.Height - 1, 19, 19);
            this.Region = System.Drawing.Region.FromHrgn(_roundptr);

            _btnStatusOK.Image = Resources.perform_matching_dialog_OK_button;
            _btnStatusOK.Visible = true;

            _vmajor = vmajor;
            _vminor = vminor;
            _vbuild = vbuild;
            _vrevision = vrevision;
            _mapcnt = mapcnt;
            _displaycnt = displaycnt;
            _pctcnt = pctcnt;
            _mode = mode;
            _single = single;

            _labVRSWVersion.Text = "PCT Calibration Tool V" + _vmajor.ToString() + "." + _vminor.ToString() + "." + _vbuild.ToString() + "." + _vrevision.ToString();
            _labVRSWVersion.Visible = true;

            // Both matched-data labels show the same _mapcnt value.
            _labMDDisplaycnt.Text = _mapcnt.ToString();
            _labMDDisplaycnt.Visible = true;

            _labMDPCTcnt.Text = _mapcnt.ToString();
            _labMDPCTcnt.Visible = true;

            _labCSDisplaycnt.Text = _displaycnt.ToString();
            _labCSDisplaycnt.Visible = true;

            _labCSPCTcnt.Text = _pctcnt.ToString();
            _labCSPCTcnt.Visible = true;

            // The matching hint appears only when single is 0 and the display and PCT counts are
            // equal and at least 2. For example, 2 and 2 add the hint, while 3 and 2, or 1 and 1,
            // give plain "HID Mode".
            if (_single == 0 && _displaycnt == _pctcnt && _pctcnt >= 2)
            {
                _labModeHIDText.Text = "Mode : HID Mode. Please Perform matching";
            }
            else
            {
                _labModeHIDText.Text = "Mode : HID Mode";
            }

            // Both mode labels sit at the same point (30,195), so exactly one is shown. A mode of
            // 1 selects injection, and any other value selects HID.
            if (_mode == 1)
            {
                _labModeInjectionText.Visible = true;
                _labModeHIDText.Visible = false;
            }
            else
            {
                _labModeInjectionText.Visible = false;
                _labModeHIDText.Visible = true;
            }
        }

        private void _btnStatusOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void QuavadexShowStatusForm_Load(object sender, EventArgs e)
        {
            TopMost = true;
        }

        private void QuavadexShowStatusForm_Paint(object sender, PaintEventArgs e)
        {

        }

        private void QuavadexShowStatusForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This frees the region handle created in the constructor.
            DeleteObject(_roundptr);
        }

        #region Windows Form Designer

        private System.ComponentModel.IContainer components = null;
        [System.Runtime.InteropServices.DllImport("Gdi32.dll")]
        private static extern System.IntPtr CreateRoundRectRgn
        (
          int nLeftRect,
          int nTopRect,
          int nRightRect,
          int nBottomRect,
          int nWidthEllipse,
          int nHeightEllipse
        );

        [System.Runtime.InteropServices.DllImport("Gdi32.dll")]
        private static extern bool DeleteObject(System.IntPtr hObject);

        /// <summary>
        /// These copies of the constructor arguments are read only inside the constructor.
        /// </summary>
        private int _vmajor;
        private int _vminor;
        private int _vbuild;
        private int _vrevision;
        private int _mapcnt;
        private int _displaycnt;
        private int _pctcnt;
        private int _mode;

        private int _single;

        private System.Windows.Forms.Button _btnStatusOK;
        private System.Windows.Forms.Label _labVRSWVersion;
        private System.Windows.Forms.Label _labMDDataText;
        private System.Windows.Forms.Label _labMDDisplayText;
        private System.Windows.Forms.Label _labMDPCTText;
        private System.Windows.Forms.Label _labCurrentStateText;
        private System.Windows.Forms.Label _labCSDisplayText;
        private System.Windows.Forms.Label _labCSPCTText;
        private System.Windows.Forms.Label _labModeInjectionText;
        private System.Windows.Forms.Label _labModeHIDText;
        private System.Windows.Forms.Label _labMDDisplaycnt;
        private System.Windows.Forms.Label _labMDPCTcnt;
        private System.Windows.Forms.Label _labCSDisplaycnt;
        private System.Windows.Forms.Label _labCSPCTcnt;
        private Panel panel1;
        /// <summary>
        /// This is zero until the constructor stores the CreateRoundRectRgn handle.
        /// </summary>
        private IntPtr _roundptr = IntPtr.Zero;
        #endregion
    }
}
