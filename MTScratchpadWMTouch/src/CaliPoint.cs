using System;
using System.Drawing;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// A calibration target: where it is drawn and where the panel reported the touch on it.
    /// </summary>
    public class CaliPoint
    {
        public PointF ScreenLoc { set; get; }
        public PointF TouchLoc { set; get; }
        public Boolean IsCalibrated { set; get; }
        public CaliPoint()
        {
        }
    }
}
