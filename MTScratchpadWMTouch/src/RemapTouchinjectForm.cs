/*
 * Runs as a hidden tray window that takes touch events from a CoreSHidWin and re-injects them
 * through InjectorHelper, using a table that links device handles to screen mappings. The OnTouch
 * handler only queues each event. A long-running task dequeues events, merges their points into a
 * table of contacts still down, injects the whole table, and then drops contacts that were sent as
 * UP. Load initializes the injector and calls tipoff. Closing stops the loop, unsubscribes, calls
 * tipon and sends mode 0 to every device. Each tray action, and any injection failure, closes the
 * form after setting SorC.
 */
using CoreSHID;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using WindowsAPI;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public partial class RemapTouchinjectForm : System.Windows.Forms.Form
    {
        // For Touch Legacy Processing.
        internal const int TOUCHEVENTF_MOVE = 0x0001;
        internal const int TOUCHEVENTF_DOWN = 0x0002;
        internal const int TOUCHEVENTF_UP = 0x0004;
        internal const int LOGICAL_RESOLUTION = 4095;
        internal const int LOGICAL_RESOLUTION32K = 32767;
        internal const double DOMAINRESOLUTION = 4095.0;
        internal const double DOMAINRESOLUTION_8K = 8191.0;

        /// <summary>
        /// Keyed by device handle, built once in the constructor. TryAdd keeps only the first
        /// mapping when two mappings resolve to the same handle.
        /// </summary>
        private ConcurrentDictionary<IntPtr, MatchMappingHandle> _CurrentMap = new ConcurrentDictionary<IntPtr, MatchMappingHandle>();
        /// <summary>
        /// Contacts still down, keyed by the sensor's place in the device list and its contact id,
        /// so alike ids of different sensors stay apart. The key is also the injected id.
        /// </summary>
        private ConcurrentDictionary<int, CoreSHID.TouchPointData> _Previoustp = new ConcurrentDictionary<int, CoreSHID.TouchPointData>();
        /// <summary>
        /// Hands events from the OnTouch handler to the inject task, so the handler never waits on
        /// injection.
        /// </summary>
        private ConcurrentQueue<CoreSHID.TouchEventArgs> _ToucheventReceive = new ConcurrentQueue<CoreSHID.TouchEventArgs>();

        /// <summary>
        /// Byte lengths of the command and reply buffers that sisSetTipOnOffMode passes to
        /// SIS_BypassCommand.
        /// </summary>
        private const int SENDBUFFERSIZE = 60;
        private const int RECVBUFFERSIZE = 52;

        /// <summary>
        /// Set true by Show, by double-click and by an injection failure, and false by Exit, just
        /// before the form closes.
        /// </summary>
        public bool SorC = false;
        /// <summary>
        /// Index passed to GetWindowLong and SetWindowLong to read and write the extended window
        /// style.
        /// </summary>
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_TOOLWINDOW = 0x80;
        private const int WS_EX_APPWINDOW = 0x40000;

        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr Window, int Index, int Value);

        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr Window, int Index);

        [DllImport("coretronic_sp_88.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_setCoordinateParam(CaliparameterContainer CaliBufferContainer);
        
        [DllImport("coretronic_sp_88.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_setCoordinateValue(CoordinateValueContainer CoordinateBufferContainer);

        /// <summary>
        /// Sends a vendor command to the device at devPath and fills receivedBuffer.
        /// sisSetTipOnOffMode treats a return of 0 as success.
        /// </summary>
        [DllImport("coretronic_sp_88.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_BypassCommand(byte[] sentBuffer, string devPath, byte[] receivedBuffer);

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);
        [DllImport("user32.dll")]
        public static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, int wParam, int lParam);

        /// <summary>
        /// Same layout as the Win32 RECT. For a client rect, left and top are 0, so right and
        /// bottom give the width and height.
        /// </summary>
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        private List<Devpathstring> _CurrentDev;
        private CoreSHID.CoreSHidWin _hidwin;
        private List<TouchPointDataUpdate> _CurrentTouchPointList;
        private List<RemapTouchPoint> _CurrentRemaptp;

        private bool _runtask = true;
        private Task _injecttask;

        /// <summary>
        /// Resolves each mapping to a device handle before subscribing, so the map is complete
        /// before any event can be queued.
        /// </summary>
        public RemapTouchinjectForm(List<MatchMappping> CurrentMap, List<Devpathstring> CurrentDev, CoreSHID.CoreSHidWin hidwin)
        {
            InitializeComponent();
            _CurrentTouchPointList = new List<TouchPointDataUpdate>();
            _CurrentRemaptp = new List<RemapTouchPoint>();

            for (int i = 0; i < CurrentMap.Count; i++)
            {
                MatchMappingHandle handletmp = new MatchMappingHandle();
                handletmp.MapIndex = CurrentMap[i].MapIndex;
                handletmp.ScreenN = CurrentMap[i].ScreenN;
                handletmp.TouchPathString = CurrentMap[i].TouchPathString;
                // Takes the handle of the first device whose touch path equals the mapping's path.
                for (int j = 0; j < CurrentDev.Count; j++)
                {
                    if (CurrentMap[i].TouchPathString == CurrentDev[j].TouchScreenpathstring)
                    {
                        handletmp.Dhandle = CurrentDev[j].DeviceHandle;
                        break;
                    }
                }
                _CurrentMap.TryAdd(handletmp.Dhandle, handletmp);
            }
            _CurrentDev = CurrentDev;
            _hidwin = hidwin;

            _hidwin.OnTouch += _hidwin_OnTouch;
            // Reading Handle creates the window handle here, so the extended style can be set
            // before the form is shown.
            int ex = RemapTouchinjectForm.GetWindowLong(this.Handle, GWL_EXSTYLE);

            // Adding WS_EX_TOOLWINDOW keeps this window out of the taskbar and Alt+Tab.
            RemapTouchinjectForm.SetWindowLong(this.Handle, GWL_EXSTYLE, ex | WS_EX_TOOLWINDOW);

            // The loop starts here, before Load has called InjectorHelper.Initialize.
            injecttask();
        }

        public double PCTResolution { get; set; }

        private void _hidwin_OnTouch(object sender, CoreSHID.TouchEventArgs e)
        {
            _ToucheventReceive.Enqueue(e);
        }

        private void injecttask()
        {
            _injecttask = Task.Factory.StartNew(() =>
            {
                while (_runtask)
                {
                    CoreSHID.TouchEventArgs receiveevents;
                    if (_ToucheventReceive.TryDequeue(out receiveevents))
                    {
                        // Turns every contact reported as DOWN last round into MOVE, so each
                        // contact is injected as DOWN exactly once.
                        Parallel.For(0, _Previoustp.Count, (i) =>
                        {
                            var entry = _Previoustp.ElementAt(i);
                            if (entry.Value.Flags == TOUCHEVENTF_DOWN)
                                entry.Value.Flags = TOUCHEVENTF_MOVE;
                        });

                        {

                            foreach (CoreSHID.TouchPointDataFormat8byte preptp in receiveevents.Points)
                            {
                                CoreSHID.TouchPointData tpd;
                                // Example: contact id 3 on the device at index 1 gives key 1*256+3
                                // = 259. A handle missing from the device list gives FindIndex -1,
                                // so the key is id-256.
                                int key = _CurrentDev.FindIndex(d => d.DeviceHandle == preptp.HHandle) * 256 + preptp.Id;
                                if (_Previoustp.TryGetValue(key, out tpd))
                                {
                                    // An UP keeps the last known position and is sent there. A
                                    // DOWN for a key still held is turned into UP, ending the old
                                    // contact. The key is removed after injection, and the next
                                    // MOVE for it starts a fresh DOWN.
                                    if (preptp.Flags == TOUCHEVENTF_UP)
                                        tpd.Flags = preptp.Flags;
                                    else if (preptp.Flags == TOUCHEVENTF_DOWN)
                                        tpd.Flags = TOUCHEVENTF_UP;
                                    // Only a MOVE updates the position and size. Pressure is
                                    // always sent as 0.
                                    if (preptp.Flags == TOUCHEVENTF_MOVE)
                                    {
                                        tpd.Flags = preptp.Flags;
                                        tpd.Dhandle = preptp.HHandle;
                                        tpd.TX = preptp.TX;
                                        tpd.TY = preptp.TY;
                                        tpd.Height = preptp.Height;
                                        tpd.Pressure = 0;
                                        tpd.Time = preptp.Time;
                                        tpd.Width = preptp.Width;
                                    }
                                }
                                else
                                {
                                    // If the flag is neither MOVE nor DOWN, this object is never
                                    // stored and the point is ignored.
                                    tpd = new CoreSHID.TouchPointData();
                                    // A MOVE for an unknown id is injected as DOWN, so the system
                                    // never gets a contact without a start. An UP for an unknown id
                                    // has nothing to close and is dropped.
                                    if (preptp.Flags == TOUCHEVENTF_MOVE)
                                    {
                                        tpd.Id = key;
                                        tpd.Flags = TOUCHEVENTF_DOWN;
                                        tpd.Dhandle = preptp.HHandle;
                                        tpd.TX = preptp.TX;
                                        tpd.TY = preptp.TY;
                                        tpd.Height = preptp.Height;
                                        tpd.Pressure = 0;
                                        tpd.Time = preptp.Time;
                                        tpd.Width = preptp.Width;
                                        _Previoustp.TryAdd(key, tpd);
                                    }
                                    if (preptp.Flags == TOUCHEVENTF_DOWN)
                                    {
                                        tpd.Id = key;
                                        tpd.Flags = preptp.Flags;
                                        tpd.Dhandle = preptp.HHandle;
                                        tpd.Height = preptp.Height;
                                        tpd.Pressure = 0;
                                        tpd.Time = preptp.Time;
                                        tpd.TX = preptp.TX;
                                        tpd.TY = preptp.TY;
                                        tpd.Width = preptp.Width;
                                        _Previoustp.TryAdd(key, tpd);
                                    }
                                }
                            }
                        }
                        // Injects only while some contact is held, so an event whose points were
                        // all dropped sends nothing.
                        if (_Previoustp.Count != 0)
                        {
                            // Sends every held contact in one call, together with the
                            // handle-to-screen map. A nonzero result is handled below as a
                            // failure.
                            var rs = InjectorHelper.Touch(_Previoustp, _CurrentMap);
                            // The keys are copied first, so the removals below do not change the
                            // collection being walked.
                            var keys = new int[_Previoustp.Keys.Count];
                            _Previoustp.Keys.CopyTo(keys, 0);
                            foreach (var key in keys)
                            {
                                CoreSHID.TouchPointData tmp;
                                // Contacts just injected as UP are removed, so they are not
                                // reported again in the next round.
                                if (_Previoustp[key].Flags == TOUCHEVENTF_UP)
                                    _Previoustp.TryRemove(key, out tmp);
                            }
                            if (rs != 0)
                            {
                                // Stops the loop, then marshals to the UI thread, because the form
                                // and tray icon must be touched there.
                                _runtask = false;
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    this.RefreshTrayArea();
                                    SorC = true;
                                    notifyIcon1.Visible = false;
                                    this.Close();
                                }));
                            }
                        }
                    }
                    else
                    {
                        // The condition is always false, so this only waits about 10 ms before
                        // checking the queue again when it is empty.
                        System.Threading.SpinWait.SpinUntil(() => { return false; }, 10);
                    }
                }
            }, TaskCreationOptions.LongRunning);
        }

        private void RemapTouchinjectForm_Load(object sender, EventArgs e)
        {
            // Minimizing fires Resize, which hides the form and shows the tray icon.
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;

            InjectorHelper.Initialize();
            // Runs after the injector is ready. FormClosing undoes it with tipon.
            _hidwin.tipoff();
        }

        private void RemapTouchinjectForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The loop exits after its current pass. Events raised after the unsubscribe are never
            // queued.
            _runtask = false;
            _hidwin.OnTouch -= _hidwin_OnTouch;
            _hidwin.tipon();

            // Sends mode 0 to every device on its vendor command path.
            sisSetTipOnOffMode(0x00);
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            // Clears stale tray icons, then hides this one before closing.
            this.RefreshTrayArea();
            notifyIcon1.Visible = false;
            SorC = true;
            this.Invoke((MethodInvoker)(() =>
            {
                this.Close();
            }));
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RefreshTrayArea();
            notifyIcon1.Visible = false;
            SorC = false;
            this.Invoke((MethodInvoker)(() =>
            {
                this.Close();
            }));
        }

        private void showToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RefreshTrayArea();
            notifyIcon1.Visible = false;
            SorC = true;
            this.Invoke((MethodInvoker)(() =>
            {
                this.Close();
            }));
        }

        /// <summary>
        /// Builds one command and sends it to every device's vendor path. Bytes 0 and 1 are 1,
        /// bytes 2 and 3 are 0, and byte 4 carries the mode; the rest stays 0.
        /// </summary>
        private bool sisSetTipOnOffMode(Byte mode)
        {
            var isSuccess = false;
            Byte[] bSentBuffer = new Byte[SENDBUFFERSIZE];       // send buffer for API
            Byte[] bReceivedBuffer = new Byte[RECVBUFFERSIZE];   // receive buffer for API

            // clean buffers
            for (int i = 0; i < SENDBUFFERSIZE; ++i)
            {
                bSentBuffer[i] = 0;
            }
            for (int i = 0; i < RECVBUFFERSIZE; ++i)
            {
                bReceivedBuffer[i] = 0;
            }

            // Set touch mode by cmd
            bSentBuffer[0] = 1;
            bSentBuffer[1] = 1;       // command                
            bSentBuffer[2] = 0x00;
            bSentBuffer[3] = 0x00;
            bSentBuffer[4] = mode;

            for (int i = 0; i < _CurrentDev.Count; i++)
            {
                string devicePath = _CurrentDev[i].VendorCMDpathstring;
                // Each pass overwrites isSuccess, so the result reflects only the last device, and
                // it is false when the list is empty.
                isSuccess = (SIS_BypassCommand(bSentBuffer, devicePath, bReceivedBuffer) == 0);
            }
            return isSuccess;
        }

        /// <summary>
        /// Follows the shell's window class chain down to the notification area toolbar. If no
        /// toolbar has that title, it tries the promoted area and also sweeps the overflow window.
        /// </summary>
        public void RefreshTrayArea()
        {
            var tray = FindWindow("Shell_TrayWnd", null);
            var trayNotify = FindWindowEx(tray, IntPtr.Zero, "TrayNotifyWnd", null);
            var sys = FindWindowEx(trayNotify, IntPtr.Zero, "SysPager", null);
            var win = FindWindowEx(sys, IntPtr.Zero, "ToolbarWindow32", "Notification Area");
            if (win == IntPtr.Zero)
            {
                win = FindWindowEx(sys, IntPtr.Zero, "ToolbarWindow32", "User Promoted Notification Area");
                var overflow = FindWindow("NotifyIconOverflowWindow", null);
                var overflowWin = FindWindowEx(overflow, IntPtr.Zero, "ToolbarWindow32", "Overflow Notification Area");
                RefreshTrayArea(overflowWin);
            }
            RefreshTrayArea(win);
        }

        /// <summary>
        /// Moves a simulated mouse over the toolbar in 5-pixel steps. When the pointer passes over
        /// an icon whose owning process has exited, the shell removes that icon.
        /// </summary>
        private static void RefreshTrayArea(IntPtr windowHandle)
        {
            const uint wmMousemove = 0x0200;
            RECT rect;
            GetClientRect(windowHandle, out rect);
            for (var x = 0; x < rect.right; x += 5)
                for (var y = 0; y < rect.bottom; y += 5)
                    SendMessage(windowHandle, wmMousemove, 0, (y << 16) + x);
        }


        private void RemapTouchinjectForm_Resize(object sender, EventArgs e)
        {
            // Minimizing hides the form and leaves only the tray icon visible.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Hide();
                notifyIcon1.Visible = true;
            }
        }

        private void RemapTouchinjectForm_Shown(object sender, EventArgs e)
        {
        }

        private void _touchinjectTimer_Tick(object sender, EventArgs e)
        {
            // Stops on the first tick, so each start of the timer yields a single tick.
            this._touchinjectTimer.Stop();
        }
    }
}
