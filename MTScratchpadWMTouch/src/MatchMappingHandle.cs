using System;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// A pair of the matching with the raw input handle of its touch panel, for re-mapping.
    /// </summary>
    public class MatchMappingHandle
    {
        public int MapIndex { set; get; }
        public ScreenPropertyItem ScreenN { set; get; }
        public String TouchPathString { set; get; }
        public IntPtr Dhandle { set; get; }
        public MatchMappingHandle()
        {
        }
    }
}
