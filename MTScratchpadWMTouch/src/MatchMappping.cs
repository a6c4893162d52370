using System;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// One pair of the matching: the display and the touch panel tapped on it.
    /// </summary>
    public class MatchMappping
    {
        public int MapIndex { set; get; }
        public ScreenPropertyItem ScreenN { set; get; }
        public String TouchPathString { set; get; }
        public String ControlModulePathString { set; get; }
        public MatchMappping()
        {
        }
    }
}
