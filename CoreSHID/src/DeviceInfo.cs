using System.Runtime.InteropServices;

namespace CoreSHID
{
    /// <summary>
    /// RID_DEVICE_INFO with the HID part of its union; Size must be set to 32 before the call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    public struct DeviceInfo
    {
        public int Size;
        public int Type;
        public uint VendorId;
        public uint ProductId;
        public uint VersionNumber;
        public ushort UsagePage;
        public ushort Usage;
    }
}
