using System.Runtime.InteropServices;

namespace CoreSHID
{
    /// <summary>
    /// One contact of a report: bit 0 of Status is the tip switch, then the contact id and the
    /// logical X and Y.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RawTouch
    {
        public byte Status;
        public byte ContactId;
        public ushort X;
        public ushort Y;
    }
}
