/*
 * Runs a touch-matching pass that links each touch sensor to one display: the form visits the
 * screens in order and records whichever unmapped sensor produces a tap on it. Load covers the
 * other screens with helper forms and starts a background task that sends mode 1 to every sensor
 * before matching begins. OnTouch events from the HID wrapper reach handleTouchUp, which drives a
 * state machine over MatchIndex and MatchingState; a 500 ms one-shot timer then moves the form to
 * the next screen or, after the last one, shows a confirmation dialog and closes. The resulting
 * map is written to an XML settings file, while Esc writes back the map held at construction.
 * Closing without success sends mode 0 to every sensor and tears down the helper forms.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.Drawing;
using System.Media;
using System.IO;
using pctdemo;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public partial class QuavadexMatchForm : Form
    {
        /// <summary>
        /// Flags are compared with ==, so a point whose Flags combine several of these bits matches
        /// none of the branches in _hidwin_OnTouch and is dropped.
        /// </summary>
        internal const int TOUCHEVENTF_MOVE = 0x0001;
        internal const int TOUCHEVENTF_DOWN = 0x0002;
        internal const int TOUCHEVENTF_UP = 0x0004;

        /// <summary>
        /// Request and response buffer lengths passed to SIS_BypassCommand by sisSetTipOnOffMode.
        /// </summary>
        const int SENDBUFFERSIZE = 60;
        const int RECVBUFFERSIZE = 52;
        /// <summary>
        /// Counts extra attempts after the first call, so each device gets up to 10 tries in total.
        /// </summary>
        const int RETRYNUMBER = 9;

        private CoreSHID.CoreSHidWin _hidwin;

        private Task _initialPCT;
        /// <summary>
        /// Index into this list is the screen number used by MatchIndex and stored as MapIndex;
        /// handleTouchUp only handles indexes 0 to 3.
        /// </summary>
        private List<ScreenPropertyItem> _CurrentScreen;
        private List<Devpathstring> _CurrentDev;
        /// <summary>
        /// Filled in screen order, one entry per accepted tap; MatchForm_Touchup reads it to reject
        /// sensors that are already mapped.
        /// </summary>
        public List<MatchMappping> _CurrentMap;
        private List<MatchMappping> _BackupMap;
        /// <summary>
        /// Set once the last screen is matched; timer1_Tick uses it to choose between finishing and
        /// moving on, and FormClosing skips the mode 0 restore when it is true.
        /// </summary>
        public bool mapsuccess;
        public bool mapAbortatbeginning;
        /// <summary>
        /// multipledummy[i] is built for screen i + 1 and multipledummy_mask[j] for screen j; both
        /// arrays hold TotalScreenNumber - 1 entries.
        /// </summary>
        private QuavadexMatchFormDummy1[] multipledummy;
        private QuavadexMatchFormDummy2[] multipledummy_mask;

        private int TotalScreenNumber;
        private int TotalPCTDevNumber;
        /// <summary>
        /// Screen currently being matched, starting at 0.
        /// </summary>
        private int MatchIndex;

        private myXml _setting;
        /// <summary>
        /// 0 waits for a tap to record, 1 is the hand-off to the next screen, and 2 means every
        /// screen is recorded, so the next accepted tap saves and closes.
        /// </summary>
        private int MatchingState;
        /// <summary>
        /// Set only at the end of Load; QuavadexMatchForm_KeyDown also requires _doinit to be
        /// false.
        /// </summary>
        private bool _escEnabled;

        private PictureBox _MatchingPointIcon;
        private PictureBox _MatchedDotIcon;
        /// <summary>
        /// Pointer icon 100x100 at (910,458) and dot 50x50 at (935,483) share one centre: 910+50 =
        /// 935+25 = 960 and 458+50 = 483+25 = 508.
        /// </summary>
        Point _PointPos;
        Point _DotPos;

        private SoundPlayer _tapPlayer;
        private SoundPlayer _matchPlayer;
        private SoundPlayer _successPlayer;
        private static MethodInvoker bw;

        [DllImport("coretronic_sp_88.dll", EntryPoint = "SIS_setCoordinateParam", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_setCoordinateParam(CaliparameterContainer CaliBufferContainer);

        [DllImport("coretronic_sp_88.dll", EntryPoint = "SIS_setCoordinateValue", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_setCoordinateValue(CoordinateValueContainer CoordinateBufferContainer);

        /// <summary>
        /// Sends sentBuffer to the device at devPath and fills receivedBuffer; sisSetTipOnOffMode
        /// treats a return of 0 as success.
        /// </summary>
        [DllImport("coretronic_sp_88.dll", EntryPoint = "SIS_BypassCommand", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_BypassCommand(byte[] sentBuffer, string devPath, byte[] receivedBuffer);

        /// <summary>
        /// Win32 command codes for the uiCommand argument of GetRawInputDeviceInfo.
        /// </summary>
        public enum RawInputDeviceInfoType : uint
        {
            RIDI_DEVICENAME = 0x20000007,
            RIDI_DEVICEINFO = 0x2000000b,
            RIDI_PREPARSEDDATA = 0x20000005
        }

        [DllImport("user32.dll", SetLastError = true)]
        static extern uint GetRawInputDeviceInfo(
      [In] IntPtr hDevice,
      [In] RawInputDeviceInfoType uiCommand,
      [In, Out] IntPtr pData,
      [In, Out] ref uint pcbSize);

        /// <summary>
        /// True until initialPCT's single pass ends; it bounds that pass's loop and gates Esc.
        /// </summary>
        private bool _doinit = true;

        /// <summary>
        /// Needs at least one screen, since the form is placed on screenlist[0] before anything
        /// else runs.
        /// </summary>
        public QuavadexMatchForm(myXml setting, List<ScreenPropertyItem> screenlist, List<Devpathstring> devlist, CoreSHID.CoreSHidWin hidwin)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _CurrentMap = new List<MatchMappping>();
            _BackupMap = new List<MatchMappping>();
            _CurrentScreen = screenlist;
            _CurrentDev = devlist;
            _setting = setting;
            TotalPCTDevNumber = _CurrentDev.Count;
            TotalScreenNumber = _CurrentScreen.Count;
            MatchingState = 0;
            MatchIndex = 0;
            // _BackupMap now refers to the settings' list as loaded, and taps are added to
            // _CurrentMap, a separate list, so entries recorded during matching do not reach the
            // backup that Esc writes back.
            _BackupMap = _setting.MatchMap;

            Width = (int)(screenlist[MatchIndex].BoundWidth);
            Height = (int)(screenlist[MatchIndex].BoundHeight);
            Left = (int)(screenlist[MatchIndex].BoundLeft);
            Top = (int)(screenlist[MatchIndex].BoundTop);

            _hidwin = hidwin;
            // Subscribed here, before Load and before initialPCT has sent mode 1; FormClosing
            // removes the handler.
            _hidwin.OnTouch += _hidwin_OnTouch;
            _PointPos = new Point(910, 458);
            _DotPos = new Point(935, 483);

            _MatchingPointIcon = new PictureBox();
            _MatchingPointIcon.Image = Resources.Touch;
            _MatchingPointIcon.Size = new System.Drawing.Size(100, 100);
            _MatchingPointIcon.SizeMode = PictureBoxSizeMode.StretchImage;
            _MatchingPointIcon.Location = _PointPos;
            _MatchingPointIcon.Visible = false;
            this.Controls.Add(_MatchingPointIcon);


            _MatchedDotIcon = new PictureBox();
            _MatchedDotIcon.Image = Resources.tapped_dot;
            _MatchedDotIcon.Size = new System.Drawing.Size(50, 50);
            _MatchedDotIcon.SizeMode = PictureBoxSizeMode.StretchImage;
            _MatchedDotIcon.Location = _DotPos;
            _MatchedDotIcon.Visible = false;
            this.Controls.Add(_MatchedDotIcon);

            _MatchInfo.Visible = false;
            _MatchMove.Visible = false;
            _MatchFinish.Visible = false;

            _loadingIcon.Image = Resources.Loading;
            _loadingIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            _loadingIcon.Enabled = true;
            _loadingIcon.Visible = true;

            // Acts as a one-shot: each tick disables and stops the timer, and handleTouchUp
            // restarts it.
            timer1.Interval = 500;
            timer1.Enabled = false;
            timer1.Stop();
            _tapPlayer = new SoundPlayer(Resources.tap);
            _matchPlayer = new SoundPlayer(Resources.calibrating1);
            _successPlayer = new SoundPlayer(Resources.Success);
        }

        /// <summary>
        /// Helper forms are created before initialPCT starts, and Esc is enabled only after both.
        /// </summary>
        private void QuavadexMatchForm_Load(object sender, EventArgs e)
        {
            TopMost = true;
            _escexitIcon.Image = Resources.cancel_text;
            _escexitIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            _escexitIcon.Visible = false;

            // Example with 3 screens: dummies are built for screens 1 and 2 and shown now, and
            // masks are built for screens 0 and 1 but stay hidden until timer1_Tick shows them.
            multipledummy = new QuavadexMatchFormDummy1[TotalScreenNumber - 1];
            multipledummy_mask = new QuavadexMatchFormDummy2[TotalScreenNumber - 1];
            for (int i = 0; i < TotalScreenNumber - 1; i++)
            {
                multipledummy[i] = new QuavadexMatchFormDummy1(_CurrentScreen, i + 1);
                multipledummy[i].Show();

            }
            for (int j = 0; j < TotalScreenNumber - 1; j++)
            {
                multipledummy_mask[j] = new QuavadexMatchFormDummy2(_CurrentScreen, j);
            }
            // Returns as soon as the task is queued, so the lines after it run while the sensors
            // may still be receiving mode 1.
            initialPCT();
            _escexitIcon.Visible = true;
            _escEnabled = true;
        }

        /// <summary>
        /// Moves the form onto the given screen and shows the tap prompt; every branch for screens
        /// 0 to 3 hides the dot and shows the pointer, and other numbers leave both icons as they
        /// are.
        /// </summary>
        private void Showstartmessage(int screennumber)
        {
            _MatchMove.Visible = false;
            WindowsAPI.MoveWindowToMonitor.Run(this, _CurrentScreen[screennumber]);
            _MatchInfo.Visible = true;
            if (screennumber == 0)
            {
                _MatchedDotIcon.Visible = false;
                _MatchingPointIcon.Visible = true;
            }
            else if (screennumber == 1)
            {
                _MatchedDotIcon.Visible = false;
                _MatchingPointIcon.Visible = true;
            }
            else if (screennumber == 2)
            {
                _MatchedDotIcon.Visible = false;
                _MatchingPointIcon.Visible = true;
            }
            else if (screennumber == 3)
            {
                _MatchedDotIcon.Visible = false;
                _MatchingPointIcon.Visible = true;
            }

        }

        /// <summary>
        /// mode 0 shows the dot and plays the tap sound; any other mode on screens 1 to 3 shows the
        /// dot and plays the matching sound, on screen 0 it only hides the prompt and pointer, and
        /// screen numbers above 3 change nothing.
        /// </summary>
        private void ShowFinishmessage(int screennumber, int mode)
        {
            if (screennumber == 0)
            {
                _MatchInfo.Visible = false;
                _MatchingPointIcon.Visible = false;
                if (mode == 0)
                {
                    _MatchedDotIcon.Visible = true;
                    _tapPlayer.Play();
                }

            }
            else if (screennumber == 1)
            {
                _MatchInfo.Visible = false;
                _MatchingPointIcon.Visible = false;
                if (mode == 0)
                {
                    _MatchedDotIcon.Visible = true;
                    _tapPlayer.Play();
                }
                else
                {
                    _MatchedDotIcon.Visible = true;
                    _matchPlayer.Play();
                }
            }
            else if (screennumber == 2)
            {
                _MatchInfo.Visible = false;
                _MatchingPointIcon.Visible = false;
                if (mode == 0)
                {
                    _MatchedDotIcon.Visible = true;
                    _tapPlayer.Play();
                }
                else
                {
                    _MatchedDotIcon.Visible = true;
                    _matchPlayer.Play();
                }
            }
            else if (screennumber == 3)
            {
                _MatchInfo.Visible = false;
                _MatchingPointIcon.Visible = false;
                if (mode == 0)
                {
                    _MatchedDotIcon.Visible = true;
                    _tapPlayer.Play();
                }
                else
                {
                    _MatchedDotIcon.Visible = true;
                    _matchPlayer.Play();
                }
            }
        }

        /// <summary>
        /// Each point in the event is dispatched on its own; only an exact up, move or down flag
        /// value reaches a handler.
        /// </summary>
        private void _hidwin_OnTouch(object sender, CoreSHID.TouchEventArgs e)
        {
            foreach (CoreSHID.TouchPointDataFormat8byte p in e.Points)
            {
                if (p.Flags == TOUCHEVENTF_UP)
                {
                    MatchForm_Touchup(p);
                }
                else if (p.Flags == TOUCHEVENTF_MOVE)
                {
                    MatchForm_Touchmove(p);
                }
                else if (p.Flags == TOUCHEVENTF_DOWN)
                {
                    MatchForm_Touchdown(p);
                }
            }
        }


        /// <summary>
        /// Down and move do no matching work; only a touch-up records a tap.
        /// </summary>
        private void MatchForm_Touchdown(CoreSHID.TouchPointDataFormat8byte p)
        {
        }

        private void MatchForm_Touchmove(CoreSHID.TouchPointDataFormat8byte p)
        {
        }

        /// <summary>
        /// Example: a lift from a sensor whose path is already in _CurrentMap is ignored, so one
        /// sensor cannot be assigned to two screens.
        /// </summary>
        private void MatchForm_Touchup(CoreSHID.TouchPointDataFormat8byte p)
        {
            System.Diagnostics.Debug.WriteLine("MatchForm_Touchup");
            // Only the first device whose DeviceHandle matches the point's HHandle is considered;
            // both breaks end the device search.
            for (int i = 0; i < _CurrentDev.Count; i++)
            {
                if (p.HHandle == _CurrentDev[i].DeviceHandle)
                {
                    if (_CurrentMap.Count != 0)
                    {
                        int mappedCount = 0;
                        for (int j = 0; j < _CurrentMap.Count; j++)
                        {
                            if (_CurrentDev[i].TouchScreenpathstring == _CurrentMap[j].TouchPathString)
                            {
                                mappedCount++;
                            }
                        }
                        // mappedCount counts how many mapping entries already use this sensor's
                        // path. Only zero lets the tap through.
                        if (mappedCount == 0)
                        {
                            handleTouchUp(p.TX, p.TY, _CurrentDev[i].TouchScreenpathstring, _CurrentDev[i].CMVendorCMDpathstring);
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        handleTouchUp(p.TX, p.TY, _CurrentDev[i].TouchScreenpathstring, _CurrentDev[i].CMVendorCMDpathstring);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Records the sensor that was tapped for the current screen. Example with 3 screens: tap
        /// on screen 0 adds entry 0 and starts the timer, whose tick moves to screen 1; tap on
        /// screen 1 adds entry 1 and moves on to screen 2; tap on screen 2 adds entry 2, sets
        /// mapsuccess, writes the file and starts the timer, whose tick shows the confirmation and
        /// closes.
        /// </summary>
        private void handleTouchUp(float x, float y, string touchPath, string controlModulePath)
        {
            MatchMappping mappingindex0;
            MatchMappping mappingindex1;
            MatchMappping mappingindex2;
            MatchMappping mappingindex3;
            switch (MatchIndex)
            {
                case 0:
                    if (MatchingState == 0) //start stage
                    {
                        mappingindex0 = new MatchMappping();
                        mappingindex0.MapIndex = 0;
                        mappingindex0.ScreenN = _CurrentScreen[MatchIndex];
                        mappingindex0.TouchPathString = touchPath;
                        mappingindex0.ControlModulePathString = controlModulePath;
                        _CurrentMap.Add(mappingindex0);
                        // True while a later screen exists; with one screen the run instead waits
                        // in state 2 for another accepted tap to save and close.
                        if (MatchIndex + 1 < _CurrentScreen.Count)  //finish tag screen 0,and go to screen 1
                        {
                            MatchingState = 1;
                            // Invoke blocks until the delegate runs on the UI thread, so
                            // MatchingState stays 1 only until the delegate resets it and advances
                            // MatchIndex.
                            Invoke((MethodInvoker)(delegate ()
                            {
                                ShowFinishmessage(MatchIndex, 0);
                                MatchingState = 0;
                                MatchIndex = 1;
                                timer1.Enabled = true;
                                timer1.Start();
                            }));
                        }
                        else //finish all screen tag,go to end stage
                        {
                            MatchingState = 2;
                            Invoke((MethodInvoker)(delegate ()
                            {
                                ShowFinishmessage(MatchIndex, 1);
                            }));
                        }
                    }
                    else if (MatchingState == 1) //go to newest screen stage
                    {

                        MatchingState = 0;
                        MatchIndex = 1;
                        Invoke((MethodInvoker)(delegate ()
                        {
                            _tapPlayer.Play();
                            Showstartmessage(MatchIndex);
                        }));
                    }
                    else if (MatchingState == 2)  //finish all screen,touch end
                    {
                        // MatchMap is assigned here and again inside WriteXml, then the file is
                        // written before the form is closed.
                        _setting.MatchMap = _CurrentMap;
                        mapsuccess = true;
                        WriteXml();
                        Invoke((MethodInvoker)(delegate ()
                        {
                            Close();
                        }));

                    }


                    break;
                case 1:
                    if (MatchingState == 0) //start stage
                    {
                        mappingindex1 = new MatchMappping();
                        mappingindex1.MapIndex = 1;
                        mappingindex1.ScreenN = _CurrentScreen[MatchIndex];
                        mappingindex1.TouchPathString = touchPath;
                        mappingindex1.ControlModulePathString = controlModulePath;
                        _CurrentMap.Add(mappingindex1);
                        // Not the last screen: the dot and matching sound are shown, then the
                        // timer moves the form to screen 2.
                        if (MatchIndex + 1 < _CurrentScreen.Count)  //finish tag screen 1,and go to screen 2
                        {
                            MatchingState = 1;
                            Invoke((MethodInvoker)(delegate ()
                            {
                                ShowFinishmessage(MatchIndex, 1);
                                MatchingState = 0;
                                MatchIndex = 2;
                                timer1.Enabled = true;
                                timer1.Start();
                            }));
                        }
                        else //finish all screen tag,go to end stage
                        {
                            // Last screen: the map is saved at once and the timer's tick, seeing
                            // mapsuccess, shows the confirmation and closes.
                            MatchingState = 2;
                            Invoke((MethodInvoker)(delegate ()
                            {
                                ShowFinishmessage(MatchIndex, 1);
                                mapsuccess = true;
                                timer1.Enabled = true;
                                timer1.Start();
                                _setting.MatchMap = _CurrentMap;
                                WriteXml();
                            }));

                        }
                    }
                    else if (MatchingState == 1) //go to newest screen stage
                    {
                        MatchingState = 0;
                        MatchIndex = 2;

                        Invoke((MethodInvoker)(delegate ()
                        {
                            Showstartmessage(MatchIndex);
                        }));
                    }
                    else if (MatchingState == 2)  //finish all screen,touch end
                    {
                        _setting.MatchMap = _CurrentMap;
                        mapsuccess = true;
                        WriteXml();
                        // Esc or FormClosing may have dropped the players on the UI thread by now.
                        _successPlayer?.Play();
                        Invoke((MethodInvoker)(delegate ()
                        {
                            Close();
                        }));

                    }


                    break;
                case 2:

                    // Same flow as screen 1, moving on to screen 3 when one exists.
                    if (MatchingState == 0) //start stage
                    {
                        mappingindex2 = new MatchMappping();
                        mappingindex2.MapIndex = 2;
                        mappingindex2.ScreenN = _CurrentScreen[MatchIndex];
                        mappingindex2.TouchPathString = touchPath;
                        mappingindex2.ControlModulePathString = controlModulePath;
                        _CurrentMap.Add(mappingindex2);

                        if (MatchIndex + 1 < _CurrentScreen.Count)  //finish tag screen 2,and go to screen 3
                        {
                            MatchingState = 1;
                            Invoke((MethodInvoker)(delegate ()
                            {
                                ShowFinishmessage(MatchIndex, 2);
                                MatchingState = 0;
                                MatchIndex = 3;
                                timer1.Enabled = true;
                                timer1.Start();
                            }));
                        }
                        else //finish all screen tag,go to end stage
                        {
                            MatchingState = 2;
                            Invoke((MethodInvoker)(delegate ()
                            {
                                ShowFinishmessage(MatchIndex, 2);
                                mapsuccess = true;
                                timer1.Enabled = true;
                                timer1.Start();
                                _setting.MatchMap = _CurrentMap;
                                WriteXml();
                            }));
                        }

                    }
                    else if (MatchingState == 1) //go to newest screen stage
                    {
                        MatchingState = 0;
                        MatchIndex = 3;
                        Invoke((MethodInvoker)(delegate ()
                        {
                            Showstartmessage(MatchIndex);
                        }));
                    }
                    else if (MatchingState == 2)  //finish all screen,touch end
                    {
                        _setting.MatchMap = _CurrentMap;
                        mapsuccess = true;
                        WriteXml();
                        Invoke((MethodInvoker)(delegate ()
                        {
                            Close();
                        }));

                    }
                    break;
                case 3:
                    // Screen 3 is the last screen handled, so no bound check is made and state 1
                    // is not used; recording it always finishes the run.
                    if (MatchingState == 0) //start stage
                    {
                        mappingindex3 = new MatchMappping();
                        mappingindex3.MapIndex = 3;
                        mappingindex3.ScreenN = _CurrentScreen[MatchIndex];
                        mappingindex3.TouchPathString = touchPath;
                        mappingindex3.ControlModulePathString = controlModulePath;
                        _CurrentMap.Add(mappingindex3);
                        MatchingState = 2;
                        Invoke((MethodInvoker)(delegate ()
                        {
                            ShowFinishmessage(MatchIndex, 3);
                            mapsuccess = true;
                            timer1.Enabled = true;
                            timer1.Start();
                            _setting.MatchMap = _CurrentMap;
                            WriteXml();
                        }));
                    }
                    else if (MatchingState == 1) //go to newest screen stage
                    {

                    }
                    else if (MatchingState == 2)  //finish all screen,touch end
                    {
                        _setting.MatchMap = _CurrentMap;
                        mapsuccess = true;
                        WriteXml();
                        Invoke((MethodInvoker)(delegate ()
                        {
                            Close();
                        }));

                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends mode 1 to every sensor on a long-running task so the UI stays responsive, then
        /// either reveals the tap prompt or shows an error dialog and closes.
        /// </summary>
        private void initialPCT()
        {
            _initialPCT = Task.Factory.StartNew(() =>
            {
                bool tipSuccess = false;

                // The body runs once, since _doinit is cleared at its end.
                while (_doinit)
                {
                    // Sends the vendor command first, then calls tipoff on the HID wrapper;
                    // FormClosing undoes these in reverse order.
                    tipSuccess = sisSetTipOnOffMode(1);
                    _hidwin.tipoff();
                    if (tipSuccess)
                    {
                        // Invoke waits for the UI update, so _doinit is only cleared after the
                        // prompt is visible.
                        this.Invoke((MethodInvoker)(delegate ()
                        {
                            _loadingIcon.Visible = false;
                            _loadingIcon.Enabled = false;
                            labloading.Visible = false;
                            _MatchInfo.Visible = true;
                            _MatchedDotIcon.Visible = false;
                            _MatchingPointIcon.Visible = true;
                            _escexitIcon.Visible = true;
                            this.Focus();
                        }));

                    }
                    else
                    {
                        // The dialog is modal inside Invoke, so the task waits until it is
                        // dismissed; Close then runs FormClosing with mapsuccess false, which
                        // sends mode 0.
                        this.Invoke((MethodInvoker)(delegate ()
                        {
                            string content = "Unable to activate touch in order to perform matching.  #Reset Quavadex Wall by holding power button for 15 seconds &until LED flashes RED/GREEN/BLUE, and then release.";
                            QuavadexPerformMatchingDialogForm performdialog = new QuavadexPerformMatchingDialogForm(content);
                            performdialog.ShowDialog();
                            performdialog.Dispose();
                            Close();
                        }));
                    }

                    // Clearing this after the UI work is what unlocks Esc.
                    _doinit = false;
                }
            },
            TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Sends the same 60-byte vendor request to each device's VendorCMDpathstring, with the
        /// mode in byte 4. Each failing device is retried up to 9 more times, 500 ms apart, so a
        /// dead device costs about 4.5 s. The value returned is true only when every device took the
        /// command.
        /// </summary>
        private bool sisSetTipOnOffMode(byte mode)
        {
            bool reply = false;

            byte[] request = new byte[SENDBUFFERSIZE];
            //request has to be set to have zero buffers
            byte[] response = new byte[RECVBUFFERSIZE];
            for (int i = 0; i < SENDBUFFERSIZE; i++)
            {
                request[i] = 0;

            }
            for (int i = 0; i < RECVBUFFERSIZE; i++)
            {
                response[i] = 0;
            }

            request[0] = 0x01;
            request[1] = 0x01;
            request[2] = 0x00;
            request[3] = 0x00;
            request[4] = mode;//set tip off/on

            // With no devices this starts false, so an empty device list counts as failure and
            // initialPCT shows its error dialog.
            bool everyreply = _CurrentDev.Count > 0;
            for (int i = 0; i < _CurrentDev.Count; i++)
            {
                string cmpathstring = _CurrentDev[i].VendorCMDpathstring;
                // The same response buffer is reused for every device and attempt; only the return
                // code decides success.
                reply = SIS_BypassCommand(request, cmpathstring, response) == 0;

                if (!reply)
                {
                    for (int k = 0; k < RETRYNUMBER; k++)
                    {
                        System.Diagnostics.Debug.WriteLine("Retry count = " + k.ToString());

                        // Blocks the calling thread, which is the background task from initialPCT
                        // and the UI thread from FormClosing.
                        Thread.Sleep(500);
                        reply = SIS_BypassCommand(request, cmpathstring, response) == 0;

                        if (reply)
                        {
                            // Setting k to RETRYNUMBER ends the retry loop after the first
                            // success.
                            k = RETRYNUMBER;
                        }
                    }
                }
                // A single failing device makes the whole result false, though the remaining
                // devices are still sent the command.
                everyreply = everyreply && reply;
            }
            return everyreply;
        }

        /// <summary>
        /// Length comes from Marshal.SizeOf, the unmanaged layout size; the structure is written to
        /// a temporary unmanaged block, copied out byte for byte, and the block is freed.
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
        /// Settings go to CommonApplicationData\Quavadex\Quavadex Wall utility\PCTUtility.xml, a
        /// location shared by all users. _setting.MatchMap is overwritten with _CurrentMap on every
        /// write, so callers must set _CurrentMap first, as the Esc handler does.
        /// </summary>
        private void WriteXml()
        {
            string application_data_folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string QuavadexUtilityfile = System.IO.Path.Combine(application_data_folder, "Quavadex", "Quavadex Wall utility", "PCTUtility.xml");

            _setting.MatchMap = _CurrentMap;
            // Creates any missing folders on the path and does nothing when they already exist.
            Directory.CreateDirectory(Path.GetDirectoryName(QuavadexUtilityfile));
            Helper.WriteXML(_setting, QuavadexUtilityfile);
        }

        /// <summary>
        /// Touch is unsubscribed first so no tap can start new matching work while the form is torn
        /// down.
        /// </summary>
        private void QuavadexMatchForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this._hidwin.OnTouch -= _hidwin_OnTouch;
            // A closed dialog is not disposed, so its timer would still tick on the forms cleared below.
            timer1.Stop();
            // Only an unfinished or cancelled run sends mode 0; after success the sensors keep the
            // mode set by initialPCT.
            if (!mapsuccess)
            {
                this._hidwin.tipon();
                bool tiponsucess = sisSetTipOnOffMode(0);
                if (!tiponsucess)
                {
                    // FormClosing already runs on the UI thread, where Invoke calls the delegate
                    // directly.
                    this.Invoke((MethodInvoker)(delegate ()
                    {
                        string content = "Unable to activate touch following matching. #Reset Quavadex Wall by holding power button for 15 seconds &until LED flashes RED/GREEN/BLUE, and then release.";
                        QuavadexPerformMatchingDialogForm performdialog = new QuavadexPerformMatchingDialogForm(content);
                        performdialog.ShowDialog();
                        performdialog.Dispose();
                        performdialog = null;
                    }));
                }
            }
            // Entries are nulled after disposal, so a second pass over the arrays skips them.
            for (int i = 0; i < TotalScreenNumber - 1; i++)
            {
                if (multipledummy[i] != null)
                {
                    multipledummy[i].Close();
                    multipledummy[i].Dispose();
                    multipledummy[i] = null;
                }
            }
            for (int j = 0; j < TotalScreenNumber - 1; j++)
            {
                if (multipledummy_mask[j] != null)
                {
                    multipledummy_mask[j].Close();
                    multipledummy_mask[j].Dispose();
                    multipledummy_mask[j] = null;
                }
            }
            _MatchingPointIcon = null;
            _MatchedDotIcon = null;

            _tapPlayer = null;
            _matchPlayer = null;
            _successPlayer = null;
        }

        /// <summary>
        /// Esc is honoured only after Load has finished creating the helper forms and initialPCT
        /// is through, since that would switch touch off again after FormClosing. It puts the
        /// mapping taken at construction back into settings and writes it to the file before
        /// closing, so a cancelled run leaves the file as it was.
        /// </summary>
        private void QuavadexMatchForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Esc after Load and initialPCT's pass are complete cancels; other keys and an
            // early Esc are ignored.
            if (e.KeyCode == Keys.Escape && _escEnabled && !_doinit)
            {
                // Setting _CurrentMap too matters because WriteXml copies _CurrentMap into the
                // settings before writing.
                _CurrentMap = _BackupMap;// recover to original setting
                _setting.MatchMap = _BackupMap;
                this.WriteXml();// write original value to file
                mapsuccess = false;
                _MatchingPointIcon = null;
                _MatchedDotIcon = null;

                _tapPlayer = null;
                _matchPlayer = null;
                _successPlayer = null;
                Close();
            }
        }

        /// <summary>
        /// The type argument is not read; the bar is reset to a 0 to 100 range at 0.
        /// </summary>
        private void ProgressBarInit(int type)
        {

            _LoadingprogressBar.Maximum = 100;
            _LoadingprogressBar.Value = 0;
            _LoadingprogressBar.Minimum = 0;
        }

        /// <summary>
        /// Refresh repaints the bar, then the caption is drawn over it and lasts until the next
        /// repaint. Example with the 100x23 bar: x = 100/3 - 10 = 23 (integer division) and y =
        /// 23/2 - 7 = 4.
        /// </summary>
        private void ProgressBarUpdate()
        {

            _LoadingprogressBar.Refresh();
            _LoadingprogressBar.CreateGraphics().DrawString(
             "Initialize Parameters", new Font("Open Sans", 12, FontStyle.Regular),
             Brushes.Black, new PointF(_LoadingprogressBar.Width / 3 - 10, _LoadingprogressBar.Height / 2 - 7));
        }

        /// <summary>
        /// Stops itself first so each start yields a single tick.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            timer1.Stop();
            // Touch is detached while the modal dialog is open, so taps on it do not reach
            // handleTouchUp.
            if (mapsuccess)
            {
                _successPlayer.Play();
                this._hidwin.OnTouch -= _hidwin_OnTouch;

                // The mask covers the screen at MatchIndex, the last one matched, and owns the
                // dialog shown on it.
                QuavadexMatchMaskForm match_mask_form = new QuavadexMatchMaskForm(this, _CurrentScreen, MatchIndex);
                match_mask_form.Show();
                QuavadexShowDialogForm match_show_form = new QuavadexShowDialogForm(false, _hidwin);

                match_show_form.Owner = match_mask_form;
                // Blocks until the dialog closes; the mask and dialog are then closed and disposed
                // before this form closes.
                match_show_form.ShowDialog(match_mask_form);

                match_mask_form.Close();
                match_mask_form.Dispose();
                match_mask_form = null;

                match_show_form.Close();
                match_show_form.Dispose();
                match_show_form = null;

                Activate();
                // The handler is re-attached before Close, and FormClosing detaches it again.
                this._hidwin.OnTouch += _hidwin_OnTouch;
                this.Close();
            }
            else
            {
                // Each loop runs once, for index MatchIndex - 1. Example with MatchIndex 1: mask 0
                // is shown over screen 0, the form moves to screen 1, and dummy 0, which covered
                // screen 1, is closed.
                for (int i = MatchIndex - 1; i < MatchIndex; i++)
                {
                    multipledummy_mask[i].Show();
                }
                Showstartmessage(MatchIndex);
                for (int j = MatchIndex - 1; j < MatchIndex; j++)
                {
                    multipledummy[j].Close();
                }
            }
        }

    }
}
