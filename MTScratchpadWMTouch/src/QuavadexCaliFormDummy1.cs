/*
 * Shows a borderless, maximized white window without a taskbar entry on a monitor picked from a
 * mapping list, optionally with a centered calibration grid and an exit icon. The constructor
 * builds the controls, sets up both icons, applies the background choice and then hands the form
 * to the monitor-move helper; the Load handler makes the window topmost.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public class QuavadexCaliFormDummy1 : Form
    {
        List<MatchMappping> _CurrentMap;
        Boolean _bkimageenable;
        int _pos;
        private IContainer components;
        private PictureBox _escexiticon;
        private PictureBox _speakericon;

        /// <summary>
        /// screenposition indexes maplist, so it must lie within the list or the monitor lookup
        /// below throws.
        /// </summary>
        public  QuavadexCaliFormDummy1(List<MatchMappping> maplist, int screenposition, Boolean backgroundenable)
        {
            InitializeComponent();
            _CurrentMap = maplist;
            _bkimageenable = backgroundenable;
            _pos = screenposition;

            _escexiticon.Image = pctdemo.Resources.cancel_text;
            _escexiticon.SizeMode = PictureBoxSizeMode.CenterImage;
            _escexiticon.Enabled = true;
            // The exit icon stays hidden unless the grid background is enabled.
            _escexiticon.Visible = false; ;

            _speakericon.Image = null;
            _speakericon.SizeMode = PictureBoxSizeMode.CenterImage;
            _speakericon.Enabled = false;
            _speakericon.Visible = false; ;


            if (_bkimageenable)
            {
                this.BackgroundImage = pctdemo.Resources.calibration_grid;
                this.BackgroundImageLayout = ImageLayout.Center;
                _escexiticon.Visible = true;
            }


            // Takes the ScreenN of entry _pos after all controls exist.
            WindowsAPI.MoveWindowToMonitor.Run(this,_CurrentMap[_pos].ScreenN);


        }

        private void QuavadexCaliFormDummy1_Load(object sender, EventArgs e)
        {
            // Set on Load, so the window is topmost before it first appears.
            TopMost = true;
        }

        private void QuavadexCaliFormDummy1_MaximumSizeChanged(object sender, EventArgs e)
        {
        }

        private void QuavadexCaliFormDummy1_SizeChanged(object sender, EventArgs e)
        {
        }

        private void QuavadexCaliFormDummy1_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Icon positions are absolute within a 1920x997 client area, near the right edge.
        /// </summary>
        private void InitializeComponent()
        {
            this._escexiticon = new PictureBox();
            this._speakericon = new PictureBox();
            ((ISupportInitialize)(this._escexiticon)).BeginInit();
            ((ISupportInitialize)(this._speakericon)).BeginInit();
            this.SuspendLayout();
            // 
            // _escexiticon
            // 
            this._escexiticon.Location = new Point(1842, 19);
            this._escexiticon.Name = "_escexiticon";
            this._escexiticon.Size = new Size(59, 56);
            this._escexiticon.TabIndex = 0;
            this._escexiticon.TabStop = false;
            // 
            // _speakericon
            // 
            this._speakericon.Enabled = false;
            this._speakericon.Location = new Point(1876, 964);
            this._speakericon.Name = "_speakericon";
            this._speakericon.Size = new Size(32, 32);
            this._speakericon.TabIndex = 1;
            this._speakericon.TabStop = false;
            this._speakericon.Visible = false;
            // 
            // QuavadexCaliFormDummy1
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.BackgroundImageLayout = ImageLayout.Center;
            this.ClientSize = new Size(1920, 997);
            this.Controls.Add(this._speakericon);
            this.Controls.Add(this._escexiticon);
            this.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "QuavadexCaliFormDummy1";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "QuavadexCaliForm1";
            this.WindowState = FormWindowState.Maximized;
            this.MaximumSizeChanged += new EventHandler(this.QuavadexCaliFormDummy1_MaximumSizeChanged);
            this.FormClosing += new FormClosingEventHandler(this.QuavadexCaliFormDummy1_FormClosing);
            this.Load += new EventHandler(this.QuavadexCaliFormDummy1_Load);
            this.SizeChanged += new EventHandler(this.QuavadexCaliFormDummy1_SizeChanged);
            ((ISupportInitialize)(this._escexiticon)).EndInit();
            ((ISupportInitialize)(this._speakericon)).EndInit();
            this.ResumeLayout(false);
        }
    }

}
