/*
 * A borderless, half-opaque form moved onto the display at screenposition. Unlike the white cover
 * it is not maximized: it takes the display's bounds exactly, and it turns black and topmost on
 * Load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// The dimmed mask over a screen that is already matched.
    /// </summary>
    public class QuavadexMatchFormDummy2 : Form
    {
        List<ScreenPropertyItem> _CurrentScreen;
        int _pos;
        private IContainer components;

        public QuavadexMatchFormDummy2(List<ScreenPropertyItem> screenlist, int screenposition)
        {
            InitializeComponent();
            _CurrentScreen = screenlist;
            // The list and index are stored, but only the move below reads them.
            _pos = screenposition;

            // Throws if screenposition is outside screenlist.
            WindowsAPI.MoveWindowToMonitor.Run(this, _CurrentScreen[_pos]);
        }

        private void QuavadexMatchFormDummy2_Load(object sender, EventArgs e)
        {
            // Black at the 0.5 opacity set in InitializeComponent gives the dimmed overlay.
            this.BackColor = Color.Black;
            // Topmost keeps the dimmed layer above windows that are not themselves topmost.
            this.TopMost = true;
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
            // QuavadexMatchFormDummy2
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1920, 997);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "QuavadexMatchFormDummy2";
            this.Opacity = 0.5D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "QuavadexMatchForm2";
            this.Load += new EventHandler(this.QuavadexMatchFormDummy2_Load);
            this.ResumeLayout(false);
        }
    }
}
