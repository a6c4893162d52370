/*
 * Defines a typed set of raw coordinate integers, and a container pairing an unmanaged pointer
 * with a size and a device path.
 */
using System;
using System.Runtime.InteropServices;



namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public struct CoordinateValue
    {
        public Int32 type;

        /// <summary>
        /// Marshals as a fixed inline block of 18 four-byte integers inside the struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18, ArraySubType = UnmanagedType.I4)]
        public Int32[] rawpoint;
    }

    public struct CoordinateValueContainer
    {
        public IntPtr CoordinateValue;// struct CoordinateValue *coordinatevalue;
        public Int32 size;
        public string devpathstring;
    }
}
