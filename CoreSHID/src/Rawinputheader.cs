using System;
using System.Runtime.InteropServices;

namespace CoreSHID
{
    /// <summary>
    /// RAWINPUTHEADER: what kind of device sent the report, its size, and the device handle.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Rawinputheader
    {
        public uint dwType;
        public uint dwSize;
        public IntPtr hDevice;
        public IntPtr wParam;
    }
}
