/*
 * Runs a touch calibration over one or more screens, each paired in _CurrentMap with a touch
 * device. On load, a long-running task resets each device's calibration to identity and sends a
 * tip mode command, then shows the target grid. Until that task ends, _doinit makes the form
 * ignore touch input and Escape. Touch moves from the current screen's device are scaled to
 * pixels, and 100 moves in one hold record the next grid point and advance the on-screen target.
 * When a screen's grid is full, caliDone fits a matrix per region from screen to touch locations
 * and can write it to the device. The form then moves to the next screen, or shows a result dialog
 * and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Media;
using System.Threading.Tasks;
using Microsoft.Win32;
using CoreSHID;
using pctdemo;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public class QuavadexCaliForm : Form
    {
        /// <summary>
        /// Only stores the lists and settings. The calibration grid is built in Load from
        /// CalibrationSetting, which must therefore be set between construction and showing the
        /// form.
        /// </summary>
        public QuavadexCaliForm(myXml setting, CoreSHidWin hidwin, List<ScreenPropertyItem> screenlist, List<Devpathstring> devlist , List<MatchMappping> maplist)
        {
            InitializeComponent();
            _CurrentMap = maplist;
            _CurrentScreen = screenlist;
            _CurrentDev = devlist;
            TotalScreenNumber = _CurrentMap.Count;
            TotalPCTDevNumber = _CurrentMap.Count;
            CaliIndex = 0;
            CalibrateState = 0;
            _setting = setting;
            _hidwin = hidwin;
            // The first placement comes from screenlist[0]; later screens take their bounds from
            // _CurrentMap[index].ScreenN instead.
            this.Width = (int)screenlist[CaliIndex].BoundWidth;
            this.Height = (int)screenlist[CaliIndex].BoundHeight;
            this.Left = (int)screenlist[CaliIndex].BoundLeft;
            this.Top = (int)screenlist[CaliIndex].BoundTop;

            CalibrationDone = 0;
            // Subscribed now, but _hidwin_OnTouch drops every event while _doinit is still true.
            _hidwin.OnTouch += _hidwin_OnTouch;

            TouchInhibitDelay = setting.TouchTestDelayMS;
            _calipos = new List<Point>();
        }

        /// <summary>
        /// Flag values compared for exact equality in _hidwin_OnTouch, so a point whose Flags
        /// combine several bits matches none of them.
        /// </summary>
        internal const int TOUCHEVENTF_MOVE = 0x0001;
        internal const int TOUCHEVENTF_DOWN = 0x0002;
        internal const int TOUCHEVENTF_UP = 0x0004;

        private Task _initialPCT;

        /// <summary>
        /// Index of the next grid point to fill on the current screen, from 0 up to
        /// ColPointCnt*RowPointCnt; getLocFromIndex turns it into a column and row.
        /// </summary>
        private int calibrationIndex;

        private int TouchInhibitDelay = 1000;

        /// <summary>
        /// Set to 1 only after the last screen's fit has run; it is public so code holding the form
        /// can read it.
        /// </summary>
        public int CalibrationDone;

        /// <summary>
        /// True until the initialPCT task finishes its single pass; while set, touch events and the
        /// Escape key are ignored.
        /// </summary>
        private bool _doinit = true;


        /// <summary>
        /// A PctResoultion equal to DOMAINRESOLUTION selects the 4095 scale when raw touch values
        /// become pixels; any other value uses LOGIRESOLUTION32K.
        /// </summary>
        private const double DOMAINRESOLUTION = 4095.0;
        private const double DOMAINRESOLUTION_8K = 8191.0;
        private const double LOGIRESOLUTION4K = 4095.0;
        private const double LOGIRESOLUTION32K = 32767.0;
        /// <summary>
        /// Sizes of the send and receive buffers handed to SIS_BypassCommand in sisSetTipOnOffMode.
        /// </summary>
        private const int SENDBUFFERSIZE = 60;
        private const int RECVBUFFERSIZE = 52;
        /// <summary>
        /// Animation frames per slide of the target icon; at 40 ms per timer2 tick a full slide
        /// takes about 480 ms.
        /// </summary>
        private const int KEYFRAMENUMBER = 12;
        /// <summary>
        /// Extra attempts after a failed device call, each after a 500 ms sleep, so up to ten
        /// attempts and about 4.5 s of waiting per call.
        /// </summary>
        private const int RETRYNUMBER = 9;
        /// <summary>
        /// Test result point visual size (radius).
        /// </summary>
        private const float activeAreaPointsSize = 10f;

        /// <summary>
        /// Calibration target visual size (radius).
        /// </summary>
        private const float calibrationTargetSize = 30f;

        /// <summary>
        /// Set through CalibrationSetting; supplies the grid counts, spacing ratios, region map and
        /// write flags.
        /// </summary>
        private CaliSetting _caliSetting;

        /// <summary>
        /// Target points indexed [column, row] in form pixels; TouchLoc and IsCalibrated are filled
        /// in as targets are held.
        /// </summary>
        private CaliPoint[,] _caliPoints;
        /// <summary>
        /// Copy of _caliPoints scaled into the device coordinate range by caliDone.
        /// </summary>
        private CaliPoint[,] _sisCaliPoints;

        /// <summary>
        /// Set while the last point's fit runs, so held touches in that time are ignored; cleared
        /// again when the next screen starts.
        /// </summary>
        private bool _isCaliDone;
        /// <summary>
        /// Region id to the grid indices of its four corners, built by MapRegionPoints; key 0 spans
        /// the whole grid.
        /// </summary>
        private Dictionary<int, Point[]> _regionPoints;
        /// <summary>
        /// Region id to the 16-element matrix fitted for it, rebuilt by each caliDone.
        /// </summary>
        private Dictionary<int, double[]> _hMatrixDict;
        /// <summary>
        /// Created by class name in CalibrationSetting; gives the type number written with each
        /// region's parameters.
        /// </summary>
        private IAreaNumberGetter _anGetter;
        private myXml _setting;
        private CoreSHidWin _hidwin;
        private List<ScreenPropertyItem> _CurrentScreen;
        private List<Devpathstring> _CurrentDev;
        /// <summary>
        /// One entry per screen to calibrate. CaliIndex walks this list, and each entry's
        /// TouchPathString picks its device in _CurrentDev.
        /// </summary>
        private List<MatchMappping> _CurrentMap;

        /// <summary>
        /// Gates every sound this form plays.
        /// </summary>
        private bool speakertoggle = true;
        /// <summary>
        /// Builds the visuals for the first screen and starts initialPCT last, so the worker's
        /// Invoke calls find every control and companion form already created.
        /// </summary>
        private void QuavadexCaliForm_Load(object sender, EventArgs e)
        {
            this.TopMost = true;
            // Reads _caliSetting, so CalibrationSetting must already be set; the grid uses the
            // Width and Height given in the constructor.
            _caliPoints = this.generateCaliPtsLocaiton(_caliSetting, Width, Height);
            this._escexitIcon.Image = pctdemo.Resources.cancel_text;
            this._escexitIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            this._escexitIcon.Visible = false;
            this._speakerIcon.Image = null;
            this._speakerIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            this._speakerIcon.Visible = false;
            this.laCali.Visible = false;
            this.laTipInfo.Visible = false;
            this.labloading.Visible = true;
            this._CloseIcon.Image = pctdemo.Resources.close_icon;
            this._CloseIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            this._CloseIcon.Enabled = false;
            this._CloseIcon.Visible = false;
            this._loadingIcon.Image = pctdemo.Resources.Loading;
            this._loadingIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            this._loadingIcon.Enabled = true;
            this._loadingIcon.Visible = true;
            // Nine fixed pixel positions for the target icons, in column order: down the first
            // column, then the second, then the third. This matches getLocFromIndex, which also
            // fills grid points column by column.
            _pos = new List<Point>();
            _pos.Add(new Point(142, 52));
            _pos.Add(new Point(142, 458));
            _pos.Add(new Point(142, 864));
            _pos.Add(new Point(910, 52));
            _pos.Add(new Point(910, 458));
            _pos.Add(new Point(910, 864));
            _pos.Add(new Point(1677, 52));
            _pos.Add(new Point(1677, 458));
            _pos.Add(new Point(1677, 864));
            // Marks the target to hold now; _movingtouchIcon below is the copy that slides between
            // targets during the timer2 animation.
            _activeTouchIcon = new PictureBox();
            _activeTouchIcon.Size = new Size(100, 100);
            _activeTouchIcon.Image = pctdemo.Resources.Touch;
            _activeTouchIcon.SizeMode = PictureBoxSizeMode.StretchImage;
            _activeTouchIcon.Location = _pos[_activeId];
            _activeTouchIcon.BackColor = Color.Transparent;
            this.Controls.Add(_activeTouchIcon);
            _activeTouchIcon.Visible = false;
            _movingtouchIcon = new PictureBox();
            _movingtouchIcon.Size = new Size(100, 100);
            _movingtouchIcon.Image = pctdemo.Resources.Touch_1;
            _movingtouchIcon.SizeMode = PictureBoxSizeMode.StretchImage;
            _movingtouchIcon.Location = _pos[_activeId];
            _movingtouchIcon.BackColor = Color.Transparent;
            this.Controls.Add(_movingtouchIcon);
            _movingtouchIcon.Visible = false;
            // Receives one marker per completed target, added at the start of each slide.
            _touchFullIcons = new List<PictureBox>();
            _tapPlayer = new SoundPlayer(pctdemo.Resources.tap);
            _caliPlayer = new SoundPlayer(pctdemo.Resources.calibrating1);
            _successPlayer = new SoundPlayer(pctdemo.Resources.Success);
            // timer1 is a one-shot 2 s delay after the last target before the success sound;
            // timer2 drives the 40 ms animation frames; timer3 only stops itself.
            timer1.Interval = 2000;
            timer1.Tick += timer1_Tick;
            timer2.Interval = 40;
            timer2.Tick += timer2_Tick;
            timer3.Interval = 100;
            timer3.Tick += timer3_Tick;
            _caliIcons = new List<PictureBox>();
            // Nine calibrating icons, one over each target position, hidden until the last target
            // is held.
            for (int i = 0; i < 9; i++)
            {
                PictureBox caliIcon = new PictureBox();
                caliIcon.Size = new Size(100, 100);
                caliIcon.Image = pctdemo.Resources.Calibrating;
                caliIcon.SizeMode = PictureBoxSizeMode.StretchImage;
                caliIcon.Location = _pos[i];
                caliIcon.BackColor = Color.Transparent;
                caliIcon.Visible = false;
                this.Controls.Add(caliIcon);
                _caliIcons.Add(caliIcon);
                caliIcon = null;
            }
            // One slot per screen other than the first, so slot k stands for _CurrentMap entry
            // k+1. The forms built here with false are swapped in initialPCT for ones built with
            // true.
            multipledummy = new QuavadexCaliFormDummy1[TotalScreenNumber - 1];
            multipledummy_1 = new QuavadexCaliFormDummy1[TotalScreenNumber - 1];
            multipledummy_mask = new QuavadexCaliFormDummy2[TotalScreenNumber - 1];
            for (int i = 0; i < TotalScreenNumber - 1; i++)
            {
                multipledummy[i] = new QuavadexCaliFormDummy1(_CurrentMap, i + 1, false);
            }

            initialPCT();
        }
        private int _activeId;
        /// <summary>
        /// Fires once, 2 s after the last target: it stops itself, plays the success sound, hides
        /// the tip and changes every calibrating icon's image.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            if (speakertoggle == true)
            {
                _successPlayer.Play();
            }
            laTipInfo.Visible = false;
            foreach (PictureBox c in _caliIcons)
            {
                c.Image = pctdemo.Resources.calibrating_11;
            }
        }

        /// <summary>
        /// Frame counter of the current slide, from 0 to KEYFRAMENUMBER; advanceTouchTarget resets
        /// it.
        /// </summary>
        private int poscnt;
        /// <summary>
        /// Slides the target icon from _pos[_activeId-1] to _pos[_activeId], so it must only run
        /// after advanceTouchTarget has raised _activeId to at least 1. Each frame places the
        /// moving icon at prev + delta*poscnt/12 with integer division; from x 142 to 910 (delta
        /// 768), frame 3 gives 142 + 2304/12 = 334.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)  //flytouch
        {
            Point newpos = new Point(0, 0);
            Point prepos = new Point(0, 0);
            prepos = _pos[_activeId - 1];
            _movingtouchIcon.Visible = true;

            if (_activeId <= 8)
            {
                // The first frame leaves a marker on the target just completed and hides the
                // static icon until the slide ends.
                if (poscnt == 0)
                {
                    PictureBox caliIcon = new PictureBox();
                    caliIcon.Size = new Size(100, 100);
                    caliIcon.Image = pctdemo.Resources.calibrating_1;
                    caliIcon.SizeMode = PictureBoxSizeMode.StretchImage;
                    caliIcon.Location = _pos[_activeId - 1];
                    caliIcon.BackColor = Color.Transparent;
                    this.Controls.Add(caliIcon);
                    _touchFullIcons.Add(caliIcon);
                    _activeTouchIcon.Visible = false;
                }
                if (poscnt != KEYFRAMENUMBER)   // co-work with T2 & T6 to avoid the gap in join region 
                {
                    poscnt++;
                    newpos.X = prepos.X + ((_pos[_activeId].X - _pos[_activeId - 1].X) * poscnt) / KEYFRAMENUMBER;
                    newpos.Y = prepos.Y + ((_pos[_activeId].Y - _pos[_activeId - 1].Y) * poscnt) / KEYFRAMENUMBER;
                    // For targets 2 and 5 the slide stops at frame 10 of 12 and the icon jumps to
                    // the target; the other targets run all 12 frames.
                    if (_activeId == 2 || _activeId == 5)
                    {
                        if (poscnt == 10)
                        {
                            _activeTouchIcon.Location = _pos[_activeId];
                            this.timer2.Enabled = false;
                            _movingtouchIcon.Visible = false;
                            _activeTouchIcon.Visible = true;
                        }
                        else
                        {
                            _movingtouchIcon.Location = newpos;
                        }
                    }
                    else
                    {
                        if (poscnt == KEYFRAMENUMBER)
                        {
                            _activeTouchIcon.Location = _pos[_activeId];
                            this.timer2.Enabled = false;
                            _movingtouchIcon.Visible = false;
                            _activeTouchIcon.Visible = true;
                        }
                        else
                        {
                            _movingtouchIcon.Location = newpos;
                        }

                        
                    } 
                }
                else
                {
                    // Reached only if a tick arrives after the last frame; it settles the icons
                    // the same way the final frame does.
                    timer2.Enabled = false;
                    _movingtouchIcon.Visible = false;
                    _activeTouchIcon.Visible = true;
                    _activeTouchIcon.Location = _pos[_activeId];
                }
                
            }

        }

        private void timer3_Tick(object sender, EventArgs e)
        {
            timer3.Enabled = false;
        }

        /// <summary>
        /// Function to set SIS Parameter and Coordinate into MCU
        /// </summary>
        private void initialPCT()
        {
            // Runs on its own thread, so device retries of up to about 4.5 s per call do not
            // freeze the form; all UI changes go through Invoke.
            _initialPCT = Task.Factory.StartNew(() =>
            {
                int i = 0;

                // The loop body runs once, because _doinit is cleared at the end of the first pass
                // whatever the outcome.
                while (_doinit)
                {
                    int pctreset_bypassret = 0;
                    // Resets each mapped screen's device in map order and stops at the first
                    // failure.
                    for (i = 0; i < _CurrentMap.Count; i++)
                    {
                        bool sis_resetcali_ret = this.sisResetCaliMcu(i);

                        if (!sis_resetcali_ret)
                        {
                            // Execute cali reset failed, show popup block user location
                            MethodInvoker d = () =>
                            {
                                string m = "Unable to initialize calibration. #Reset Quavadex Wall by holding power button for 15 seconds &until LED flashes RED/GREEN/BLUE, and then release.";
                                QuavadexPerformMatchingDialogForm performdialog = new QuavadexPerformMatchingDialogForm(m);
                                performdialog.ShowDialog();
                                this.Close();
                            };

                            // Invoke blocks this worker until the dialog is closed and the form
                            // has closed, so no other screen is reset after it.
                            this.Invoke(d);
                            pctreset_bypassret++;
                            break;
                        }
                    }

                    // Zero here means every reset succeeded; otherwise the form is already
                    // closing.
                    if (pctreset_bypassret == 0)
                    {
                        // disable PCT TIP
                        bool sis_tipoff_ret = this.sisSetTipOnOffMode(1);
                        // Called whatever the device command returned.
                        _hidwin.tipoff();
                        if (!sis_tipoff_ret)
                        {
                            // disable PCT TIP failed, show popup block user location
                            MethodInvoker p = () =>
                            {
                                string m = "Unable to activate touch to perform calibration. #Reset Quavadex Wall by holding power button for 15 seconds &until LED flashes RED/GREEN/BLUE, and then release.";
                                QuavadexPerformMatchingDialogForm performdialog = new QuavadexPerformMatchingDialogForm(m);
                                performdialog.ShowDialog();
                                this.Close();
                            };

                            // Shows the message and closes the form on the UI thread, blocking
                            // this task until both are done.
                            this.Invoke(p);
                        }
                        else
                        {
                            // Hides the loading view and shows the first target and the grid on
                            // this screen.
                            MethodInvoker d = () =>
                            {
                                this._loadingIcon.Visible = false;
                                this._loadingIcon.Enabled = false;
                                this.labloading.Visible = false;
                                this._activeTouchIcon.Visible = true;
                                this._movingtouchIcon.Visible = true;
                                this.laTipInfo.Visible = true;
                                this._speakerIcon.Visible = false;
                                this._escexitIcon.Visible = true;
                                this.BackgroundImage = pctdemo.Resources.calibration_grid;
                                this.BackgroundImageLayout = ImageLayout.Center;
                                // Swaps each other screen's form built with false for one built
                                // with true. multipledummy_1 must be filled here, because
                                // startNextScreenCalibration later closes its entries.
                                for (int k = 0; k < TotalScreenNumber - 1; k++)
                                {
                                    multipledummy_1[k] = new QuavadexCaliFormDummy1(_CurrentMap, k + 1, true);
                                    multipledummy_1[k].Show();
                                    multipledummy[k].Hide();
                                    multipledummy[k].Close();
                                }
                                this.Focus();
                            };
                            this.Invoke(d);
                        }
                    }
                    // Clearing this enables touch handling and Escape, and also ends the loop.
                    this._doinit = false;
                }   // end of while
            }, TaskCreationOptions.LongRunning);
        }

        private void showDone()
        {
        }
        private void QuavadexCaliForm_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }
        /// <summary>
        /// For each point, scans the devices for one whose touch path equals the current screen's
        /// and whose handle equals the point's. Only such points reach the move and up handlers, so
        /// touches on other screens are dropped.
        /// </summary>
        private void _hidwin_OnTouch(object sender, TouchEventArgs e)
        {
            if (!_doinit)
            {
                foreach (TouchPointDataFormat8byte p in e.Points)
                {
                    for (int i = 0; i < _CurrentDev.Count; i++)
                    {
                        if ((_CurrentMap[CaliIndex].TouchPathString == _CurrentDev[i].TouchScreenpathstring ) && (p.HHandle == _CurrentDev[i].DeviceHandle))
                        {
                            if (p.Flags == TOUCHEVENTF_DOWN)
                            {
                                CaliForm_Touchdown(p);
                            }
                            else if (p.Flags == TOUCHEVENTF_MOVE )
                            {
                                CaliForm_Touchmove(p, CaliIndex);
                            }
                            else if (p.Flags == TOUCHEVENTF_UP)
                            {
                                CaliForm_Touchup(p, CaliIndex);
                            }
                        }
                    }
                }
            }
        }

        private void CaliForm_Touchdown(CoreSHID.TouchPointDataFormat8byte p)
        {
        }
        /// PCT directly output data to HID, we need to mapping to correct ScreenNumber firstly, and do calibration .
        public double PctResoultion { get; set; }

        /// <summary>
        /// Scales raw device values to pixels of the current screen: with PctResoultion 4095 and a
        /// 1920-pixel-wide screen, TX 2048 becomes (int)(2048/4095*1920) = 960. While no target is
        /// pending, each move is counted, and the 100th move of a hold records its own position and
        /// clears the count.
        /// </summary>
        private async void CaliForm_Touchmove(CoreSHID.TouchPointDataFormat8byte p, int index)
        {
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
            // CalibrateState 1 means a target was just accepted; moves are not counted again until
            // a touch-up resets it.
            if (CalibrateState == 0)
            {
                _calipos.Add(new Point(p.TX, p.TY));
                if (_calipos.Count >= 100)
                {
                    // Only the last sample's position is recorded; the other 99 only measure how
                    // long the touch was held.
                    await recordHeldTarget(p.TX, p.TY);
                    _calipos.Clear();
                }
            }
        }

        /// <summary>
        /// Scales the point the same way as CaliForm_Touchmove, though handletouchupforNext does
        /// not use the coordinates.
        /// </summary>
        private void CaliForm_Touchup(CoreSHID.TouchPointDataFormat8byte p, int index)
        {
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
            // Touch-up only re-arms acceptance of the next target and drops the samples of a touch
            // held too briefly. It never records a point.
            handletouchupforNext(p.TX, p.TY);

        }

        /// <summary>
        /// Re-arms target acceptance and drops the partial sample count, so a new hold needs 100
        /// fresh moves.
        /// </summary>
        private void handletouchupforNext(float x, float y)
        {
            CalibrateState = 0;
            _calipos.Clear();

        }

        /// <summary>
        /// Stores the position in the grid point at calibrationIndex, advances the visuals on the
        /// UI thread, then counts the point. For a 3 by 3 grid, index 5 lands on column 1, row 2,
        /// and the ninth point (index 8) completes the screen. The fit then runs on a pool thread,
        /// and the form either finishes or moves to the next map entry.
        /// </summary>
        private async Task recordHeldTarget(float x, float y)
        {

            // CalibrateState stays 1 from an accepted target until the next touch-up, or the next
            // screen's start, resets it to 0. One press can therefore fill at most one target, and
            // the finger must be lifted before the next one counts.
            if (!_isCaliDone && CalibrateState != 1 )  //ignore the touch point user touch during system processing
            {
                // Set before any other work, so moves that arrive during the Invoke or the fit are
                // not counted.
                CalibrateState = 1;
                int colCnt = _caliPoints.GetLength(0);
                int rowCnt = _caliPoints.GetLength(1);
                Point loc = getLocFromIndex(calibrationIndex, colCnt, rowCnt);
                _caliPoints[loc.X, loc.Y].TouchLoc = new PointF(x, y);
                _caliPoints[loc.X, loc.Y].IsCalibrated = true;
                // Invoke waits for advanceTouchTarget on the UI thread, so _activeId and the
                // animation move on before calibrationIndex does.
                this.Invoke(new MethodInvoker(this.advanceTouchTarget));
                calibrationIndex++;
                if (calibrationIndex == colCnt * rowCnt)
                {
                    // Blocks further targets until the screen changes or the form closes, even if
                    // a touch-up resets CalibrateState during the fit.
                    _isCaliDone = true;
                    // Runs the fit and device writes off the UI thread. They read Width and
                    // Height, which keep the current screen's size until
                    // startNextScreenCalibration runs.
                    await Task.Run(new Action(this.runCaliDone) );
                    if (CaliIndex + 1 == _CurrentMap.Count)
                    {
                        CalibrationDone = 1;
                        // Not waited for: the result dialog closes on a touch, which comes in on this
                        // thread when the fit finished before the await.
                        this.BeginInvoke(new MethodInvoker(this.finishCalibration));
                    }
                    else
                    {
                        // CaliIndex moves on before startNextScreenCalibration, which works on
                        // entry CaliIndex and on slot CaliIndex-1.
                        _isCaliDone = false;

                        CaliIndex++;

                        this.Invoke(new MethodInvoker(this.startNextScreenCalibration));
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread after each recorded point. For targets 0 to 7 it plays the tap
        /// sound and starts the slide to the next of the nine positions. On target 8 it shows the
        /// calibrating state, hides the eight markers left by the slides and starts timer1. The
        /// visuals cover nine targets, matching _pos.
        /// </summary>
        private void advanceTouchTarget()
        {
            if (_activeId == 0)
            {
                laTipInfo.Visible = false;
            }
            if (_activeId < 8)
            {
                if (speakertoggle == true)
                {
                    _tapPlayer.Play();
                }
                _activeId++;
                poscnt = 0;
                timer2.Enabled = true;
            }
            else if (_activeId == 8)
            {
                if (speakertoggle == true)
                {
                    _caliPlayer.Play();
                }
                _activeTouchIcon.Visible = false;
                laCali.Visible = true;
                for (int i = 0; i < 9; i++)
                {
                    _caliIcons[i].Visible = true;
                }
                this.BackgroundImage = pctdemo.Resources.calibration_grid_none;
                // Eight markers exist by now, because timer2 adds one at the start of each of the
                // eight slides.
                for (int i = 0; i < 8; i++)
                {
                    _touchFullIcons[i].Visible = false;
                }
                timer1.Enabled = true;
            }
        }

        /// <summary>
        /// Wraps caliDone as an Action for Task.Run.
        /// </summary>
        private void runCaliDone()
        {
            caliDone();
        }

        /// <summary>
        /// Runs on the UI thread after the last screen's fit. The touch handler is detached while
        /// the modal result dialog is open, so touches in the dialog are not taken as calibration
        /// input, and then reattached; FormClosing detaches it again on the Close below. The dialog
        /// is owned by a mask form built for the last map entry, and both are disposed before this
        /// form closes.
        /// </summary>
        private void finishCalibration()
        {
            _hidwin.OnTouch -= _hidwin_OnTouch;
            QuavadexCaliFormDummy2 maskForm = new QuavadexCaliFormDummy2(_CurrentMap, CaliIndex);
            maskForm.Show();
            QuavadexShowDialogForm dialog = new QuavadexShowDialogForm(true, _hidwin);
            dialog.Owner = maskForm;
            dialog.ShowDialog(maskForm);
            this.Hide();
            maskForm.Close();
            maskForm.Dispose();
            dialog.Close();
            dialog.Dispose();
            this.Activate();
            _hidwin.OnTouch += _hidwin_OnTouch;
            this.Close();
        }

        /// <summary>
        /// Called after CaliIndex has moved on. It shows a mask form built for the finished entry
        /// CaliIndex-1, moves and rebuilds this form for entry CaliIndex, then closes the form from
        /// initialPCT that stood on that entry's screen. With three entries, finishing entry 0 sets
        /// CaliIndex to 1, fills multipledummy_mask[0] and closes multipledummy_1[0].
        /// </summary>
        private void startNextScreenCalibration()
        {
            multipledummy_mask[CaliIndex - 1] = new QuavadexCaliFormDummy2(_CurrentMap, CaliIndex - 1);
            multipledummy_mask[CaliIndex - 1].Show();
            CalitrationParameterInitial(CaliIndex);
            multipledummy_1[CaliIndex - 1].Close();
            this.Focus();
        }

         /// <summary>
        /// Called when all touch points are recorded. Do calibration match job
        /// here.
        /// </summary>
        private void caliDone()
        {

            // The ratios map pixels 0 to Width-1 onto 0 to PctResoultion. With PctResoultion 4095
            // and Width 1920 the ratio is 4095/1919, about 2.134, so pixel 1919 becomes 4095.
            // Screen and touch locations are both scaled, so the fit works in device units.
            double domainRatioX = PctResoultion/(this.Width-1) ;
            double domainRatioY = PctResoultion/(this.Height-1);

            _sisCaliPoints = domainTransfer(_caliPoints, domainRatioX, domainRatioY);

            _hMatrixDict = new Dictionary<int, double[]>();

            // Fits one matrix per region, region 0 included, from the screen locations to the
            // touch locations of the region's corner points listed by MapRegionPoints.
            foreach (var entry in _regionPoints)
            {
                int ptCnt = entry.Value.Length;
                PointF[] pFromArr = new PointF[ptCnt];
                PointF[] pToArr = new PointF[ptCnt];

                for (int i = 0; i < entry.Value.Length; i++)
                {
                    pFromArr[i] = _sisCaliPoints[entry.Value[i].X, entry.Value[i].Y].ScreenLoc;
                    pToArr[i] = _sisCaliPoints[entry.Value[i].X, entry.Value[i].Y].TouchLoc;
                }

                // hMatrix is read later as a 16-element array, indexed like a 4x4 matrix.
                // sisSetCoordParam copies elements 0 to 15 from it.
                double[] hMatrix = Helper.FindTMatrix(pFromArr, pToArr);

                StringBuilder sb = new StringBuilder();
                foreach (double d in hMatrix)
                {
                    sb.AppendFormat("{0}\t", d);
                }

                _hMatrixDict.Add(entry.Key, hMatrix);
            }

            // Writes to the current screen's device only when AutoWriteMcu is set; the raw point
            // values are sent first, and only when IsSisSetValue is set.
            if (_setting.AutoWriteMcu)
            {
                if (_caliSetting.IsSisSetValue)
                {
                    this.sisSetCoordValue(_sisCaliPoints, CaliIndex);
                }
                this.sisSetCoordParam(CaliIndex);
            }
        }
        /// <summary>
        /// Setting this rebuilds the region map and creates the area-number getter from its class
        /// name through reflection. An unknown name throws after _caliSetting and _regionPoints
        /// have already been replaced.
        /// </summary>
        public CaliSetting CalibrationSetting
        {
            get 
            { 
                return _caliSetting; 
            }

            set 
            { 
                _caliSetting = value;
                _regionPoints = MapRegionPoints(_caliSetting);

                Type clsType = Helper.FindClassOfInterface<IAreaNumberGetter>(_caliSetting.AreaGetterClassName);

                if (clsType == null) throw new Exception("AreaGetterClassName not found!!");
                _anGetter = (IAreaNumberGetter)Activator.CreateInstance(clsType);
            }
        }      
        
        #region helpers

        /// <summary>
        /// Each cell of RegionMap, at row rr and column cc, is a region whose corners are grid
        /// points (cc,rr), (cc,rr+1), (cc+1,rr+1) and (cc+1,rr), as [column, row] indices. For
        /// RegionMap {{1,2},{3,4}} over a 3 by 3 grid, region 4 gets (1,1), (1,2), (2,2) and (2,1).
        /// Ids must be unique and not 0: Dictionary.Add throws on a repeat, and 0 is added last for
        /// the whole grid.
        /// </summary>
        private Dictionary<int, Point[]> MapRegionPoints(CaliSetting setting)
        {
            var regionDict = new Dictionary<int, Point[]>();

            for (int rr = 0; rr < setting.RegionMap.Length; rr++)
            {
                for (int cc = 0; cc < setting.RegionMap[rr].Length; cc++)
                {
                    Point p0 = new Point(cc, rr);
                    Point p1 = new Point(cc, rr + 1);
                    Point p2 = new Point(cc + 1, rr + 1);
                    Point p3 = new Point(cc + 1, rr);
                    regionDict.Add(setting.RegionMap[rr][cc], new Point[] { p0, p1, p2, p3 });
                }
            }

            //for region 0
            Point p0region0 = new Point(0, 0);
            // Region 0 takes the grid's outer corners, sized from the number of rows and the
            // length of the first row; for the 2 by 2 map above that gives (0,0), (0,2), (2,2) and
            // (2,0).
            Point p1region0 = new Point(0, setting.RegionMap.Length);
            Point p2region0 = new Point(setting.RegionMap[0].Length , setting.RegionMap.Length);
            Point p3region0 = new Point(setting.RegionMap[0].Length, 0);
            regionDict.Add(0, new Point[] { p0region0, p1region0, p2region0, p3region0 });

            return regionDict;
        }

        /// <summary>
        /// Copies a structure's marshaled layout into a managed byte array through a temporary
        /// unmanaged block, which is freed before returning.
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
        /// Callers treat a return of 0 as success. Each container carries a pointer to unmanaged
        /// parameter memory that the caller frees after the call.
        /// </summary>
        [DllImport("coretronic_sp_88.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_setCoordinateParam(CaliparameterContainer CaliBufferContainer);

        [DllImport("coretronic_sp_88.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_setCoordinateValue(CoordinateValueContainer CoordinateBufferContainer);

        [DllImport("coretronic_sp_88.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_BypassCommand(byte[] sentBuffer, string devPath, byte[] receivedBuffer);

      

        /// <summary>
        /// For Cali_initial feature definition, just set type to 2
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool sisResetCaliMcu(int index)
        {
            // No devices means no reset, which is reported as a failure.
            if (_CurrentDev.Count == 0) return false;

            // One identity parameter set: Ax and By are 1, every offset and R term is 0, and type
            // is 2.
            CaliParameter[] param = new CaliParameter[1];
            param[0].Ax = 1.0f;
            param[0].Bx = 0.0f;
            param[0].Dx = 0.0f;
            param[0].Ay = 0.0f;
            param[0].By = 1.0f;
            param[0].Dy = 0.0f;
            param[0].type = 2;
            param[0].R1 = 0.0f;
            param[0].R2 = 0.0f;

            CaliparameterContainer container = new CaliparameterContainer();

            int size = Marshal.SizeOf(typeof(CaliParameter));

            byte[] arr = new byte[size * 1];

            IntPtr ptr = Marshal.AllocHGlobal(arr.Length);

            for (int i = 0; i < 1; i++)
            {
                byte[] buffer = this.StructureToByteArray(param[i]);
                Array.Copy(buffer, 0, arr, i * size, size);
            }

            Marshal.Copy(arr, 0, ptr, arr.Length);


            container.CaliParameter = ptr;
            container.size = 1;
            // Picks the vendor command path of the device whose touch path matches the map entry;
            // with no match, devpathstring keeps its default.
            for (int i = 0; i < _CurrentDev.Count; i++)
            {
                if (_CurrentMap[index].TouchPathString == _CurrentDev[i].TouchScreenpathstring)
                {
                    container.devpathstring = _CurrentDev[i].VendorCMDpathstring;
                    break;
                }
            }

            // Up to ten attempts in all, 500 ms apart; the unmanaged buffer is freed after the
            // last one.
            bool ret = SIS_setCoordinateParam(container) == 0;
            if (ret == false)
            {
                for (int i = 0; i < RETRYNUMBER; i++)
                {
                    Thread.Sleep(500);
                    ret = SIS_setCoordinateParam(container) == 0;
                    if (ret == true)
                        break;
                }
            }
            Marshal.FreeHGlobal(ptr);

            return ret;
        }

        /// <summary>
        /// Flattens the touch locations in [column, row] order as x, y pairs, truncated to int.
        /// Each CoordinateValue carries nine points as 18 ints, with a type numbered from 1. A 3 by
        /// 3 grid gives ptCnt 9 and one entry of type 1 holding vals[0] to vals[17]. Points after
        /// the last full group of nine are not sent.
        /// </summary>
        private bool sisSetCoordValue(CaliPoint[,] points, int index)
        {
            int colNum = points.GetLength(0);
            int rowNum = points.GetLength(1);
            int ptCnt = colNum * rowNum;

            int[] vals = new int[ptCnt * 2];
            int i = 0;
            for (int c = 0; c < colNum; c++)
            {
                for (int r = 0; r < rowNum; r++)
                {
                    vals[i++] = (int)points[c, r].TouchLoc.X;
                    vals[i++] = (int)points[c, r].TouchLoc.Y;
                }
            }

            int[] types = new int[ptCnt / 9];
            for (int t = 0; t < types.Length; t++)
            {
                types[t] = t + 1;
            }

            #region log string
            StringBuilder sb = new StringBuilder();
            sb.Append("Set Coord type=");
            foreach (var t in types)
            {
                sb.AppendFormat("{0} ", t);
            }
            sb.Append("value=");
            foreach (var v in vals)
            {
                sb.AppendFormat("{0} ", v);
            }
            sb.AppendLine();
            #endregion



            // Sized for a single CoordinateValue, which fits the one entry a 3 by 3 grid produces.
            int t_size = Marshal.SizeOf(typeof(CoordinateValue));
            byte[] t_arr = new byte[t_size];

            IntPtr t_ptr = Marshal.AllocHGlobal(t_arr.Length);


            CoordinateValueContainer coordCarrier = new CoordinateValueContainer();
            
            CoordinateValue[] coords = new CoordinateValue[ptCnt / 9];
            for (int i0 = 0; i0 < (ptCnt / 9); i0++)
            {
                coords[i0].rawpoint = new int[18];
            }

            for (int v = 0; v < coords.Length; v++)
            {
                for (int vi = 0; vi < 18; vi++)
                {
                    coords[v].rawpoint[vi] = vals[v * 18 + vi];
                }
                coords[v].type = types[v];
            }

            for (int i1 = 0; i1 < (ptCnt / 9); i1++)
            {
                byte[] t_buffer = this.StructureToByteArray(coords[i1]);
                Array.Copy(t_buffer, 0, t_arr, i1 * t_size, t_size);
            }

            Marshal.Copy(t_arr, 0, t_ptr, t_arr.Length);

            coordCarrier.CoordinateValue = t_ptr;
            coordCarrier.size = 1;
            for (i = 0; i < _CurrentDev.Count;i++)
            {
                if (_CurrentMap[index].TouchPathString == _CurrentDev[i].TouchScreenpathstring)
                {
                    coordCarrier.devpathstring = _CurrentDev[i].VendorCMDpathstring;
                    break;
                }
            }

            // A single attempt, unlike the reset and tip commands, which retry.
            bool ret = SIS_setCoordinateValue(coordCarrier) == 0;
            Marshal.FreeHGlobal(t_ptr);

            return ret;
        }
        /// <summary>
        /// Sends one parameter set per region except region 0, so cnt is the region count minus
        /// one. Keys 1 to cnt must all be present, because the dictionary indexer throws on a
        /// missing key.
        /// </summary>
        private bool sisSetCoordParam(int index)
        {
            double Ax, Bx, Dx, Ay, By, Dy, R1, R2, s;
            int cnt = _hMatrixDict.Count() - 1;

            CaliParameter[] param = new CaliParameter[cnt];

            double[] v = new double[16];
            for (int k = 0; k < cnt; k++)
            {
                double[] h0 = _hMatrixDict[k + 1];

                if (h0 == null)
                {
                    throw new Exception("block index not found!!! Should check setting file.");
                }

                for (int j = 0; j < 16; j++)
                {
                    v[j] = h0[j];
                }

                // Dividing by v[15] makes that element 1: for v[15] = 2 and v[0] = 2.2, Ax is 1.1.
                // A zero v[15] leaves the values unscaled. Elements 0, 4 and 12 feed x, elements
                // 1, 5 and 13 feed y, and elements 3 and 7 feed the R terms.
                s = v[15];
                if (s != 0)
                {
                    Ax = v[0] / s;
                    Bx = v[4] / s;
                    Dx = v[12] / s;
                    Ay = v[1] / s;
                    By = v[5] / s;
                    Dy = v[13] / s;
                    R1 = v[3] / s;
                    R2 = v[7] / s;
                }
                else
                {
                    Ax = v[0];
                    Bx = v[4];
                    Dx = v[12];
                    Ay = v[1];
                    By = v[5];
                    Dy = v[13];
                    R1 = v[3];
                    R2 = v[7];
                }
                param[k].Ax = Ax;
                param[k].Bx = Bx;
                param[k].Dx = Dx;
                param[k].Ay = Ay;
                param[k].By = By;
                param[k].Dy = Dy;
                // Type number for region k+1 out of cnt, from the getter chosen in
                // CalibrationSetting.
                param[k].type = _anGetter.GetNumber(k + 1, cnt);
                param[k].R1 = R1;
                param[k].R2 = R2;
            }

            CaliparameterContainer container = new CaliparameterContainer();

            int size = Marshal.SizeOf(typeof(CaliParameter));

            byte[] arr = new byte[size * cnt];

            IntPtr ptr = Marshal.AllocHGlobal(cnt * arr.Length);

            for (int i0 = 0; i0 < cnt; i0++)
            {
                byte[] buffer = this.StructureToByteArray(param[i0]);
                Array.Copy(buffer, 0, arr, i0 * size, size);
            }


            Marshal.Copy(arr, 0, ptr, arr.Length);

            container.CaliParameter = ptr;
            container.size = cnt;
            for (int i0 = 0; i0 < _CurrentDev.Count; i0++)
            {
                if (_CurrentMap[index].TouchPathString == _CurrentDev[i0].TouchScreenpathstring)
                {
                    container.devpathstring = _CurrentDev[i0].VendorCMDpathstring;
                    break;
                }
            }

            bool ret = SIS_setCoordinateParam(container) == 0;

            Marshal.FreeHGlobal(ptr);

            return ret;
        }
        




        /// <summary>
        /// For Tip_On command it's s definition, set mode to 1 
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        private bool sisSetTipOnOffMode(byte mode)
        { 
            // The first five bytes form the command, with byte 4 carrying mode; the rest stay
            // zero.
            bool ret = false;

            byte[] SentBuffer = new byte[SENDBUFFERSIZE];
            byte[] RecvBuffer = new byte[RECVBUFFERSIZE];

            for (int i = 0; i < SENDBUFFERSIZE; i++)
            {
                SentBuffer[i] = 0;
            }

            for (int i = 0; i < RECVBUFFERSIZE; i++)
            {
                RecvBuffer[i] = 0;
            }

            SentBuffer[0] = 0x1;
            SentBuffer[1] = 0x1;
            SentBuffer[2] = 0x0;
            SentBuffer[3] = 0x0;
            SentBuffer[4] = mode;

            // The command goes to every device. The result is true only when every device took it.
            bool everyret = _CurrentDev.Count > 0;
            // Every device is tried even after one fails, each with the same retries as the reset.
            for (int i = 0; i < _CurrentDev.Count;i++ )
            {
                string devPath = _CurrentDev[i].VendorCMDpathstring;
                ret = (SIS_BypassCommand(SentBuffer, devPath, RecvBuffer) == 0);

                if (ret == false)
                {
                    for (int j = 0; j < RETRYNUMBER; j++)
                    {
                        Thread.Sleep(500);
                        ret = SIS_BypassCommand(SentBuffer, devPath, RecvBuffer) == 0;
                        if (ret == true)
                            break;
                    }
                }
                everyret = everyret && ret;
            }

            return everyret;
        }

        #region helper functions
        /// <summary>
        /// Turns an index into [column, row], filling each column top to bottom: with rowCnt 3,
        /// index 7 gives column 2, row 1.
        /// </summary>
        private static Point getLocFromIndex(int index, int colCnt, int rowCnt)
        {
            int c = index / rowCnt;
            int r = index % rowCnt;

            return new Point(c, r);
        }

        /// <summary>
        /// Builds new points with both locations scaled by the ratios; IsCalibrated is not carried
        /// over.
        /// </summary>
        private static CaliPoint[,] domainTransfer(CaliPoint[,] src, double xRatio, double yRatio)
        {
            int colCnt = src.GetLength(0);
            int rowCnt = src.GetLength(1);
            CaliPoint[,] dst = new CaliPoint[colCnt, rowCnt];

            for (int c = 0; c < colCnt; c++)
            {
                for (int r = 0; r < rowCnt; r++)
                {
                    CaliPoint cp = new CaliPoint();
                    cp.ScreenLoc = new PointF((float)(src[c, r].ScreenLoc.X * xRatio), (float)(src[c, r].ScreenLoc.Y * yRatio));
                    cp.TouchLoc = new PointF((float)(src[c, r].TouchLoc.X * xRatio), (float)(src[c, r].TouchLoc.Y * yRatio));
                    dst[c, r] = cp;
                }
            }
            return dst;
        }
        #endregion
        #endregion

        /// <summary>
        /// Positions accumulate. Each column's x adds ColSpacingRatio[col] times the form's Width
        /// to the previous column's x, and y does the same per row with Height, restarting at 0 for
        /// each column. With ratios 0.1, 0.4, 0.4 and Width 1920, the columns sit at 192, 960 and
        /// 1728.
        /// </summary>
        private CaliPoint[,] generateCaliPtsLocaiton(CaliSetting set, int width, int height)
        {
            var cali = new CaliPoint[set.ColPointCnt, set.RowPointCnt];
            var x = 0f;
            for (int col = 0; col < set.ColPointCnt; col++)
            {
                x += set.ColSpacingRatio[col] * Width;
                var y = 0f;
                for (int row = 0; row < set.RowPointCnt; row++)
                {
                    y += set.RowSpacingRatio[row] * Height;
                    var p = new CaliPoint { ScreenLoc = new PointF(x, y) };
                    cali[col, row] = p;
                }
            }

            return cali;
        }
        /// <summary>
        /// Rebuilds this form for map entry index: it hides, clears every control, moves to that
        /// screen and disposes the old markers and calibrating icons. It then adds back the tip,
        /// label, exit and speaker controls plus fresh icons and targets. Width and Height are set
        /// before generateCaliPtsLocaiton, which reads them, and the counters are reset before
        /// Show, so the next hold fills point 0.
        /// </summary>
        private void CalitrationParameterInitial(int index)  
        {
            Hide();
            BackgroundImage = pctdemo.Resources.calibration_grid;
            // Removes every control, including the loading view, which is not added back.
            Controls.Clear();
            
            WindowsAPI.MoveWindowToMonitor.Run(this, _CurrentMap[index].ScreenN);
            laTipInfo.Visible = true;
            foreach (PictureBox icon in _touchFullIcons)
                icon.Dispose();
            foreach (PictureBox icon in _caliIcons)
                icon.Dispose();
            _touchFullIcons.Clear();
            this.Controls.Add(_escexitIcon);
            this.Controls.Add(_speakerIcon);
            this.Controls.Add(laCali);
            this.Controls.Add(laTipInfo);
            _caliIcons = new List<PictureBox>();
            for (int i = 0; i < 9; i++)
            {
                PictureBox caliIcon = new PictureBox();
                caliIcon.Size = new Size(100, 100);
                caliIcon.Image = pctdemo.Resources.Calibrating;
                caliIcon.SizeMode = PictureBoxSizeMode.StretchImage;
                caliIcon.Location = _pos[i];
                caliIcon.BackColor = Color.Transparent;
                caliIcon.Visible = false;
                _caliIcons.Add(caliIcon);
                this.Controls.Add(_caliIcons[i]);
                _caliIcons[i].Visible = false;
            }
            laCali.Visible = false;
            laTipInfo.Visible = true;
            _activeId = 0;
            _activeTouchIcon.Visible = true;
            _activeTouchIcon.Location = _pos[_activeId];
            _activeTouchIcon.BackColor = Color.Transparent;
            this.Controls.Add(_activeTouchIcon);
            // for flying touch icon
            _movingtouchIcon.Location = _pos[_activeId];
            _movingtouchIcon.BackColor = Color.Transparent;
            this.Controls.Add(_movingtouchIcon);
            _movingtouchIcon.Visible = false;
            this.Width = (int)_CurrentMap[index].ScreenN.BoundWidth;
            this.Height = (int)_CurrentMap[index].ScreenN.BoundHeight;
            calibrationIndex = 0;
            CalibrateState = 0;
            _caliPoints = this.generateCaliPtsLocaiton(_caliSetting, Width, Height);
            this.Show(); 
        }
        /// <summary>
        /// Close handler for _CloseIcon, which Load keeps hidden and disabled.
        /// </summary>
        private void _CloseIcon_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void QuavadexCaliForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Not while initialPCT still runs: it would cover the screens again after FormClosing.
            if (e.KeyCode == Keys.Escape && !_doinit)
                this.Close();         
        }
        /// <summary>
        /// Detaches touch, stops the animation timers, closes and disposes every companion form
        /// still referenced, then drops the icon and sound references. Each slot is checked for
        /// null because the arrays are only partly filled; mask slots, for example, exist only for
        /// finished screens.
        /// </summary>
        private void QuavadexCaliForm_FormClosing(object sender, FormClosingEventArgs e)
        {

            _hidwin.OnTouch -= _hidwin_OnTouch;
            // A closed dialog is not disposed, so its timers would still tick on the icons cleared below.
            timer1.Stop();
            timer2.Stop();

            for (int i = 0; i < TotalScreenNumber - 1; i++)
            {
                if (multipledummy[i] != null) { multipledummy[i].Close(); multipledummy[i].Dispose(); multipledummy[i] = null; }
                if (multipledummy_1[i] != null) { multipledummy_1[i].Close(); multipledummy_1[i].Dispose(); multipledummy_1[i] = null; }
                if (multipledummy_mask[i] != null) { multipledummy_mask[i].Close(); multipledummy_mask[i].Dispose(); multipledummy_mask[i] = null; }
               
            }
            _activeTouchIcon = null;
            _movingtouchIcon = null;
            _touchFullIcons = null;
            _tapPlayer = null;
            _caliPlayer = null;
            _successPlayer = null;
            _caliIcons = null;
        }
        private PictureBox _activeTouchIcon;
        private PictureBox _movingtouchIcon;
        private List<Point> _pos;
        private List<Point> _calipos;
        private List<PictureBox> _touchFullIcons;
        private List<PictureBox> _caliIcons;
        private SoundPlayer _tapPlayer;
        private SoundPlayer _caliPlayer;
        private SoundPlayer _successPlayer;
        /// <summary>
        /// Both are set to the map count in the constructor.
        /// </summary>
        private int TotalScreenNumber;
        private int TotalPCTDevNumber;
        private QuavadexCaliFormDummy1[] multipledummy;
        private QuavadexCaliFormDummy1[] multipledummy_1;
        private QuavadexCaliFormDummy2[] multipledummy_mask;
        /// <summary>
        /// Index into _CurrentMap of the screen being calibrated.
        /// </summary>
        private int CaliIndex;
        /// <summary>
        /// 0 while moves are counted toward a hold, 1 from an accepted target until the next
        /// touch-up or screen change.
        /// </summary>
        private int CalibrateState ;
        private void QuavadexCaliForm_Shown(object sender, EventArgs e)
        {
        }

        private void _speakerIcon_Click(object sender, EventArgs e)
        {
        }
        private void ProgressBarInit(int type)
        {
            _LoadingCaliprogressBar.Maximum = 100;
            _LoadingCaliprogressBar.Value = 0;
            _LoadingCaliprogressBar.Minimum = 0;
        }
        /// <summary>
        /// Repaints the bar, then draws the label straight onto it through CreateGraphics; that
        /// drawing is not kept, so the next repaint erases it.
        /// </summary>
        private void ProgressBarUpdate()
        {
            _LoadingCaliprogressBar.Refresh();
            _LoadingCaliprogressBar.CreateGraphics().DrawString("Initialize Parameters", new Font("Open Sans", 12, FontStyle.Regular), Brushes.Black, new PointF(_LoadingCaliprogressBar.Width / 3-10, _LoadingCaliprogressBar.Height / 2-7));
        }

         /// <summary>
         /// Disposes the designer container, which owns the three timers, before the base form.
         /// </summary>
         protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components = null;
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.laTipInfo = new System.Windows.Forms.Label();
            this.laCali = new System.Windows.Forms.Label();
            this._escexitIcon = new System.Windows.Forms.PictureBox();
            this._speakerIcon = new System.Windows.Forms.PictureBox();
            this._CloseIcon = new System.Windows.Forms.PictureBox();
            this._LoadingCaliprogressBar = new System.Windows.Forms.ProgressBar();
            this._loadingIcon = new System.Windows.Forms.PictureBox();
            this.timer3 = new System.Windows.Forms.Timer(this.components);
            this.labloading = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._escexitIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._speakerIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._CloseIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._loadingIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // laTipInfo
            // 
            this.laTipInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.laTipInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(204)))));
            this.laTipInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.laTipInfo.Location = new System.Drawing.Point(251, 97);
            this.laTipInfo.Name = "laTipInfo";
            this.laTipInfo.Size = new System.Drawing.Size(282, 28);
            this.laTipInfo.TabIndex = 0;
            this.laTipInfo.Text = "Touch and hold to calibrate";
            this.laTipInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // laCali
            // 
            this.laCali.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.laCali.ForeColor = System.Drawing.Color.Black;
            this.laCali.Location = new System.Drawing.Point(900, 588);
            this.laCali.Name = "laCali";
            this.laCali.Size = new System.Drawing.Size(120, 28);
            this.laCali.TabIndex = 1;
            this.laCali.Text = "Calibrating";
            this.laCali.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _escexitIcon
            // 
            this._escexitIcon.Location = new System.Drawing.Point(1842, 19);
            this._escexitIcon.Name = "_escexitIcon";
            this._escexitIcon.Size = new System.Drawing.Size(59, 56);
            this._escexitIcon.TabIndex = 2;
            this._escexitIcon.TabStop = false;
            // 
            // _speakerIcon
            // 
            this._speakerIcon.Enabled = false;
            this._speakerIcon.Location = new System.Drawing.Point(1876, 964);
            this._speakerIcon.Name = "_speakerIcon";
            this._speakerIcon.Size = new System.Drawing.Size(32, 32);
            this._speakerIcon.TabIndex = 3;
            this._speakerIcon.TabStop = false;
            this._speakerIcon.Visible = false;
            // 
            // _CloseIcon
            // 
            this._CloseIcon.Enabled = false;
            this._CloseIcon.Location = new System.Drawing.Point(1876, 19);
            this._CloseIcon.Name = "_CloseIcon";
            this._CloseIcon.Size = new System.Drawing.Size(25, 25);
            this._CloseIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._CloseIcon.TabIndex = 4;
            this._CloseIcon.TabStop = false;
            this._CloseIcon.Visible = false;
            this._CloseIcon.Click += new System.EventHandler(this._CloseIcon_Click);
            // 
            // _LoadingCaliprogressBar
            // 
            this._LoadingCaliprogressBar.Enabled = false;
            this._LoadingCaliprogressBar.Location = new System.Drawing.Point(256, 213);
            this._LoadingCaliprogressBar.Name = "_LoadingCaliprogressBar";
            this._LoadingCaliprogressBar.Size = new System.Drawing.Size(100, 23);
            this._LoadingCaliprogressBar.TabIndex = 5;
            this._LoadingCaliprogressBar.Visible = false;
            // 
            // _loadingIcon
            // 
            this._loadingIcon.Location = new System.Drawing.Point(861, 408);
            this._loadingIcon.Name = "_loadingIcon";
            this._loadingIcon.Size = new System.Drawing.Size(200, 200);
            this._loadingIcon.TabIndex = 6;
            this._loadingIcon.TabStop = false;
            this._loadingIcon.Visible = false;
            // 
            // labloading
            // 
            this.labloading.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labloading.ForeColor = System.Drawing.Color.Black;
            this.labloading.Location = new System.Drawing.Point(900, 653);
            this.labloading.Name = "labloading";
            this.labloading.Size = new System.Drawing.Size(120, 36);
            this.labloading.TabIndex = 7;
            this.labloading.Text = "Loading";
            this.labloading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // QuavadexCaliForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(1920, 997);
            this.Controls.Add(this.labloading);
            this.Controls.Add(this._LoadingCaliprogressBar);
            this.Controls.Add(this._CloseIcon);
            this.Controls.Add(this._speakerIcon);
            this.Controls.Add(this._escexitIcon);
            this.Controls.Add(this.laCali);
            this.Controls.Add(this.laTipInfo);
            this.Controls.Add(this._loadingIcon);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "QuavadexCaliForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "QuavadexCaliForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.QuavadexCaliForm_FormClosing);
            this.Load += new System.EventHandler(this.QuavadexCaliForm_Load);
            this.Shown += new System.EventHandler(this.QuavadexCaliForm_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.QuavadexCaliForm_KeyDown);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.QuavadexCaliForm_MouseClick);
            ((System.ComponentModel.ISupportInitialize)(this._escexitIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._speakerIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._CloseIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._loadingIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion


        /// <summary>
        /// timer1, timer2 and timer3 are WinForms timers, so their Tick handlers run on the UI
        /// thread.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.Label laTipInfo;
        private System.Windows.Forms.Label laCali;
        private System.Windows.Forms.PictureBox _escexitIcon;
        private System.Windows.Forms.PictureBox _speakerIcon;
        private System.Windows.Forms.PictureBox _CloseIcon;
        private ProgressBar _LoadingCaliprogressBar;
        private PictureBox _loadingIcon;
        private System.Windows.Forms.Timer timer3;
        private Label labloading;
    }
}
