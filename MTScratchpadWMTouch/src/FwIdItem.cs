/*
 * Holds a calibration type number, an identity string and two button setting strings, all
 * settable.
 */
using System;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public class FwIdItem
    {
        public int CaliType { set; get; }
        public String IdentityString { set; get; }
        public String SettingButton1 { set; get; }
        public String SettingButton2 { set; get; }
        public FwIdItem()
        {
        }
    }
}
