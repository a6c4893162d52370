/*
 * A white, borderless, maximized cover moved onto the display at screenposition in the screen
 * list, and made topmost once it loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// Covers a screen that is not matched yet, while matching runs on another one.
    /// </summary>
    public class QuavadexMatchFormDummy1 : Form
    {
        List<ScreenPropertyItem> _CurrentScreen;
        int _pos;
        private IContainer components;

        public QuavadexMatchFormDummy1(List<ScreenPropertyItem> screenlist, int screenposition)
        {
            InitializeComponent();
            _CurrentScreen = screenlist;
            // The list and index are stored, but only the move below reads them.
            _pos = screenposition;

            // Throws if screenposition is outside screenlist.
            WindowsAPI.MoveWindowToMonitor.Run(this, _CurrentScreen[_pos]);
        }

        private void QuavadexMatchFormDummy1_Load(object sender, EventArgs e)
        {
            // Set when the form first loads, after the constructor has already moved it onto its
            // display.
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
            // QuavadexMatchFormDummy1
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(1920, 997);
            this.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "QuavadexMatchFormDummy1";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "QuavadexMatchForm1";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.QuavadexMatchFormDummy1_Load);
            this.ResumeLayout(false);
        }
    }
}
