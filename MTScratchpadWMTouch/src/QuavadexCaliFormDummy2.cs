/*
 * Shows nine calibration icons at fixed client coordinates, opens a MaskForm on the same map and
 * screen index, then moves itself onto the display of the map entry at screenposition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public class QuavadexCaliFormDummy2 : Form
    {
        List<MatchMappping> _CurrentMap;
        int _posscreen;
        List< Point> _pos;
        List< PictureBox> _caliIcons;
        MaskForm mask;
        private IContainer components;

        public QuavadexCaliFormDummy2(List<MatchMappping> maplist, int screenposition)
        {
            InitializeComponent();
            _CurrentMap = maplist;
            _posscreen = screenposition;
            _pos = new List<Point>();
            // There are three columns at x 142, 910 and 1677 and three rows at y 52, 458 and 864,
            // listed column by column, so index k runs down each column first.
            _pos.Add(new Point(142, 52));
            _pos.Add(new Point(142, 458));
            _pos.Add(new Point(142, 864));

            _pos.Add(new Point(910, 52));
            _pos.Add(new Point(910, 458));
            _pos.Add(new Point(910, 864));
            _pos.Add(new Point(1677, 52));
            _pos.Add(new Point(1677, 458));
            _pos.Add(new Point(1677, 864));

            _caliIcons = new List<PictureBox>();
            // The count of 9 must not exceed the number of entries in _pos, since each icon takes
            // _pos[k] as its location.
            for (int k = 0; k < 9; k++)
            {
                PictureBox icon = new PictureBox();
                icon.Size = new Size(100, 100);
                icon.Image = pctdemo.Resources.calibrating_1;
                icon.SizeMode = PictureBoxSizeMode.StretchImage;
                icon.Location = _pos[k];
                icon.BackColor = Color.Transparent;
                icon.Visible = true;
                this.Controls.Add(icon);
                _caliIcons.Add(icon);
            }


            mask = new MaskForm(this,_CurrentMap, _posscreen);
            mask.Show();

            // Throws if screenposition is outside the map list; by then the mask has already been
            // shown.
            WindowsAPI.MoveWindowToMonitor.Run(this, _CurrentMap[_posscreen].ScreenN);

        }

        private void QuavadexCaliFormDummy2_Load(object sender, EventArgs e)
        {
            // Takes effect on first load, keeping the form above windows that are not topmost.
            TopMost = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // QuavadexCaliFormDummy2
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(1920, 997);
            this.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "QuavadexCaliFormDummy2";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "QuavadexCaliForm2";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.QuavadexCaliFormDummy2_Load);
            this.ResumeLayout(false);
        }
    }

}
