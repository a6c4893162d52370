using System;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// One contact of a WM_TOUCH message, in the form's client coordinates.
    /// </summary>
    public class WMTouchEventArgs : EventArgs
    {
        public int Id { get; set; }
        public int LocationX { get; set; }
        public int LocationY { get; set; }
        public bool IsPrimaryContact { get; set; }
    }
}
