/*
 * Bundles an unmanaged pointer to calibration data with a size and a device path string.
 */
using System;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public struct CaliparameterContainer
    {
        public IntPtr CaliParameter;//struct const CaliParameter *cali;
        public Int32 size;
        public string devpathstring;
    }
}
