/*
 * Shows a borderless, round-cornered dialog that displays a message on up to three label lines,
 * with one button that closes it. The constructor builds the controls, clips the window to a GDI
 * rounded-rectangle region, sets the background and button images, and then splits the message
 * across the labels. The region handle is kept in _roundptr from construction until the
 * FormClosing handler deletes it. On Load the dialog is made topmost.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// The window has no border (FormBorderStyle.None), so its outline comes entirely from the
    /// region set in the constructor.
    /// </summary>
    public class QuavadexPerformMatchingDialogForm : Form
    {
        /// <summary>
        /// Splits outmsg into up to three lines: text before "#" is line one, between "#" and
        /// "&amp;" line two, after "&amp;" line three. Example: "A#B&amp;C" gives "A", "B", "C";
        /// "A#B" gives "A", "B"; "A" gives one line.
        /// </summary>
        public QuavadexPerformMatchingDialogForm(string outmsg)
        {
            // InitializeComponent must run first: it creates the labels and button used below and
            // sets ClientSize, which the Width and Height read for the region depend on.
            InitializeComponent();
            _outmsg = outmsg;
            string line1 = "";
            string line2 = "";
            string line3 = "";
           
            // The region is built from Width and Height after InitializeComponent has set the
            // size; corners have a 19 by 19 ellipse. The handle is kept so it can be deleted on
            // closing.
            _roundptr = CreateRoundRectRgn(0, 0, Width - 1, Height - 1, 19, 19);
            Region = System.Drawing.Region.FromHrgn(_roundptr);

            // Centered layout keeps the background image fixed within panel1, which at 440 by 189
            // fills almost all of the 442 by 191 client area.
            panel1.BackgroundImage = pctdemo.Resources.perform_matching_dialog_background_new;
            panel1.BackgroundImageLayout = ImageLayout.Center;
            _btnPerformDone.Image = pctdemo.Resources.perform_matching_dialog_OK_button;

            _btnPerformDone.Visible = true;
            
            // Only the first "#" and the first "&" after it count.
            int hashIndex = _outmsg.IndexOf("#", 0);
            // Trace: for "A#B&C", hashIndex is 1 and ampersandIndex is 3. When there is no "#",
            // the search starts at 0 and its result goes unused. A null message throws at the
            // IndexOf call above.
            int ampersandIndex = _outmsg.IndexOf("&", hashIndex + 1);
            // With no "#", the whole message is line one, even if it holds an "&".
            if (hashIndex != -1)
            {
                line1 = _outmsg.Substring(0, hashIndex);
                if (ampersandIndex != -1)
                {
                    // The length ampersandIndex - hashIndex - 1 counts only the characters
                    // strictly between the two marks: 3 - 1 - 1 = 1, giving "B". For "A#&C" the
                    // length is 0 and line2 is empty.
                    line2 = _outmsg.Substring(hashIndex + 1, ampersandIndex - hashIndex - 1);
                    line3 = _outmsg.Substring(ampersandIndex + 1);
                } else
                {
                    line2 = _outmsg.Substring(hashIndex + 1);
                }
                _labPerfermMatch.Text = line1;
                _labPerfermMatch.Visible = true;
                _labPerfermMatchNext.Visible = false;
                _labPerfermMatch3rd.Visible = false;
                
                // line2 and line3 start as empty strings and are never null, so both lines are shown
                // whenever "#" is present, even if empty.
                if (line2 != null)
                {
                    _labPerfermMatchNext.Text = line2;
                    _labPerfermMatchNext.Visible = true;
                }
                if (line3 != null)
                {
                    _labPerfermMatch3rd.Text = line3;
                    _labPerfermMatch3rd.Visible = true;
                }
            }
            else
            {
                _labPerfermMatch.Text = _outmsg;
                _labPerfermMatch.Visible = true;
                _labPerfermMatchNext.Visible = false;
                _labPerfermMatch3rd.Visible = false;
            }
        } // QuavadexPerformMatchingDialogForm()

        
        private void _btnPerformDone_KeyDown(object sender, KeyEventArgs e)
        {
            
        }

        /// <summary>
        /// Only Click closes the dialog; the other button handlers do nothing.
        /// </summary>
        private void _btnPerformDone_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, where the region handle is freed.
            Close();
        }

        private void _btnPerformDone_KeyUp(object sender, KeyEventArgs e)
        {
            
        }

        private void _btnPerformDone_KeyPress(object sender, KeyPressEventArgs e)
        {
            
        }

        private void _btnPerformDone_MouseDown(object sender, MouseEventArgs e)
        {
            
        }

        private void _btnPerformDone_MouseLeave(object sender, EventArgs e)
        {
            
        }

        private void _btnPerformDone_MouseUp(object sender, MouseEventArgs e)
        {
            
        }

        private void _btnPerformDone_MouseHover(object sender, EventArgs e)
        {
            
        }

        private void QuavadexPerformMatchingDialogForm_Load(object sender, EventArgs e)
        {
            // Set on Load, so the shown dialog stays above windows that are not topmost.
            TopMost = true;
           
        }

        private void QuavadexPerformMatchingDialogForm_Paint(object sender, PaintEventArgs e)
        {
            
        }

        /// <summary>
        /// Frees the GDI region handle from CreateRoundRectRgn once the form closes.
        /// </summary>
        private void QuavadexPerformMatchingDialogForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            DeleteObject(_roundptr);
        }

        /// <summary>
        /// Disposes the component container, if there is one, before the base form releases its
        /// controls and window handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The labels sit at x 30 and y 47, 67 and 87, 20 pixels apart, above the button at y 112.
        /// The third label is a child of panel1, while the other two labels and the button are
        /// added to the form. Controls added first are frontmost in z-order, so those three draw
        /// above panel1's background. Pixels painted in SystemColors.Control are see-through
        /// because that color is the TransparencyKey.
        /// </summary>
        private void InitializeComponent()
        {
            _btnPerformDone = new Button();
            _labPerfermMatch = new Label();
            _labPerfermMatchNext = new Label();
            panel1 = new Panel();
            _labPerfermMatch3rd = new Label();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // _btnPerformDone
            // 
            _btnPerformDone.BackColor = Color.DarkGray;
            _btnPerformDone.FlatStyle = FlatStyle.Flat;
            _btnPerformDone.Font = new Font("Open Sans", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _btnPerformDone.ForeColor = Color.Transparent;
            _btnPerformDone.Location = new Point(30, 112);
            _btnPerformDone.Name = "_btnPerformDone";
            _btnPerformDone.Size = new Size(380, 54);
            _btnPerformDone.TabIndex = 0;
            _btnPerformDone.UseVisualStyleBackColor = false;
            _btnPerformDone.Click += _btnPerformDone_Click;
            _btnPerformDone.KeyDown += _btnPerformDone_KeyDown;
            _btnPerformDone.KeyPress += _btnPerformDone_KeyPress;
            _btnPerformDone.KeyUp += _btnPerformDone_KeyUp;
            _btnPerformDone.MouseDown += _btnPerformDone_MouseDown;
            _btnPerformDone.MouseLeave += _btnPerformDone_MouseLeave;
            _btnPerformDone.MouseUp += _btnPerformDone_MouseUp;
            // 
            // _labPerfermMatch
            // 
            _labPerfermMatch.AutoSize = true;
            _labPerfermMatch.BackColor = Color.White;
            _labPerfermMatch.Font = new Font("Open Sans", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _labPerfermMatch.Location = new Point(30, 47);
            _labPerfermMatch.Name = "_labPerfermMatch";
            _labPerfermMatch.Size = new Size(157, 18);
            _labPerfermMatch.TabIndex = 1;
            _labPerfermMatch.Text = "Please Perform matching";
            _labPerfermMatch.Visible = false;
            // 
            // _labPerfermMatchNext
            // 
            _labPerfermMatchNext.AutoSize = true;
            _labPerfermMatchNext.BackColor = Color.White;
            _labPerfermMatchNext.Font = new Font("Open Sans", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _labPerfermMatchNext.Location = new Point(30, 67);
            _labPerfermMatchNext.Name = "_labPerfermMatchNext";
            _labPerfermMatchNext.Size = new Size(100, 18);
            _labPerfermMatchNext.TabIndex = 2;
            _labPerfermMatchNext.Text = "Please 2nd Line";
            _labPerfermMatchNext.Visible = false;
            // 
            // panel1
            // 
            panel1.Controls.Add(_labPerfermMatch3rd);
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(440, 189);
            panel1.TabIndex = 3;
            // 
            // _labPerfermMatch3rd
            // 
            _labPerfermMatch3rd.AutoSize = true;
            _labPerfermMatch3rd.BackColor = Color.White;
            _labPerfermMatch3rd.Font = new Font("Open Sans", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _labPerfermMatch3rd.Location = new Point(30, 87);
            _labPerfermMatch3rd.Name = "_labPerfermMatch3rd";
            _labPerfermMatch3rd.Size = new Size(97, 18);
            _labPerfermMatch3rd.TabIndex = 4;
            _labPerfermMatch3rd.Text = "Please 3rd Line";
            _labPerfermMatch3rd.Visible = false;
            // 
            // QuavadexPerformMatchingDialogForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImageLayout = ImageLayout.None;
            ClientSize = new Size(442, 191);
            Controls.Add(_labPerfermMatchNext);
            Controls.Add(_labPerfermMatch);
            Controls.Add(_btnPerformDone);
            Controls.Add(panel1);
            DoubleBuffered = true;
            Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ForeColor = Color.Black;
            FormBorderStyle = FormBorderStyle.None;
            Name = "QuavadexPerformMatchingDialogForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "QuavadexPerformMatchingDialogForm";
            TransparencyKey = SystemColors.Control;
            FormClosing += QuavadexPerformMatchingDialogForm_FormClosing;
            Load += QuavadexPerformMatchingDialogForm_Load;
            Paint += QuavadexPerformMatchingDialogForm_Paint;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        
        // Creates the rounded region of the dialog
        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        private static extern IntPtr CreateRoundRectRgn(
                int nLeftRect, // x-coordinate of upperleft corner
                int nTopRect, // y-coordinate of upperleft corner
                int nRightRect, // x-coordinate of lowerright corner
                int nBottomRect, // y-coordinate of lowerright corner
                int nWidthEllipse, // width of ellipse
                int nHeightEllipse);// height of ellipse

        [DllImport("Gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr hObject);

        // IntPtr is for DLL Parameters
        private IntPtr _roundptr = IntPtr.Zero;

        private string _outmsg;
        /// <summary>
        /// Dispose releases this container only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button _btnPerformDone;
        private Label _labPerfermMatch;
        private Label _labPerfermMatchNext;
        private Panel panel1;
        private Label _labPerfermMatch3rd;
    }// class QuavadexPerformMatchingDialogForm 
} // namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
