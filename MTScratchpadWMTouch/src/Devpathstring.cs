using System;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// One touch panel: the raw input handle and name of its touch screen collection, and the
    /// name of its vendor collection, which the controller commands are sent to.
    /// </summary>
    public class Devpathstring
    {
        public IntPtr DeviceHandle { set; get; }
        public String TouchScreenpathstring { set; get; }
        public String VendorCMDpathstring { set; get; }
        public String CMVendorCMDpathstring { set; get; }
        public Devpathstring()
        {
        }
    }
}
