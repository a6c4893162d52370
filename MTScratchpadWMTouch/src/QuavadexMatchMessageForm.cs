/*
 * Shows a fixed-size, borderless success panel centered on screen, with an icon and two short
 * lines of text over a background image from the project resources.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    ///     A success dialog form shown on top of the matching mask.
    /// </summary>
    public class QuavadexMatchMessageForm : Form
    {
        public QuavadexMatchMessageForm()
        {
            InitializeComponent();

            // Reset the picturebox.
            BackgroundImage = pctdemo.Resources.success_dialog_background_new;
            // With Center, the image keeps its own size in the middle of the 458 by 342 client
            // area instead of being stretched or tiled.
            BackgroundImageLayout = ImageLayout.Center;
            _picSuccessicon.Image = pctdemo.Resources.success_icon;

            // These lines make the icon and both labels visible once the images are in place.
            _picSuccessicon.Visible = true;
            _labMatchingmessagea.Visible = true;
            _labMatchingmessageb.Visible = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _picSuccessicon = new PictureBox();
            _labMatchingmessagea = new Label();
            _labMatchingmessageb = new Label();
            ((System.ComponentModel.ISupportInitialize)_picSuccessicon).BeginInit();
            SuspendLayout();
            // 
            // _picSuccessicon
            // 
            _picSuccessicon.BackColor = Color.Transparent;
            _picSuccessicon.Location = new Point(188, 56);
            _picSuccessicon.Name = "_picSuccessicon";
            _picSuccessicon.Size = new Size(83, 83);
            _picSuccessicon.TabIndex = 0;
            _picSuccessicon.TabStop = false;
            // 
            // _labMatchingmessagea
            // 
            _labMatchingmessagea.BackColor = Color.Transparent;
            _labMatchingmessagea.Font = new Font("Open Sans", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _labMatchingmessagea.ForeColor = Color.Black;
            _labMatchingmessagea.Location = new Point(122, 184);
            _labMatchingmessagea.Name = "_labMatchingmessagea";
            _labMatchingmessagea.Size = new Size(218, 18);
            _labMatchingmessagea.TabIndex = 1;
            _labMatchingmessagea.Text = "Go to next screen";
            _labMatchingmessagea.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // _labMatchingmessageb
            // 
            _labMatchingmessageb.BackColor = Color.Transparent;
            _labMatchingmessageb.Font = new Font("Open Sans", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _labMatchingmessageb.ForeColor = Color.Black;
            _labMatchingmessageb.Location = new Point(122, 202);
            _labMatchingmessageb.Name = "_labMatchingmessageb";
            _labMatchingmessageb.Size = new Size(218, 18);
            _labMatchingmessageb.TabIndex = 2;
            _labMatchingmessageb.Text = "to continue";
            _labMatchingmessageb.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // QuavadexMatchMessageForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Gray;
            ClientSize = new Size(458, 342);
            Controls.Add(_labMatchingmessageb);
            Controls.Add(_labMatchingmessagea);
            Controls.Add(_picSuccessicon);
            DoubleBuffered = true;
            Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ForeColor = Color.Transparent;
            FormBorderStyle = FormBorderStyle.None;
            Name = "QuavadexMatchMessageForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "QuavadexMatchMessageForm";
            ((System.ComponentModel.ISupportInitialize)_picSuccessicon).EndInit();
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components = null;
        private PictureBox _picSuccessicon;
        private Label _labMatchingmessagea;
        private Label _labMatchingmessageb;
    }
    // class QuavadexMatchMessageForm 
} // namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
