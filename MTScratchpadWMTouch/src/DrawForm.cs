/*
 * A full-screen drawing surface that turns touch contacts into coloured strokes and can send a
 * threshold mode to a touch device through a native call. Touchdown starts a Stroke keyed by
 * contact id in ActiveStrokes. TouchMove appends points, passing them through the transfer
 * function once EnableSimulatin has run, and draws on a temporary Graphics. Touchup moves the
 * stroke into FinishedStrokes, and Paint redraws both collections. The constructor copies pen and
 * smoothing settings, and Load builds the collections and menu state. Choosing a threshold mode
 * marshals one CoordinateValue into unmanaged memory and passes it to SIS_setCoordinateValue for
 * the first device in the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public partial class DrawForm : WMTouchForm
    {
        /// <summary>
        /// Off-screen bitmap the size of the primary screen and a Graphics over it, both made in
        /// the constructor; clearStrokes clears it to the form's back colour.
        /// </summary>
        Graphics _graphDrawingArea;
        Bitmap _bmpDrawingArea;
        /// <summary>
        /// ActiveStrokes holds strokes whose contact is still down, looked up by touch id;
        /// FinishedStrokes holds them after Touchup. These and touchColor are created in Load, not
        /// in the constructor.
        /// </summary>
        TouchColor touchColor;
        CollectionOfStrokes ActiveStrokes;
        CollectionOfStrokes FinishedStrokes;
        /// <summary>
        /// Index chosen in the threshold combo: 0 sends nothing, 1 and 2 are written to the device,
        /// and any other index only shows a message.
        /// </summary>
        int _thresholdmode;
        bool _enhance_smoothing_mode = false;
        /// <summary>
        /// Becomes true once EnableSimulatin runs; from then on TouchMove passes every point
        /// through _transfer.
        /// </summary>
        bool _isSimulated = false;
        ITransferFunction _transfer;

        /// <summary>
        /// Only the first entry's VendorCMDpathstring is used, as the device path for threshold
        /// writes, so the list must not be empty when mode 1 or 2 is picked.
        /// </summary>
        myXml _setting;
        List<Devpathstring> _CurrentDev;

        [DllImport("coretronic_sp_88.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_setCoordinateParam(CaliparameterContainer CaliBufferContainer);

        /// <summary>
        /// The threshold handler counts a write as successful only when this returns 0.
        /// </summary>
        [DllImport("coretronic_sp_88.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_setCoordinateValue(CoordinateValueContainer CoordinateBufferContainer);

         [DllImport("coretronic_sp_88.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_BypassCommand(byte[] sentBuffer, string devPath, byte[] receivedBuffer);


        /// <summary>
        /// Default width, overwritten by the constructor from settings and later by the pen width
        /// combo.
        /// </summary>
        float _pen_width = 3;

        /// <summary>
        /// HighQuality while Enable Smoothing is checked, HighSpeed otherwise; each new stroke
        /// copies the current value.
        /// </summary>
        SmoothingMode _smoothing_mode = SmoothingMode.HighQuality;

        /// <summary>
        /// The form is sized to the primary screen before the bitmap is created, so the bitmap
        /// matches the screen. Touch handlers are hooked here, but the collections they use only
        /// exist after Load.
        /// </summary>
        public DrawForm(myXml setting, List<Devpathstring> devlist)
        {
            InitializeComponent();
            
            this.Bounds = Screen.PrimaryScreen.Bounds;
            this.Width = Screen.PrimaryScreen.Bounds.Width;
            this.Height = Screen.PrimaryScreen.Bounds.Height;
            this.Left = 0;
            this.Top = 0;

            _bmpDrawingArea = new System.Drawing.Bitmap(this.Width, this.Height);
            _graphDrawingArea = Graphics.FromImage(_bmpDrawingArea);
           
                
            // Add event handlers to WM_TOUCH events
            this.Touchdown += new EventHandler<WMTouchEventArgs>(DrawForm_Touchdown);
            this.TouchMove += new EventHandler<WMTouchEventArgs>(DrawForm_TouchMove);
            this.Touchup += new EventHandler<WMTouchEventArgs>(DrawForm_Touchup);
            
            _CurrentDev=devlist;
            _setting = setting;
            // Load selects this width in the menu combo when it is one of the items 1..7.
            this._pen_width = setting.penWidth;
            this._smoothing_mode = setting.smoothMode;
            this._enhance_smoothing_mode = setting.enhanceSmoothMode;

            // Sets the label before the combo has items; the combo handler rewrites it when Load
            // selects an item.
            penWidthToolStripMenuItem.Text = String.Format("Pen Width = {0}", _pen_width);
            
            
            
            
        }

        /// <summary>
        /// Runs after the constructor has copied the settings, so the check marks reflect them;
        /// setting Checked raises the CheckStateChanged handlers when the value changes, and they
        /// write the same values back.
        /// </summary>
        private void DrawForm_Load(object sender, EventArgs e)
        {
            this.touchColor = new TouchColor();
            this.ActiveStrokes = new CollectionOfStrokes();
            this.FinishedStrokes = new CollectionOfStrokes();

            enableEnhancedSmoothingToolStripMenuItem.Checked = _enhance_smoothing_mode;
            enableSmoothToolStripMenuItem.Checked = (_smoothing_mode == SmoothingMode.HighQuality);

            // Widths 1 to 7 are stored as ints so IndexOf((int)_pen_width) can match them. A width
            // of 3 selects index 2. A width of 2.5 truncates to 2, selects index 1, and the
            // handler then sets the width to 2.
            for (int i = 1; i < 8; i++)
            {
                toolStripcboPenWidth.Items.Add(i);
            }

            // Setting SelectedIndex raises SelectedIndexChanged, which sets the pen width and
            // label. A width that is no item leaves nothing selected and the width as it is.
            toolStripcboPenWidth.SelectedIndex = toolStripcboPenWidth.Items.IndexOf((int)_pen_width);

            // Moving from no selection to index 0 raises the threshold handler with mode 0, which
            // sends nothing to the device.
            toolStripComboBoxThresholdMode.SelectedIndex = 0;
            
        }

        /// <summary>
        /// With enhanced smoothing, the stroke is first redrawn as a curve on screen. It is then
        /// removed from ActiveStrokes by contact id and kept in FinishedStrokes so that Paint
        /// redraws it.
        /// </summary>
        private void DrawForm_Touchup(object sender, WMTouchEventArgs e)
        {
            Graphics g = this.CreateGraphics();
            if (_enhance_smoothing_mode)
            {
                Stroke curStroke = ActiveStrokes.Get(e.Id);
                curStroke.DrawCurve(g);

            }

            Stroke finished = ActiveStrokes.Remove(e.Id);

            FinishedStrokes.Add(finished);
            g.Dispose();
        }
       
        /// <summary>
        /// Expects Touchdown to have already added a stroke for this id. It calls DrawLast on a
        /// Graphics made for this event and disposed afterwards, rather than invalidating the whole
        /// form.
        /// </summary>
        private void DrawForm_TouchMove(object sender, WMTouchEventArgs e)
        {
            Stroke curStroke = ActiveStrokes.Get(e.Id);
            PointF pt;

            Graphics g = this.CreateGraphics();

            pt = new PointF(e.LocationX, e.LocationY);


            // Raw touch coordinates go through the calibration transfer only after
            // EnableSimulatin; otherwise they are stored as received.
            if (_isSimulated)
            {
                pt = _transfer.Transform(pt);
            }

            curStroke.Add(pt);
            curStroke.DrawLast(g);
            g.Dispose();
        }

        /// <summary>
        /// Width, smoothing mode and colour are copied at touch-down, so later menu changes affect
        /// new strokes but not strokes already in progress.
        /// </summary>
        private void DrawForm_Touchdown(object sender, WMTouchEventArgs e)
        {

            Stroke curStroke = new Stroke();
            curStroke.PenWidth = _pen_width;
            curStroke.SmoothMode = _smoothing_mode;
            curStroke.Color = touchColor.GetColor(e.IsPrimaryContact);
            curStroke.Id = e.Id;
            ActiveStrokes.Add(curStroke);
            
        }

        /// <summary>
        /// Finished strokes are drawn first, so live strokes appear on top of them.
        /// </summary>
        private void DrawForm_Paint(object sender, PaintEventArgs e)
        {
            FinishedStrokes.Draw(e.Graphics);
            ActiveStrokes.Draw(e.Graphics);
        }

        /// <summary>
        /// KeyPreview is set, so the form sees keys first. Esc closes the form, S enables and shows
        /// the context menu, H disables and hides it, and Space clears strokes. Every key,
        /// recognised or not, is marked handled and its key press suppressed.
        /// </summary>
        private void DrawForm_KeyDown(object sender, KeyEventArgs e)
        {
            
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
            if (e.KeyCode == Keys.S)
            {
                this.contextMenuStrip1.Enabled = true;
                this.contextMenuStrip1.Visible = true;
            }
            if (e.KeyCode == Keys.H)
            {
                this.contextMenuStrip1.Enabled = false;
                this.contextMenuStrip1.Visible = false;
            }
           
            if (e.KeyCode == Keys.Space)
            {
                clearStrokes();
            }
            

            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        /// <summary>
        /// Only finished strokes are removed; strokes whose contacts are still down stay in
        /// ActiveStrokes and are redrawn when Invalidate triggers Paint.
        /// </summary>
        void clearStrokes()
        {
            this.FinishedStrokes.Clear();
            _graphDrawingArea.Clear(this.BackColor);
            this.Invalidate();
        }

        /// <summary>
        /// Each regionPoints value holds four index pairs into caliPoints. For every region, a 4x4
        /// homography from the four touch locations to the four screen locations is stored under
        /// the region key. The screen size, regions, matrices and points are then handed to the
        /// transfer object.
        /// </summary>
        public void EnableSimulatin(CaliPoint[,] caliPoints, Dictionary<int, Point[]> regionPoints, ITransferFunction transfer)
        {


            Dictionary<int, double[]> hMatrixDict = new Dictionary<int, double[]>();

            foreach (KeyValuePair<int, Point[]> kp in regionPoints)
            {
                PointF[] screenPoints = new PointF[4];
                PointF[] touchPoints = new PointF[4];

                for (int i = 0; i < 4; i++)
                {
                    screenPoints[i] = caliPoints[kp.Value[i].X, kp.Value[i].Y].ScreenLoc;
                    touchPoints[i] = caliPoints[kp.Value[i].X, kp.Value[i].Y].TouchLoc;
                }

                // Touch points are passed as the source and screen points as the target, so the
                // matrix carries a touch position to a screen position.
                double[] H_matrix = Helper.FindTMatrix(screenPoints, touchPoints);

                hMatrixDict.Add(kp.Key, H_matrix); 
            }



            // Regions are built from the touch-side locations of the same corners, the same
            // coordinate space the matrices take as input.
            Dictionary<int, Trapezium> dictRegions = defineRegions(caliPoints, regionPoints);

           
             if (transfer != null)
             {
                 transfer.Height = this.Height;
                 transfer.Width = this.Width;
                 transfer.DictRegions = dictRegions;
                 transfer.HMatrixDict = hMatrixDict;
                 transfer.CaliPoints = caliPoints;
                 
             }

            _transfer = transfer;
            _isSimulated = true;

        }

        /// <summary>
        /// Reads each region's four index pairs in order as TL, TR, BL and BR, and stores their
        /// touch locations as a Trapezium under the region key; an index outside caliPoints throws
        /// IndexOutOfRangeException.
        /// </summary>
        public Dictionary<int, Trapezium> defineRegions(CaliPoint[,] caliPoints, Dictionary<int, Point[]> regionPoints)
        {

            Dictionary<int, Trapezium> dictRegions = new Dictionary<int, Trapezium>();

            foreach (KeyValuePair<int, Point[]> kp in regionPoints)
            {
                PointF TL = caliPoints[kp.Value[0].X, kp.Value[0].Y].TouchLoc;
                PointF TR = caliPoints[kp.Value[1].X, kp.Value[1].Y].TouchLoc;
                PointF BL = caliPoints[kp.Value[2].X, kp.Value[2].Y].TouchLoc;
                PointF BR = caliPoints[kp.Value[3].X, kp.Value[3].Y].TouchLoc;

                dictRegions.Add(kp.Key, new Trapezium(TL, TR, BL, BR));

            }

            return dictRegions;
        }

        /// <summary>
        /// Forwards the message only when a Logger has been set, so logging is optional.
        /// </summary>
        void log(string msg)
        {
            if (this.Logger != null) {
                this.Logger(msg);
            }
        }
        

        public Action<string> Logger { get; set; }

        /// <summary>
        /// Only affects strokes begun afterwards, since Touchdown copies the mode.
        /// </summary>
        private void enableSmoothToolStripMenuItem_CheckStateChanged(object sender, EventArgs e)
        {

            _smoothing_mode = (enableSmoothToolStripMenuItem.Checked ? SmoothingMode.HighQuality : SmoothingMode.HighSpeed);
        }

        private void enableEnhancedSmoothingToolStripMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            _enhance_smoothing_mode = enableEnhancedSmoothingToolStripMenuItem.Checked;
        }

        /// <summary>
        /// The selected item is one of the ints added in Load, parsed back from its text; for
        /// example, item 5 sets the width to 5 and the label to "Pen Width = 5".
        /// </summary>
        private void toolStripcboPenWidth_SelectedIndexChanged(object sender, EventArgs e)
        {

            this._pen_width = Int32.Parse(toolStripcboPenWidth.SelectedItem.ToString());
            this.penWidthToolStripMenuItem.Text = String.Format("Pen Width = {0}",_pen_width);
            


            
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void clearAllStroksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.clearStrokes();
        }

        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Copies a structure's marshalled layout into a managed array through a temporary
        /// unmanaged block of Marshal.SizeOf bytes, which is freed before returning.
        /// </summary>
        private byte[] StructureToByteArray(Object obj)
        {
            int len = Marshal.SizeOf(obj);
            byte[] arr = new byte[len];
            IntPtr ptr = Marshal.AllocHGlobal(len);
            Marshal.StructureToPtr(obj, ptr, true);
            Marshal.Copy(ptr, arr, 0, len);
            Marshal.FreeHGlobal(ptr);
            return arr;
        }

       

        /// <summary>
        /// Builds one CoordinateValue with 18 zeroed rawpoint ints and type 256, and puts the
        /// chosen mode in rawpoint[17]. Its bytes go into unmanaged memory, whose pointer is passed
        /// in a container with size 1 and the first device's path. The block is allocated before
        /// the switch and freed in every branch, including mode 0, which writes nothing.
        /// </summary>
        private void toolStripComboBoxThresholdMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            this._thresholdmode = toolStripComboBoxThresholdMode.SelectedIndex;

            int rec=0;
            

            CoordinateValueContainer container=new CoordinateValueContainer();
           
            // Arrays and loops are sized for one entry; the unmanaged block holds exactly one
            // marshalled CoordinateValue.
            CoordinateValue[] CoordinateBufferstruct = new CoordinateValue[1];    
            int j;
            for (j = 0; j < 1; j++)
            {
                CoordinateBufferstruct[j].rawpoint = new int[18];
            }
            int i,k;
            for (i = 0; i < 1; i++)
            {
                for (k = 0; k < 18; k++)
                {
                    CoordinateBufferstruct[i].rawpoint[k] = 0;
                }
                CoordinateBufferstruct[i].type = 256;         //0x100
            }

            int buffersize = Marshal.SizeOf(typeof(CoordinateValue));
            byte[] rawdatabuffer = new byte[buffersize];
            IntPtr ContainerPtr = Marshal.AllocHGlobal(rawdatabuffer.Length);     
           

            int gg;
            switch (this._thresholdmode)
            {
                case 0:
                    Marshal.FreeHGlobal(ContainerPtr);
                    break;
                case 1:
                    CoordinateBufferstruct[0].rawpoint[17] = 1;
                    CoordinateBufferstruct[0].type = 256;
                   
                    for (gg = 0; gg < 1; ++gg)
                    {
                        byte[] rawdata = StructureToByteArray(CoordinateBufferstruct[gg]);
                        System.Array.Copy(rawdata, 0, rawdatabuffer, (gg) * buffersize, buffersize);
                    }

                    Marshal.Copy(rawdatabuffer, 0, ContainerPtr, rawdatabuffer.Length);

                    container.CoordinateValue = ContainerPtr;
                    container.size = 1;
                    container.devpathstring = this._CurrentDev[0].VendorCMDpathstring;
                    rec = SIS_setCoordinateValue(container);

                    // On failure the combo is reset to 0. That raises this handler again with mode
                    // 0 before the message box appears; the nested call allocates and frees its
                    // own block and sends nothing.
                    if (rec != 0)
                    {
                        this.toolStripComboBoxThresholdMode.SelectedIndex = 0;
                        MessageBox.Show("Write Fail!!, Check USB Connection", "Warning");
                    }
                    else
                    {
                        MessageBox.Show("Mode 1 Write OK");
                    }
                    // Freed only after the native call has returned, so the pointer stays valid
                    // for the whole call.
                    Marshal.FreeHGlobal(ContainerPtr);
                    break;
                case 2:
                    CoordinateBufferstruct[0].rawpoint[17] = 2;
                    CoordinateBufferstruct[0].type = 256;
                   
                    for (gg = 0; gg < 1; ++gg)
                    {
                        byte[] rawdata = StructureToByteArray(CoordinateBufferstruct[gg]);
                        System.Array.Copy(rawdata, 0, rawdatabuffer, (gg) * buffersize, buffersize);
                    }

                    Marshal.Copy(rawdatabuffer, 0, ContainerPtr, rawdatabuffer.Length);

                    container.CoordinateValue = ContainerPtr;
                    container.size = 1;
                    container.devpathstring = this._CurrentDev[0].VendorCMDpathstring;
                    rec = DrawForm.SIS_setCoordinateValue(container);
                    if (rec != 0)
                    {
                        this.toolStripComboBoxThresholdMode.SelectedIndex = 0;
                        MessageBox.Show("Write Fail!!, Check USB Connection", "Warning");
                    }
                    else
                    {
                        MessageBox.Show("Mode 2 Write OK");
                    }
                    Marshal.FreeHGlobal(ContainerPtr);
                    break;
                // Reached for any index other than 0, 1 or 2, such as an extra combo item.
                default:
                    Marshal.FreeHGlobal(ContainerPtr);
                    MessageBox.Show("Mode not define");
                    break;
            }
        }
    }
}
