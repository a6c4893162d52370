using System.Runtime.InteropServices;

namespace CoreSHID
{
    /// <summary>
    /// The eight-byte contact: as RawTouch, followed by the contact width and height.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RawTouch8BYTE
    {
        public byte Status;
        public byte ContactId;
        public ushort X;
        public ushort Y;
        public byte Width;
        public byte Height;
    }
}
