using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace CoreSHID
{
    /// <summary>
    /// Reads the touch screens' HID reports as raw input of the given window and hands each
    /// report's contacts to OnTouch, on a thread of its own and in the order they came in.
    /// </summary>
    public class CoreSHidWin : NativeWindow
    {
        private const int RIDEV_INPUTSINK = 0x00000100;
        private const ushort DIGITIZER_PAGE = 0x0D;
        private const ushort TOUCH_SCREEN = 0x04;

        /// <summary>
        /// Tip state of every contact seen, keyed by device handle and contact id, so a DOWN is
        /// given once and an UP only for a contact that was down.
        /// </summary>
        private Dictionary<KeyValuePair<IntPtr, int>, bool> _tipstate = new Dictionary<KeyValuePair<IntPtr, int>, bool>();
        private BlockingCollection<TouchEventArgs> _reports = new BlockingCollection<TouchEventArgs>();
        private volatile bool _handon;
        private Thread _eventthread;

        public event EventHandler<TouchEventArgs> OnTouch;

        /// <summary>
        /// usagePage and usage 0 stand for the touch screen collection (0x0D, 0x04). inputSink
        /// also takes reports while the window is not in the foreground.
        /// </summary>
        public CoreSHidWin(IntPtr hwnd, bool inputSink, int usagePage, int usage)
        {
            AssignHandle(hwnd);

            RawInputDevice[] rid = new RawInputDevice[1];
            rid[0].UsagePage = usagePage == 0 ? DIGITIZER_PAGE : (ushort)usagePage;
            rid[0].Usage = usage == 0 ? TOUCH_SCREEN : (ushort)usage;
            rid[0].Flags = inputSink ? RIDEV_INPUTSINK : 0;
            rid[0].Target = hwnd;
            if (!Win32.RegisterRawInputDevices(rid, (uint)rid.Length, (uint)Marshal.SizeOf(typeof(RawInputDevice))))
                throw new ApplicationException("Failed to register raw input device(s).");

            _eventthread = new Thread(raiseEvents);
            _eventthread.IsBackground = true;
            _eventthread.Start();
        }

        /// <summary>
        /// The panels' own touch is back on: contacts are no longer handed to OnTouch.
        /// </summary>
        public void tipon()
        {
            _handon = false;
        }

        /// <summary>
        /// The panels' own touch is off: from now on every contact goes to OnTouch.
        /// </summary>
        public void tipoff()
        {
            _handon = true;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == Win32.WM_INPUT)
            {
                readReport(m.LParam);
            }
            base.WndProc(ref m);
        }

        private void readReport(IntPtr hRawInput)
        {
            InputData8BYTE data;
            int size = Marshal.SizeOf(typeof(InputData8BYTE));
            if (Win32.GetRawInputData(hRawInput, DataCommand.RID_INPUT, out data, ref size, Marshal.SizeOf(typeof(Rawinputheader))) <= 0)
                return;
            if (data.header.dwType != DeviceType.RimTypeHid)
                return;

            List<TouchPointDataFormat8byte> points = new List<TouchPointDataFormat8byte>();
            int count = Math.Min(data.data.TouchCount, data.data.Touch.Length);
            for (int i = 0; i < count; i++)
            {
                RawTouch8BYTE t = data.data.Touch[i];
                bool tip = (t.Status & 0x01) != 0;
                var key = new KeyValuePair<IntPtr, int>(data.header.hDevice, t.ContactId);
                bool wasdown;
                _tipstate.TryGetValue(key, out wasdown);
                _tipstate[key] = tip;
                if (!tip && !wasdown)
                    continue;

                TouchPointDataFormat8byte p = new TouchPointDataFormat8byte();
                p.Id = t.ContactId;
                p.TX = t.X;
                p.TY = t.Y;
                p.Width = t.Width;
                p.Height = t.Height;
                p.Time = data.data.ScanTime;
                p.HHandle = data.header.hDevice;
                p.Flags = !tip ? Win32.TOUCHEVENTF_UP : (wasdown ? Win32.TOUCHEVENTF_MOVE : Win32.TOUCHEVENTF_DOWN);
                points.Add(p);
            }
            if (points.Count > 0 && _handon)
                _reports.Add(new TouchEventArgs(points));
        }

        private void raiseEvents()
        {
            foreach (TouchEventArgs e in _reports.GetConsumingEnumerable())
            {
                EventHandler<TouchEventArgs> handler = OnTouch;
                if (_handon && handler != null)
                    handler(this, e);
            }
        }
    }
}
