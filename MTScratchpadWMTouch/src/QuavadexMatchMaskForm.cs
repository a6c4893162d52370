/*
 * Covers an owner form with a borderless, half-transparent black form on a chosen screen, and
 * shows a message form above it. The constructor sizes the mask to the owner's client area in
 * screen coordinates. It then moves the mask to the monitor at the given index in the screen list.
 * Only after that does it create and show the message form, owned by the mask. Closing the mask
 * also closes that message form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    ///     A semi-transparent form to cover the MTScratchpadWM main form.
    /// </summary>
    public class QuavadexMatchMaskForm : Form
    {
        public QuavadexMatchMaskForm(Form owner, List<ScreenPropertyItem> _screenlist, int screenposition)
        {
            InitializeComponent();
            _CurrentScreen = _screenlist;
            _pos = screenposition;
            Owner = owner;
            // Converting Point.Empty with PointToScreen gives the top-left of the owner's client
            // area on screen, so the mask covers the client area rather than the window frame.
            Bounds = new Rectangle(Owner.PointToScreen(Point.Empty), Owner.ClientSize);
            // The position must be a valid index into the list, or the list indexer throws before
            // the message form is created.
            WindowsAPI.MoveWindowToMonitor.Run(this, _CurrentScreen[_pos]);
            matchmsg = new QuavadexMatchMessageForm();
            // Because the mask owns the message form, the message form stays above the mask and is
            // not hidden behind its black layer.
            matchmsg.Owner = this;
            matchmsg.Show(this);
        } // QuavadexMatchMaskForm

        #region Event handlers

        private void QuavadexMatchMaskForm_Load(object sender, EventArgs e)
        {
            BackColor = Color.Black;
            TopMost = true;
        } // QuavadexMatchMaskForm_Load

        private void QuavadexMatchMaskForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Close the "matching message form" when closing the mask form.
            if (matchmsg != null)
                matchmsg.Close();
        } // QuavadexMatchMaskForm_FormClosing

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        } // Dispose

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1920, 997);
            Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.None;
            Name = "QuavadexMatchMaskForm";
            Opacity = 0.48;
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "QuavadexMatchMaskForm";
            FormClosing += QuavadexMatchMaskForm_FormClosing;
            Load += QuavadexMatchMaskForm_Load;
            ResumeLayout(false);
        } // InitializeComponent

        /// <summary>
        /// Kept for the monitor move in the constructor, together with the index in _pos.
        /// </summary>
        private List<ScreenPropertyItem> _CurrentScreen = null;
        private QuavadexMatchMessageForm matchmsg = null;
        private int _pos;
        private System.ComponentModel.IContainer components = null;
    }
    // class QuavadexMatchMaskForm 
} // namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
