/*
 * Runs a calibration pass for one or more touch panels, one entry of the monitor map at a time, on
 * a borderless form sized to that monitor. CalitrationParameterInitial moves the form to the
 * monitor at CaliIndex, resets that panel's calibration in the controller, lays out a
 * column-by-row grid of targets and draws the first one. Each touch release from the HID wrapper,
 * or a right click when mouse input is enabled, is scaled to pixels and handed to handleTouchUp,
 * which stores it against the current target and then shows the next one. Once every target has a
 * reading, caliDone rescales the grid into controller units, fits one matrix per grid region and,
 * if AutoWriteMcu is set, writes the results to the device through the native calls.
 * CalibrationSetting and PctResoultion must be set before the form is shown; tip-off mode is
 * requested on load and tip-on mode on close.
 */
namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using System.Threading.Tasks;
    using CoreSHID;

    /// <summary>
    /// Touch input and UI callbacks share the grid and index fields; _isTouchEventInhibit and
    /// _isCaliDone gate handleTouchUp so one reading is processed at a time.
    /// </summary>
    public class CaliForm : Form
    {
        #region 0. external dll function declaration
        //New: CMD driver
        [DllImport("coretronic_sp_88.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_setCoordinateParam(CaliparameterContainer CaliBufferContainer);
        /// <summary>
        /// The container carries a pointer to CoordinateValue records packed back to back, their
        /// count and the target device path.
        /// </summary>
        [DllImport("coretronic_sp_88.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_setCoordinateValue(CoordinateValueContainer CoordinateBufferContainer);
        /// <summary>
        /// Sends a raw command buffer to one device path and fills receivedBuffer;
        /// sisSetTipOnOffMode uses it with SENDBUFFERSIZE and RECVBUFFERSIZE buffers.
        /// </summary>
        [DllImport("coretronic_sp_88.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_BypassCommand(Byte[] sentBuffer, String devPath, Byte[] receivedBuffer);


        #endregion

        #region 1. Constant
        // Touch event code
        internal const int TOUCHEVENTF_MOVE = 0x0001;
        /// <summary>
        /// _hidwin_OnTouch compares Flags with ==, not a bit test, so a point carrying more than
        /// one of these bits takes none of the branches.
        /// </summary>
        internal const int TOUCHEVENTF_DOWN = 0x0002;
        internal const int TOUCHEVENTF_UP = 0x0004;



        //domain of IHV setting
        private const double DOMAINRESOLUTION = 4095;
        private const double DOMAINRESOLUTION_8K = 8191;
        private const double LOGIRESOLUTION4K = 4095;
        /// <summary>
        /// CaliForm_Touchup divides by this for every report resolution other than exactly
        /// DOMAINRESOLUTION.
        /// </summary>
        private const double LOGIRESOLUTION32K = 32767;

        /// <summary>
        /// Sizes of the send and receive buffers handed to SIS_BypassCommand.
        /// </summary>
        private const int SENDBUFFERSIZE = 60;
        private const int RECVBUFFERSIZE = 52;

        /// <summary>
        /// Side of the blue grid square; drawCaliPoints offsets it by 5 so it is centred on the
        /// point.
        /// </summary>
        private const float activeAreaPointsSize = 10;
        /// <summary>
        /// Diameter of the red target circle; drawCaliTargetPoint offsets it by 15 so it is
        /// centred.
        /// </summary>
        private const float calibrationTargetSize = 30;

        //drawing area
        private Graphics _graphDrawingArea;
        /// <summary>
        /// Back buffer that CaliForm_Paint copies to the form; rebuilt at each monitor's size.
        /// </summary>
        private Bitmap _bmpDrawingArea;

        //Calibtaion point index
        private int calibrationIndex;

        //calibration working varible
        CaliSetting _caliSetting;
        /// <summary>
        /// Indexed [column, row]; ScreenLoc is the target in pixels, TouchLoc is filled as each
        /// target is touched.
        /// </summary>
        CaliPoint[,] _caliPoints;
        /// <summary>
        /// Copy of _caliPoints scaled into controller units by domainTransfer; caliDone rebuilds
        /// it.
        /// </summary>
        CaliPoint[,] _sisCaliPoints;

        bool _isTouchEventInhibit, _isCaliDone;
        /// <summary>
        /// Region number to its four corner grid indices; key 0 spans the whole grid.
        /// </summary>
        Dictionary<int, Point[]> _regionPoints;
        /// <summary>
        /// One fitted matrix per region key; rebuilt on every caliDone.
        /// </summary>
        Dictionary<int, double[]> _hMatrixDict;
        /// <summary>
        /// Supplies the type field of each CaliParameter written by sisSetCoordParam.
        /// </summary>
        IAreaNumberGetter _anGetter;

        //touch test suspend time
        private int TouchInhibitDelay = 1000; // variable parameter

        //touch response setting
        myXml _setting;
        /// <summary>
        /// Source of touch events; subscribed in the constructor and unsubscribed in
        /// CaliForm_FormClosing.
        /// </summary>
        CoreSHidWin _hidwin;
        List<ScreenPropertyItem> _CurrentScreen;
        List<Devpathstring> _CurrentDev;
        List<MatchMappping> _CurrentMap;

        int TotalScreenNumber;
        int TotalPCTDevNumber;
        /// <summary>
        /// Index into _CurrentMap of the monitor being calibrated; handleTouchUp advances it.
        /// </summary>
        int CaliIndex;// count for want to Cal mapping monitor       

        private IContainer components;
        private Button button1;
        private Button button2;

        #endregion

        #region Constructor
        /// <summary>
        /// Both totals come from the map list, so one calibration pass runs per map entry;
        /// CalibrationSetting and PctResoultion are assigned later by the caller.
        /// </summary>
        public CaliForm(myXml setting, CoreSHidWin hidwin, List<ScreenPropertyItem> screenlist, List<Devpathstring> devlist, List<MatchMappping> maplist)
        {
            InitializeComponent();
            _CurrentMap = maplist;
            _CurrentScreen = screenlist;
            _CurrentDev = devlist;

            TotalScreenNumber = _CurrentMap.Count;
            TotalPCTDevNumber = _CurrentMap.Count;
            CaliIndex = 0;

            _setting = setting;
            _hidwin = hidwin;
            // CaliForm_FormClosing removes an equal delegate, which detaches this handler.
            _hidwin.OnTouch += new EventHandler<TouchEventArgs>(_hidwin_OnTouch);
            // Milliseconds handleTouchUp waits after a reading before the next target is drawn.
            TouchInhibitDelay = setting.TouchTestDelayMS; // variable parameter
        }
        #endregion

        #region 2. Load Function

        /// <summary>
        /// Asks every device for mode 1 and tells the HID wrapper tip off; a failure only shows a
        /// warning and the form still opens.
        /// </summary>
        private void CaliForm_Load(object sender, EventArgs e)
        {
            //USB通訊：嘗試切換到no tip讀取座標模式
            bool bMode = sisSetTipOnOffMode(1);
            // Called whatever the device command returned.
            _hidwin.tipoff();
            if (!bMode)
            {
                MessageBox.Show("Fail to Switch to Tip Off mode", "Warning");
            }
        }

        /// <summary>
        /// Builds the first monitor's grid once the form is visible; CalibrationSetting must
        /// already be set or the grid cannot be generated.
        /// </summary>
        private void CaliForm_Shown(object sender, EventArgs e)
        {
            CalitrationParameterInitial(CaliIndex);
        }
        #endregion

        #region 3. Touch Event
        /// <summary>
        /// Dispatches each point of the event by its flags; only releases lead to a reading.
        /// </summary>
        private void _hidwin_OnTouch(object sender, TouchEventArgs e)
        {
            foreach (TouchPointDataFormat8byte p in e.Points)
            {
                if (p.Flags == TOUCHEVENTF_DOWN)
                {
                    this.CaliForm_Touchdown(p);
                }
                else if (p.Flags == TOUCHEVENTF_MOVE)
                {
                    this.CaliForm_Touchmove(p);
                }
                else if (p.Flags == TOUCHEVENTF_UP)
                {
                    // CaliIndex is read for each point, so the scale uses the monitor currently
                    // being calibrated.
                    this.CaliForm_Touchup(p, this.CaliIndex);
                }
            }
        }
        /// <summary>
        /// Presses are ignored; only the release position is recorded.
        /// </summary>
        private void CaliForm_Touchdown(TouchPointDataFormat8byte p)
        {
            // NOP
            // remove dependency to SHIDWIN touch.
        }
        /// <summary>
        /// Moves are ignored for the same reason.
        /// </summary>
        private void CaliForm_Touchmove(TouchPointDataFormat8byte p)
        {
            // NOP
            // remove dependency to SHIDWIN touch.
        }

        /// <summary>
        /// Scales a raw report to the monitor's pixels; e.g. with PctResoultion 4095 on a 1920-wide
        /// monitor, TX 2048 gives 2048 / 4095 * 1920 ≈ 960, and with any other resolution TX 16384
        /// / 32767 * 1920 also gives 960.
        /// </summary>
        async private void CaliForm_Touchup(TouchPointDataFormat8byte p, int index)
        {
            // Exact match with 4095 only; any other value, including 8191, takes the 32767 branch.
            if (PctResoultion == DOMAINRESOLUTION)
            {
                p.TX = (int)(p.TX / DOMAINRESOLUTION * _CurrentMap[index].ScreenN.BoundWidth);
                p.TY = (int)(p.TY / DOMAINRESOLUTION * _CurrentMap[index].ScreenN.BoundHeight);
            }
            else
            {
                p.TX = (int)(p.TX / LOGIRESOLUTION32K * _CurrentMap[index].ScreenN.BoundWidth);
                p.TY = (int)(p.TY / LOGIRESOLUTION32K * _CurrentMap[index].ScreenN.BoundHeight);
            }
            // Touch and mouse input meet here and share the same gating.
            await handleTouchUp(p.TX, p.TY);
        }
        #endregion

        #region 4. Paint Mehtod
        /// <summary>
        /// Nothing is painted until CalitrationParameterInitial has created the bitmap.
        /// </summary>
        private void CaliForm_Paint(object sender, PaintEventArgs e)
        {
            if (_bmpDrawingArea != null)
                e.Graphics.DrawImage(_bmpDrawingArea, 0, 0);
        }
        #endregion

        #region 5. Key/Mouse Event Handler

        /// <summary>
        /// A right click stands in for a touch when EnableMouse is set; mouse positions are already
        /// client pixels, so no scaling is applied.
        /// </summary>
        async private void CaliForm_MouseUp(object sender, MouseEventArgs e)
        {
            // Mouse click event is enabled by configuration.
            // Add support for mouse right-button click simulation
            if (!_setting.EnableMouse)
                return;
            if (e.Button != System.Windows.Forms.MouseButtons.Right)
                return;    
            await handleTouchUp(e.X, e.Y);
        }


        /// <summary>
        /// Records one reading for the current target, draws it, then either finishes the monitor
        /// or waits TouchInhibitDelay and draws the next target.
        /// </summary>
        async private Task handleTouchUp(float x, float y)
        {
            if (_isCaliDone) return; // 如果已經Cali完, 不要在做任何動作.
            if (_isTouchEventInhibit) return; // 1.當Cali結束動作時, 不再進行任何Touch UP的動作. 2.當Cali動作結束時會清圖, 要啟動Touch Event Timer

            // Set before any await, so further releases during the delay or the final computation
            // return at once.
            _isTouchEventInhibit = true;
            //draw up point on the screen
            int colCnt = _caliPoints.GetLength(0);
            // Targets run down each column before moving to the next; with 3 rows, index 4 is
            // column 1, row 1.
            int rowCnt = _caliPoints.GetLength(1);
            Point cPoint = getLocFromIndex(calibrationIndex, colCnt, rowCnt);
            // The reading is stored in pixels; caliDone converts it to controller units later.
            _caliPoints[cPoint.X, cPoint.Y].TouchLoc = new PointF(x, y);
            _caliPoints[cPoint.X, cPoint.Y].IsCalibrated = true;
            // Invoke runs the drawing on the form's thread, which owns the bitmap's Graphics.
            this.Invoke(new MethodInvoker(delegate()
            {
                this.drawCaliedPoint(_caliPoints, calibrationIndex);
            }));
            this.log(string.Format("Point [{0}, {1}], screen point = ({2}, {3}), \ttouch point = ({4}, {5})\r\n",
                    cPoint.X,
                    cPoint.Y,
                    _caliPoints[cPoint.X, cPoint.Y].ScreenLoc.X,
                    _caliPoints[cPoint.X, cPoint.Y].ScreenLoc.Y,
                    _caliPoints[cPoint.X, cPoint.Y].TouchLoc.X,
                    _caliPoints[cPoint.X, cPoint.Y].TouchLoc.Y
            ));
            //update calibration index
            calibrationIndex++;
            //finished all points calibration
            if (calibrationIndex == (colCnt * rowCnt))
            {
                // Keeps the finished grid closed to further readings while caliDone runs on a
                // worker thread.
                _isCaliDone = true;
                // calibration is done.
                await Task.Run(() => { caliDone(); });

                this.clearStrokes();
                // After the last map entry the form closes, which also runs the tip-on restore in
                // CaliForm_FormClosing.
                if (this.CaliIndex + 1 == _CurrentMap.Count)
                {
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.Close();
                    }));
                    return;
                }

                // Resets the state for the next monitor once CalitrationParameterInitial has
                // rebuilt the grid and started again at target 0, so no touch comes in between.
                this.CaliIndex++;
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.CalitrationParameterInitial(this.CaliIndex);
                }));
                // Flags are cleared only after the next grid is in place, so the next release
                // lands on target 0 of the new monitor.
                _isCaliDone = false;
                _isTouchEventInhibit = false;
                return;
            }
            else
            {
                // 延遲吸收
                await Task.Run(() => { System.Threading.Thread.Sleep(this.TouchInhibitDelay); }); // variable parameter
                //draw target position
                this.Invoke(new MethodInvoker(delegate()
                {
                    // calibrationIndex was already advanced, so this draws the next target.
                    this.drawCaliTargetPoint(_caliPoints, calibrationIndex);
                }));
                // Opens input again only after the delay and the redraw.
                _isTouchEventInhibit = false;
            }

        }
        #endregion

        #region 6. Finish Calibration
        /// <summary>
        /// Also reached from the hidden finish button with whatever readings exist. Ratios map
        /// pixel 0 to 0 and the last pixel to PctResoultion; e.g. 4095 / (1920 - 1) ≈ 2.1339, so
        /// pixel 1919 becomes 4095.
        /// </summary>
        private void caliDone()
        {
            double xRatio = PctResoultion / (this.Width - 1);
            double yRatio = PctResoultion / (this.Height - 1);

            this.log(string.Format("Report resolution {0} , ratio X={1}, Y={2}\r\n",
                PctResoultion, xRatio, yRatio));

            //transfer touch location in screen coordinate system to sis coordinate system
            _sisCaliPoints = domainTransfer(_caliPoints, xRatio, yRatio);
            //find  mapping matrix
            _hMatrixDict = new Dictionary<int, double[]>();
            // Runs for every region, including key 0 over the whole grid.
            foreach (KeyValuePair<int, Point[]> region in _regionPoints)
            {
                // Corner order follows mapRegionPoints: (X,Y), (X,Y+1), (X+1,Y+1), (X+1,Y); source
                // and destination hold screen and touch positions of the same corners.
                PointF[] srcPoints = new PointF[4];
                PointF[] dstPoints = new PointF[4];
                for (int i = 0; i < 4; i++)
                {
                    srcPoints[i] = _sisCaliPoints[region.Value[i].X, region.Value[i].Y].ScreenLoc;
                    dstPoints[i] = _sisCaliPoints[region.Value[i].X, region.Value[i].Y].TouchLoc;
                }
                log("\r\n");
                log(string.Format("Region {0} : {1} {2} {3} {4}\r\n",
                    region.Key, region.Value[0], region.Value[1], region.Value[2], region.Value[3]));
                double[] h = Helper.FindTMatrix(srcPoints, dstPoints);

                //debug h matrix
                StringBuilder sb = new StringBuilder();
                foreach (double e in h)
                {
                    sb.AppendFormat("{0}\t", e);
                }
                log(string.Format("{0}\r\n", sb.ToString()));
                //debug h matrix


                _hMatrixDict.Add(region.Key, h);
            }

            //write hardware MCU
            if (_setting.AutoWriteMcu)
            {
                // MODE: set coordinate value
                if (_caliSetting.IsSisSetValue)
                {
                    // Raw grid values go out before the fitted parameters, both to the device
                    // matched to the current map entry.
                    sisSetCoordValue(_sisCaliPoints, this.CaliIndex);
                }
                sisSetCoordParam(this.CaliIndex);
            }
        }
        #endregion

        #region 7. Properties
        /// <summary>
        /// Setting this builds the region map and creates the area getter by class name; an unknown
        /// name throws before the getter is replaced.
        /// </summary>
        public CaliSetting CalibrationSetting
        {
            get { return _caliSetting; }
            set
            {
                _caliSetting = value;
                _regionPoints = mapRegionPoints(_caliSetting);
                Type anType = Helper.FindClassOfInterface<IAreaNumberGetter>(_caliSetting.AreaGetterClassName);
                if (anType == null)
                {
                    throw new Exception("AreaGetterClassName not found!!");
                }
                _anGetter = (IAreaNumberGetter)Activator.CreateInstance(anType);
            }
        }

        public CaliPoint[,] CaliPoints
        {
            get { return _caliPoints; }
        }

        public Dictionary<int, Point[]> RegionPoints
        {
            get { return _regionPoints; }
        }

        /// <summary>
        /// Must be set by the caller; 4095 selects the 4K scaling in CaliForm_Touchup, and it is
        /// the numerator of the ratios in caliDone.
        /// </summary>
        public double PctResoultion { get; set; }
        #endregion

        #region 8. private methods

        /// <summary>
        /// RegionMap[Y][X] names the region of each grid cell; its corners are grid indices. With
        /// {{1,2},{3,4}}, region 2 gets (1,0),(1,1),(2,1),(2,0), and the grid needs 3 columns and 3
        /// rows of points.
        /// </summary>
        private Dictionary<int, Point[]> mapRegionPoints(CaliSetting setting)
        {
            Dictionary<int, Point[]> dict = new Dictionary<int, Point[]>();
            //column [X]
            //row [Y]
            for (int Y = 0; Y < setting.RegionMap.Length; Y++)
            {
                for (int X = 0; X < setting.RegionMap[Y].Length; X++)
                {
                    Point p1 = new Point(X, Y);
                    Point p2 = new Point(X, Y + 1);

                    Point p3 = new Point(X + 1, Y + 1);
                    Point p4 = new Point(X + 1, Y);

                    // A repeated region number, or a 0 in RegionMap, makes Add throw
                    // ArgumentException.
                    dict.Add(setting.RegionMap[Y][X], new Point[] { p1, p2, p3, p4 });
                }
            }

            //index 0 is for normal screen display
            Point s1 = new Point(0, 0);
            // Region 0 takes its width from the first row of RegionMap.
            Point s2 = new Point(0, setting.RegionMap.Length);

            Point s3 = new Point(setting.RegionMap[0].Length, setting.RegionMap.Length);
            Point s4 = new Point(setting.RegionMap[0].Length, 0);
            dict.Add(0, new Point[] { s1, s2, s3, s4 });
            return dict;
        }
        #endregion
        #region 9.  Button Callback
        /// <summary>
        /// Hidden by the designer; closing still runs the tip-on restore.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // cancel calibration

            this.Close();
        }

        /// <summary>
        /// Hidden by the designer; runs the fit and write on the current readings.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            // finish calibration
            caliDone();
        }
        #endregion
        #region 10. SIS Sending
        /// <summary>
        /// Copies a structure's marshalled layout into a managed byte array through a temporary
        /// unmanaged buffer, so records can be packed into one block.
        /// </summary>
        private byte[] StructureToByteArray(object obj)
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
        /// Writes a single identity parameter (Ax and By 1, all else 0, type 2) to the device
        /// matched to the map entry; returns false at once when no device is listed.
        /// </summary>
        private bool sisResetCaliMcu(int index)
        {
            if (_CurrentDev.Count == 0)
            {
                return false;
            }

            //Reset calibration in MCU

            CaliParameter[] aryResetSet = new CaliParameter[1];
            aryResetSet[0].Ax = 1;
            aryResetSet[0].Bx = 0;
            aryResetSet[0].Dx = 0;
            aryResetSet[0].Ay = 0;
            aryResetSet[0].By = 1;
            aryResetSet[0].Dy = 0;
            aryResetSet[0].type = 2;
            aryResetSet[0].R1 = 0;
            aryResetSet[0].R2 = 0;
            CaliparameterContainer contResetset;
            contResetset = new CaliparameterContainer();


            // calculate the length of a calibration parameter
            int paramSize = Marshal.SizeOf(typeof(CaliParameter));
            byte[] fullBuffer = new byte[paramSize];
            IntPtr resetPtr = Marshal.AllocHGlobal(fullBuffer.Length);

            for (int i = 0; i < 1; i++)
            {
                // set next buffer
                byte[] arr = StructureToByteArray(aryResetSet[i]);

                Array.Copy(arr, 0, fullBuffer, i * paramSize, paramSize);
            }
            Marshal.Copy(fullBuffer, 0, resetPtr, fullBuffer.Length);
            contResetset.CaliParameter = resetPtr;
            contResetset.size = 1;



            //use multi-monitor for setting cordinator parameter
            for (int iDev = 0; iDev < _CurrentDev.Count; iDev++)
            {
                // The map entry is matched by its touch path, and the vendor command path of that
                // device is used for the write.
                if (_CurrentMap[index].TouchPathString == _CurrentDev[iDev].TouchScreenpathstring)
                {
                    contResetset.devpathstring = _CurrentDev[iDev].VendorCMDpathstring;
                    break;
                }
            }
            //****************************************************************

            bool resultReturn = SIS_setCoordinateParam(contResetset) == 0;

            // The unmanaged block is freed as soon as the native call returns.
            Marshal.FreeHGlobal(resetPtr);

            return resultReturn;

        }
        /// <summary>
        /// Flattens every TouchLoc, column by column, into x,y pairs and sends them in records of
        /// nine points (18 values). A 6x3 grid gives 18 points and two records typed 1 and 2; a 4x4
        /// grid gives 16 points, and the integer division sends only the first nine.
        /// </summary>
        private bool sisSetCoordValue(CaliPoint[,] points, int index)
        {
            int colCnt = points.GetLength(0);
            int rowCnt = points.GetLength(1);

            int num = colCnt * rowCnt;
            Int32[] aryValue = new Int32[num * 2]; // 每個點要有 (x, y)為兩維
            int count = 0;
            for (int colIndex = 0; colIndex < colCnt; colIndex++)
            {
                for (int rowIndex = 0; rowIndex < rowCnt; rowIndex++)
                {
                    aryValue[count++] = (int)points[colIndex, rowIndex].TouchLoc.X;
                    aryValue[count++] = (int)points[colIndex, rowIndex].TouchLoc.Y;
                }
            }

            // Record types are numbered 1 to num / 9 in order.
            int[] aryType = new int[num / 9];
            for (int i = 0; i < aryType.Length; i++)
            {
                aryType[i] = i + 1;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("Set Coord type=");
            foreach (int ele in aryType)
            {
                sb.AppendFormat("{0} ", ele);
            }
            sb.Append("value=");
            foreach (int ele in aryValue)
            {
                sb.AppendFormat("{0} ", ele);
            }
            sb.AppendLine();
            log("\r\n");
            log(sb.ToString());


            // calculate the length of a calibration parameter
            int paramSize = Marshal.SizeOf(typeof(CoordinateValue));
            byte[] fullBuffer = new byte[paramSize * (num / 9)];
            IntPtr ptr = Marshal.AllocHGlobal(fullBuffer.Length);

            CoordinateValueContainer CoordinateValueCont;
            CoordinateValueCont = new CoordinateValueContainer();

            CoordinateValue[] aryCoordValue = new CoordinateValue[num / 9];
            for (int i = 0; i < aryCoordValue.Length; i++) //九個點為一組對外部作QCHT function, 所以長度是(column * rows) / 9
            {
                aryCoordValue[i].rawpoint = new Int32[18];
            }

            for (int i = 0; i < aryCoordValue.Length; i++)
            {
                for (int n = 0; n < 18; n++) //每組有九個座標，總共18個數據
                {
                    // Record i takes values i * 18 to i * 18 + 17, which is points 9i to 9i + 8 in
                    // the column-major order above.
                    aryCoordValue[i].rawpoint[n] = aryValue[i * 18 + n];
                }
                aryCoordValue[i].type = aryType[i];
            }

            for (int i = 0; i < num / 9; i++)
            {
                // set next buffer
                byte[] arr = StructureToByteArray(aryCoordValue[i]);

                Array.Copy(arr, 0, fullBuffer, i * paramSize, paramSize);
            }
            Marshal.Copy(fullBuffer, 0, ptr, fullBuffer.Length);
            CoordinateValueCont.CoordinateValue = ptr;
            // size counts records, not bytes.
            CoordinateValueCont.size = num / 9;

            //use multi-monitor for setting cordinator parameter
            for (int iDev = 0; iDev < _CurrentDev.Count; iDev++)
            {
                if (_CurrentMap[index].TouchPathString == _CurrentDev[iDev].TouchScreenpathstring)
                {
                    CoordinateValueCont.devpathstring = _CurrentDev[iDev].VendorCMDpathstring;
                    break;
                }
            }
            //****************************************************************

            bool resultSetValue = SIS_setCoordinateValue(CoordinateValueCont) == 0;

            Marshal.FreeHGlobal(ptr);
            return resultSetValue;
        }

        /// <summary>
        /// Converts the matrices of regions 1 to Count - 1 into CaliParameters; region 0 is not
        /// sent. Regions must be numbered without gaps, since the dictionary indexer throws for a
        /// missing key.
        /// </summary>
        private bool sisSetCoordParam(int index)
        {
            int mapLength = _hMatrixDict.Count() - 1;
            CaliParameter[] caliParams = new CaliParameter[mapLength];
            // Each fitted matrix is read as 16 values; only indices 0, 1, 3, 4, 5, 7, 12, 13 and
            // 15 are used.
            double[] h = new double[16];
            for (int k = 0; k < mapLength; k++)
            {
                double[] hm = _hMatrixDict[k + 1];
                if (hm == null)
                {
                    throw new Exception("block index not found!!! Should check setting file.");
                }

                for (int i = 0; i < 16; ++i)
                {
                    h[i] = hm[i];
                }

                double Ax;
                double Ay;
                double Bx;
                double By;
                double Dx;
                double Dy;
                double R1;
                double R2;

                // Values are divided by h[15] when it is non-zero; e.g. h[15] = 2 and h[0] = 4
                // gives Ax = 2. A zero h[15] leaves them unscaled.
                double s = h[15];
                if (s != 0)
                {
                    Ax = h[0] / s;
                    Bx = h[4] / s;
                    Dx = h[12] / s;
                    Ay = h[1] / s;
                    By = h[5] / s;
                    Dy = h[13] / s;
                    R1 = h[3] / s;
                    R2 = h[7] / s;
                }
                else
                {
                    Ax = h[0];
                    Bx = h[4];
                    Dx = h[12];
                    Ay = h[1];
                    By = h[5];
                    Dy = h[13];
                    R1 = h[3];
                    R2 = h[7];
                }

                caliParams[k].Ax = Ax;
                caliParams[k].Bx = Bx;
                caliParams[k].Dx = Dx;

                caliParams[k].Ay = Ay;
                caliParams[k].By = By;
                caliParams[k].Dy = Dy;
                // The type is chosen by the area getter from the region number and the number of
                // regions sent.
                caliParams[k].type = _anGetter.GetNumber(k + 1, mapLength);
                caliParams[k].R1 = R1;
                caliParams[k].R2 = R2;
            }

            log("\r\n");
            log(dumpParamArray(caliParams));

            CaliparameterContainer CaliBufferContainer;
            CaliBufferContainer = new CaliparameterContainer();

            // calculate the length of a calibration parameter
            int paramSize = Marshal.SizeOf(typeof(CaliParameter));
            byte[] fullBuffer = new byte[paramSize * mapLength];
            IntPtr ptr = Marshal.AllocHGlobal(mapLength * fullBuffer.Length);

            for (int i = 0; i < mapLength; i++)
            {
                // set next buffer
                byte[] arr = StructureToByteArray(caliParams[i]);

                Array.Copy(arr, 0, fullBuffer, i * paramSize, paramSize);
            }
            Marshal.Copy(fullBuffer, 0, ptr, fullBuffer.Length);
            CaliBufferContainer.CaliParameter = ptr;
            // size counts CaliParameter records, one per region sent.
            CaliBufferContainer.size = mapLength;

            //use multi-monitor for setting cordinator parameter
            for (int iDev = 0; iDev < _CurrentDev.Count; iDev++)
            {
                if (_CurrentMap[index].TouchPathString == _CurrentDev[iDev].TouchScreenpathstring)
                {
                    CaliBufferContainer.devpathstring = _CurrentDev[iDev].VendorCMDpathstring;
                    break;
                }
            }
            //****************************************************************



            bool result = SIS_setCoordinateParam(CaliBufferContainer) == 0;

            Marshal.FreeHGlobal(ptr);

            // The logged PASS or FAIL is the same result returned to caliDone.
            this.log(string.Format("Set Coordinate Parameter {0}\r\n",
                (result) ? "PASS" : "FAIL"));
            return result;


        }

        /// <summary>
        /// Sends a 5-byte command (ID 1, enable 1, two zero bytes, then mode) to every listed
        /// device in order and stops at the first failure; with no devices it returns false. Load
        /// passes 1 and closing passes 0.
        /// </summary>
        private bool sisSetTipOnOffMode(byte mode)
        {
            bool bResult = false;
            byte[] myoutputBuffer = new byte[SENDBUFFERSIZE];
            byte[] tipReceivedBuffer = new byte[RECVBUFFERSIZE];
            for (int a = 0; a < SENDBUFFERSIZE; a++)
            {
                myoutputBuffer[a] = 0x00;
            }
            for (int a = 0; a < RECVBUFFERSIZE; a++)
            {
                tipReceivedBuffer[a] = 0x00;
            }
            myoutputBuffer[0] = 1;//ID
            myoutputBuffer[1] = 1;//enable
            myoutputBuffer[2] = 0;//high byte
            myoutputBuffer[3] = 0;//low bybte
            myoutputBuffer[4] = mode;//mode

            for (int iDev = 0; iDev < _CurrentDev.Count; iDev++)
            {

                string devicePath = _CurrentDev[iDev].VendorCMDpathstring;
                // Any non-zero return counts as failure for that device.
                bResult = (SIS_BypassCommand(myoutputBuffer, devicePath, tipReceivedBuffer) == 0);
                if (!bResult)
                {
                    return bResult;
                }
            }

            return bResult;
        }
        #endregion

        #region 11. Calibration Point and Drawing

        /// <summary>
        /// Positions add up spacing ratios of the form's size; with ColSpacingRatio {0.1, 0.4, 0.4}
        /// and width 1000, columns sit at 100, 500 and 900. Each ratio array needs at least as many
        /// entries as points on that axis.
        /// </summary>
        private CaliPoint[,] generateCaliPtsLocaiton(CaliSetting set, int width, int height)
        {
            CaliPoint[,] points = new CaliPoint[set.ColPointCnt, set.RowPointCnt];
            float posX = 0, posY = 0;
            for (int col = 0; col < set.ColPointCnt; ++col)
            {
                posX = posX + set.ColSpacingRatio[col] * this.Width;
                posY = 0;
                for (int row = 0; row < set.RowPointCnt; ++row)
                {
                    posY = posY + set.RowSpacingRatio[row] * this.Height;
                    CaliPoint cp = new CaliPoint();
                    cp.ScreenLoc = new PointF(posX, posY);
                    points[col, row] = cp;
                }
            }
            return points;
        }

        /// <summary>
        /// Clears the back buffer, draws a square per point and a grey line to its right and lower
        /// neighbours, which outlines the region cells.
        /// </summary>
        private void drawCaliPoints(CaliPoint[,] points, int lineWidth)
        {
            // clear backbuffer
            this._graphDrawingArea.Clear(this.BackColor);
            // draw target position
            for (int i = 0; i < points.GetLength(0); ++i)
            {
                for (int j = 0; j < points.GetLength(1); ++j)
                {
                    this._graphDrawingArea.DrawRectangle(new Pen(Color.Blue, lineWidth), points[i, j].ScreenLoc.X - 5, points[i, j].ScreenLoc.Y - 5, activeAreaPointsSize, activeAreaPointsSize);

                    if (i < (points.GetLength(0) - 1))
                        this._graphDrawingArea.DrawLine(new Pen(Color.Gray, 1), points[i, j].ScreenLoc, points[i + 1, j].ScreenLoc);
                    if (j < (points.GetLength(1) - 1))
                        this._graphDrawingArea.DrawLine(new Pen(Color.Gray, 1), points[i, j].ScreenLoc, points[i, j + 1].ScreenLoc);
                }
            }

            // refresh to paint
            this.Invalidate();
        }
        #endregion

        #region 12. Calibration Marker Drawing
        /// <summary>
        /// Marks one target as done with a 34-pixel green disc centred on it.
        /// </summary>
        private void drawCaliedPoint(CaliPoint[,] points, int index)
        {
            Point cp = getLocFromIndex(index, points.GetLength(0), points.GetLength(1));
            float width = 34;
            this._graphDrawingArea.FillEllipse(new SolidBrush(Color.LightGreen), new RectangleF(points[cp.X, cp.Y].ScreenLoc.X - width / 2, points[cp.X, cp.Y].ScreenLoc.Y - width / 2, width, width));

            this.Invalidate();
        }
        /// <summary>
        /// Redraws every target whose IsCalibrated is set.
        /// </summary>
        private void drawCaliedPoint(CaliPoint[,] points)
        {
            float width = 34;
            for (int i = 0; i < points.GetLength(0); i++)
            {
                for (int j = 0; j < points.GetLength(1); j++)
                {
                    if (points[i, j].IsCalibrated)
                    {
                        this._graphDrawingArea.FillEllipse(new SolidBrush(Color.LightGreen), new RectangleF(points[i, j].ScreenLoc.X - width / 2, points[i, j].ScreenLoc.Y - width / 2, width, width));
                    }
                }
            }
            this.Invalidate();
        }

        /// <summary>
        /// Draws a 30-pixel red circle and cross centred on the target at the given sequence index.
        /// </summary>
        private void drawCaliTargetPoint(CaliPoint[,] points, int index)
        {
            //draw current point
            Point cp = getLocFromIndex(index, points.GetLength(0), points.GetLength(1));
            this._graphDrawingArea.DrawEllipse(new Pen(Color.Red, 1), new RectangleF(points[cp.X, cp.Y].ScreenLoc.X - 15, points[cp.X, cp.Y].ScreenLoc.Y - 15, calibrationTargetSize, calibrationTargetSize));
            this._graphDrawingArea.DrawLine(new Pen(Color.Red, 1), new PointF(points[cp.X, cp.Y].ScreenLoc.X - 15, points[cp.X, cp.Y].ScreenLoc.Y), new PointF(points[cp.X, cp.Y].ScreenLoc.X + 15, points[cp.X, cp.Y].ScreenLoc.Y));
            this._graphDrawingArea.DrawLine(new Pen(Color.Red, 1), new PointF(points[cp.X, cp.Y].ScreenLoc.X, points[cp.X, cp.Y].ScreenLoc.Y - 15), new PointF(points[cp.X, cp.Y].ScreenLoc.X, points[cp.X, cp.Y].ScreenLoc.Y + 15));
            // refresh to paint
            this.Invalidate();
        }

        /// <summary>
        /// Inverse of the column-major order used by handleTouchUp: index = column * rowCnt + row,
        /// so index 7 with 3 rows is (2, 1).
        /// </summary>
        private static Point getLocFromIndex(int index, int colCnt, int rowCnt)
        {
            int colIndex = index / rowCnt;
            int rowIndex = index % rowCnt;
            return new Point(colIndex, rowIndex);
        }
        #endregion

        #region 13. Helpers
        /// <summary>
        /// Returns a new grid; the source grid keeps its pixel values.
        /// </summary>
        private static CaliPoint[,] domainTransfer(CaliPoint[,] src, double xRatio, double yRatio)
        {
            int colCnt = src.GetLength(0);
            int rowCnt = src.GetLength(1);
            CaliPoint[,] dest = new CaliPoint[colCnt, rowCnt];
            for (int i = 0; i < colCnt; ++i)
            {
                for (int j = 0; j < rowCnt; ++j)
                {
                    CaliPoint temp = new CaliPoint();
                    temp.ScreenLoc = new PointF((float)(src[i, j].ScreenLoc.X * xRatio), (float)(src[i, j].ScreenLoc.Y * yRatio));
                    temp.TouchLoc = new PointF((float)(src[i, j].TouchLoc.X * xRatio), (float)(src[i, j].TouchLoc.Y * yRatio));
                    dest[i, j] = temp;
                }
            }
            return dest;
        }

        /// <summary>
        /// GetLength(0) on a jagged array gives the number of rows; each row may have its own
        /// length.
        /// </summary>
        private void dumpMultiMatrix(double[][] matrix)
        {
            int dimSub = matrix.GetLength(0);

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Dump matrix");
            for (int i = 0; i < dimSub; ++i)
            {
                int dimMain = matrix[i].Length;
                for (int j = 0; j < dimMain; ++j)
                {
                    sb.AppendFormat("{0}\t", matrix[i][j]);
                }
                sb.AppendLine();
            }

            log(sb.ToString());
        }

        /// <summary>
        /// Each line comes from CaliParameter.ToString.
        /// </summary>
        private string dumpParamArray(CaliParameter[] param)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Dump parameter");
            for (int i = 0; i < param.Length; ++i)
            {
                sb.AppendLine(param[i].ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Does nothing when Logger is unset; caliDone runs inside Task.Run, so Logger can be
        /// called off the UI thread.
        /// </summary>
        private void log(string msg)
        {
            if (Logger != null)
                Logger(msg);
        }
        public Action<string> Logger { get; set; }

        /// <summary>
        /// Moves and resizes the form to the monitor, recreates the back buffer at that size,
        /// resets the matched device, regenerates the grid from CalibrationSetting and draws it
        /// with target 0.
        /// </summary>
        private void CalitrationParameterInitial(int index)
        {
            WindowsAPI.MoveWindowToMonitor.Run(this, _CurrentMap[index].ScreenN);
            this.Width = (int)_CurrentMap[index].ScreenN.BoundWidth;
            // The size must be set before the bitmap and the grid, both of which read Width and
            // Height.
            this.Height = (int)_CurrentMap[index].ScreenN.BoundHeight;
            //prepare drawing graphics
            if (_graphDrawingArea != null)
                _graphDrawingArea.Dispose();
            if (_bmpDrawingArea != null)
                _bmpDrawingArea.Dispose();
            // A new bitmap is needed because each monitor can have a different size.
            _bmpDrawingArea = new Bitmap(this.Width, this.Height);
            _graphDrawingArea = Graphics.FromImage(_bmpDrawingArea);

            //MCU Reset calibration parmeter
            bool result = this.sisResetCaliMcu(index);
            log(string.Format("Reset mcu {0}.\r\n", result ? "PASS" : "FAIL"));

            // A failed reset only warns; the grid is still drawn and the pass continues.
            if (!result)
            {
                MessageBox.Show("USB Write Fail", "Warning");
            }

            //init calibration working parameter
            calibrationIndex = 0;

            //init cali points
            _caliPoints = this.generateCaliPtsLocaiton(_caliSetting, this.Width, this.Height);

            //drawing points
            this.drawCaliPoints(_caliPoints, 1);
            //draw target 0
            this.drawCaliTargetPoint(_caliPoints, calibrationIndex);


            log(string.Format("Do {0} calibration.\r\n", _caliSetting.ShowString));
            log(string.Format("Screen resolution {0}x{1}\r\n", this.Width, this.Height));
        }

        /// <summary>
        /// Escape closes the form at any point; CaliForm_FormClosing then restores tip-on mode.
        /// </summary>
        private void CaliForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                this.Close();
        }

        /// <summary>
        /// Wipes the back buffer; called once a monitor's grid is complete.
        /// </summary>
        private void clearStrokes()
        {
            this._graphDrawingArea.Clear(this.BackColor);
            // refresh to paint
            this.Invalidate();
        }
        #endregion

        /// <summary>
        /// Detaches the touch handler first so no reading arrives during shutdown, then restores
        /// tip on in the wrapper and mode 0 on every device, warning on failure.
        /// </summary>
        private void CaliForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            _hidwin.OnTouch -= new EventHandler<TouchEventArgs>(_hidwin_OnTouch);
            _hidwin.tipon();

            //USB通訊：嘗試切換到tip讀取座標模式
            bool bMode = sisSetTipOnOffMode(0);
            if (!bMode)
            {
                MessageBox.Show("Fail to Switch to Tip On mode", "Warning");
            }
        }

        #region Designer
        /// <summary>
        /// Disposes only the designer's component container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both buttons start hidden; the form is borderless and its initial size is replaced by
        /// each monitor's size in CalitrationParameterInitial.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(27, 12);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(27, 42);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // CaliForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(564, 387);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CaliForm";
            this.Text = "CaliForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CaliForm_FormClosing);
            this.Load += new System.EventHandler(this.CaliForm_Load);
            this.Shown += new System.EventHandler(this.CaliForm_Shown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CaliForm_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CaliForm_KeyDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CaliForm_MouseUp);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
