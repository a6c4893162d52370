/*
 * Registers the window for touch once its handle exists, then handles WM_TOUCH in WndProc: it
 * reads the message's batch of TOUCHINPUT records with GetTouchInputInfo, turns each into a
 * client-area point and raises Touchdown, Touchup or TouchMove for it, and closes the touch input
 * handle. Every other message goes to the base form unchanged.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// A form registered for WM_TOUCH that raises Touchdown, TouchMove and Touchup for each
    /// contact of every touch message.
    /// </summary>
    public class WMTouchForm : Form
    {
        /// <summary>
        /// These are the Win32 touch message number and flag bits. One contact's dwFlags can carry
        /// several bits, so WndProc tests them in a fixed order.
        /// </summary>
        private const int WM_TOUCH = 0x0240;
        private const int TOUCHEVENTF_MOVE = 0x0001;
        private const int TOUCHEVENTF_DOWN = 0x0002;
        private const int TOUCHEVENTF_UP = 0x0004;
        private const int TOUCHEVENTF_PRIMARY = 0x0010;

        /// <summary>
        /// Sequential layout keeps the fields in the native record's order. GetTouchInputInfo is
        /// given Marshal.SizeOf of this struct as the record size, so changing a field's type or
        /// order breaks the read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct TOUCHINPUT
        {
            public int x;
            public int y;
            public IntPtr hSource;
            public int dwID;
            public int dwFlags;
            public int dwMask;
            public int dwTime;
            public IntPtr dwExtraInfo;
            public int cxContact;
            public int cyContact;
        }

        [DllImport("user32.dll")]
        private static extern bool RegisterTouchWindow(IntPtr hWnd, uint ulFlags);

        [DllImport("user32.dll")]
        private static extern bool GetTouchInputInfo(IntPtr hTouchInput, int cInputs, [In, Out] TOUCHINPUT[] pInputs, int cbSize);

        [DllImport("user32.dll")]
        private static extern void CloseTouchInputHandle(IntPtr lParam);

        public event EventHandler<WMTouchEventArgs> Touchdown;
        public event EventHandler<WMTouchEventArgs> TouchMove;
        public event EventHandler<WMTouchEventArgs> Touchup;

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Flags 0 registers the window for touch with default behaviour; without this
            // registration it gets no WM_TOUCH. OnHandleCreated runs for each new handle, so a
            // recreated handle is registered again.
            RegisterTouchWindow(this.Handle, 0);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg != WM_TOUCH)
            {
                base.WndProc(ref m);
                return;
            }
            // The low word of wParam is the number of contacts; their positions come in
            // hundredths of a screen pixel.
            int count = (int)((long)m.WParam & 0xffff);
            TOUCHINPUT[] inputs = new TOUCHINPUT[count];
            // Events are raised and the handle is closed only when the records were read.
            if (GetTouchInputInfo(m.LParam, count, inputs, Marshal.SizeOf(typeof(TOUCHINPUT))))
            {
                foreach (TOUCHINPUT ti in inputs)
                {
                    // Raw positions are divided by 100 with truncation, so a raw x of 123456
                    // becomes screen pixel 1234. PointToClient then makes the point relative to
                    // the client area.
                    Point p = PointToClient(new Point(ti.x / 100, ti.y / 100));
                    WMTouchEventArgs args = new WMTouchEventArgs();
                    args.Id = ti.dwID;
                    args.LocationX = p.X;
                    args.LocationY = p.Y;
                    args.IsPrimaryContact = (ti.dwFlags & TOUCHEVENTF_PRIMARY) != 0;
                    EventHandler<WMTouchEventArgs> handler = null;
                    // Down is tested before up, and up before move. A record flagged 0x0005 (move
                    // and up) therefore raises only Touchup.
                    if ((ti.dwFlags & TOUCHEVENTF_DOWN) != 0) handler = Touchdown;
                    else if ((ti.dwFlags & TOUCHEVENTF_UP) != 0) handler = Touchup;
                    else if ((ti.dwFlags & TOUCHEVENTF_MOVE) != 0) handler = TouchMove;
                    // Copying the event to a local first means a contact whose event has no
                    // subscribers is simply skipped.
                    if (handler != null)
                        handler(this, args);
                }
                CloseTouchInputHandle(m.LParam);
            }
            // Result zero marks WM_TOUCH as handled; the base WndProc never sees it.
            m.Result = IntPtr.Zero;
        }
    }
}
