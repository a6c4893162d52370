/*
 * Builds a borderless, half-opaque overlay window that has no taskbar button. The constructor that
 * takes an owner lays the form over the owner's client area in screen coordinates. It then passes
 * the form, with the ScreenN of the mapping entry at screenposition, to MoveWindowToMonitor.Run.
 * On load the form turns black and topmost.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WindowsAPI;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public class MaskForm : System.Windows.Forms.Form
    {
        private List<MatchMappping> _CurrentMap;
        private int _pos;
        private System.ComponentModel.IContainer components;

        public MaskForm()
        {
            this.InitializeComponent();
        }

        public MaskForm(Form owner, List<MatchMappping> maplist, int screenposition)
        {
            this.InitializeComponent();
            this._CurrentMap = maplist;
            this._pos = screenposition;

            this.Owner = owner;
            this.Bounds = new Rectangle(Owner.PointToScreen(Point.Empty), Owner.ClientSize);

            // A screenposition outside maplist's range throws ArgumentOutOfRangeException here,
            // after Bounds has already been set.
            MoveWindowToMonitor.Run(this, _CurrentMap[this._pos].ScreenN);

        }
        private void MaskForm_Load(object sender, EventArgs e)
        {
            this.BackColor = Color.Black;
            this.TopMost = true;
        }

        protected override void Dispose(
            bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MaskForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1920, 938);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MaskForm";
            this.Opacity = 0.5D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "MaskForm";
            this.Load += new System.EventHandler(this.MaskForm_Load);
            this.ResumeLayout(false);
        }
    }
}
