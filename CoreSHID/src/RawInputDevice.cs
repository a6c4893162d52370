using System;
using System.Runtime.InteropServices;

namespace CoreSHID
{
    /// <summary>
    /// RAWINPUTDEVICE: one usage page and usage whose reports go to hwndTarget.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RawInputDevice
    {
        public ushort UsagePage;
        public ushort Usage;
        public int Flags;
        public IntPtr Target;
    }
}
