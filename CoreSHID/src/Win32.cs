/*
 * Declares the user32 raw-input functions used through P/Invoke, along with touch-event flag bits,
 * command codes and packed structs that raw input data is marshaled into. A caller registers
 * devices with RegisterRawInputDevices, then on WM_INPUT passes the input handle and
 * DataCommand.RID_INPUT to one of the GetRawInputData overloads. The returned bytes are laid over
 * InputData8BYTE or read from a raw buffer. Device lists and device details come from
 * GetRawInputDeviceList and GetRawInputDeviceInfo.
 */
using System;
using System.Runtime.InteropServices;

namespace CoreSHID
{
    public class Win32
    {
        // https://msdn.microsoft.com/en-us/library/windows/desktop/dd373097.aspx
        internal const int TOUCHEVENTF_MOVE = 0x0001;
        /// <summary>
        /// Each flag is a separate bit, so one flags value can carry several at once and is tested
        /// with a bitwise AND. For example, 0x0002 | 0x0010 = 0x0012 marks a primary contact going
        /// down.
        /// </summary>
        internal const int TOUCHEVENTF_DOWN = 0x0002;
        internal const int TOUCHEVENTF_UP = 0x0004;
        internal const int TOUCHEVENTF_INRANGE = 0x0008;
        internal const int TOUCHEVENTF_PRIMARY = 0x0010;
        internal const int TOUCHEVENTF_NOCOALESCE = 0x0020;
        internal const int TOUCHEVENTF_PEN = 0x0040;

        internal const int WM_INPUT = 0xff;

        /// <summary>
        /// The three GetRawInputData overloads differ only in the destination: a typed struct, an
        /// unmanaged pointer, or a managed byte array. For each one, size holds the buffer capacity
        /// on entry and the byte count written on return. The last argument must be the byte size
        /// of the raw input header. A return of -1 means failure, and the error is then available
        /// because SetLastError is set.
        /// </summary>
        [DllImport("User32.dll", SetLastError = true)]
        internal static extern int GetRawInputData(IntPtr hRawInput, DataCommand command, out InputData8BYTE buffer,
                                              [In][Out] ref int size, int cbSizeHeader);

        //https://msdn.microsoft.com/en-us/library/windows/desktop/ms645596.aspx
        [DllImport("User32.dll", SetLastError = true)]
        internal static extern int GetRawInputData(IntPtr hRawInput, DataCommand command, [Out] IntPtr pData,
                                              [In][Out] ref int size, int sizeHeader);

        //https://msdn.microsoft.com/en-us/library/windows/desktop/ms645596.aspx
        [DllImport("user32.dll", SetLastError = true)]
        internal static extern int GetRawInputData(IntPtr hRawInput, DataCommand command,
                                              [MarshalAs(UnmanagedType.LPArray)] byte[] pData, ref int size, int sizeHeader);

        //https://msdn.microsoft.com/en-us/library/windows/desktop/ms645598.aspx
        [DllImport("User32.dll", SetLastError = true)]
        internal static extern uint GetRawInputDeviceInfo(
                IntPtr hDevice,
                RawInputDeviceInfo command,
                IntPtr pData,
                ref uint size
        );

        //https://msdn.microsoft.com/en-us/library/windows/desktop/ms645598.aspx
        [DllImport("user32.dll")]
        static extern uint GetRawInputDeviceInfo(IntPtr hDevice, uint command, ref DeviceInfo data, ref uint dataSize);

        //https://msdn.microsoft.com/en-us/library/windows/desktop/ms645599.aspx
        [DllImport("User32.dll", SetLastError = true)]
        internal static extern uint GetRawInputDeviceList(
                IntPtr pRawInputDeviceList,
                ref uint numberDevices,
                uint size
        );

        //https://msdn.microsoft.com/en-us/library/windows/desktop/ms645600.aspx
        [DllImport("User32.dll", SetLastError = true)]
        internal static extern bool RegisterRawInputDevices(
                RawInputDevice[] pRawInputDevice,
                uint numberDevices,
                uint size
        );

    }

    /// <summary>
    /// RID_HEADER copies only the header, while RID_INPUT copies the header and the device data.
    /// </summary>
    public enum DataCommand : uint
    {
        RID_HEADER = 0x10000005,
        RID_INPUT = 0x10000003,

    }

    enum DeviceNotification
    {
        DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000,
        DEVICE_NOTIFY_SERVICE_HANDLE = 0x00000001,
        DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 0x00000004
    }

    /// <summary>
    /// These are the header type codes that tell mouse, keyboard and other HID input apart.
    /// </summary>
    public static class DeviceType
    {
        public const int RimTypemouse = 0;
        public const int RimTypekeyboard = 1;
        public const int RimTypeHid = 2;
    }

    /// <summary>
    /// Pack = 1 removes padding, so every field starts right after the previous field's bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct InputData
    {
        public Rawinputheader header;
        public RawMultiTouch data;
        public string devpath;
    }

    /// <summary>
    /// This is the fixed-size target for the out-struct GetRawInputData overload: the header
    /// followed directly by the touch report.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct InputData8BYTE
    {
        public Rawinputheader header;
        public RawMultiTouch8BYTE data;
    }

    enum RawInputDeviceInfo : uint
    {
        RIDI_DEVICENAME = 0x20000007,
        RIDI_DEVICEINFO = 0x2000000b,
        PREPARSEDDATA = 0x20000005,
    }

    /// <summary>
    /// The report begins with two uint fields and one byte, 9 bytes in total, before the touch
    /// array.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RawMultiTouch
    {
        private uint unknow1;
        private uint unknow2;
        private byte Header;

        /// <summary>
        /// The array is inlined in the struct rather than referenced through a pointer. Exactly 5
        /// entries are marshaled whatever the count, so TouchCount says how many of them hold data.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.Struct)]
        public RawTouch[] Touch;

        public byte TouchCount;
        public ushort ScanTime;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RawMultiTouch8BYTE
    {
        private uint unknow1;
        private uint unknow2;
        private byte Header;

        /// <summary>
        /// This layout is the same as RawMultiTouch except that it inlines 7 entries of
        /// RawTouch8BYTE. That puts TouchCount and ScanTime at different byte offsets.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7, ArraySubType = UnmanagedType.Struct)]
        public RawTouch8BYTE[] Touch;

        public byte TouchCount;
        public ushort ScanTime;
    }
}
