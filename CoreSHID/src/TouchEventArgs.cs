using System;
using System.Collections.Generic;

namespace CoreSHID
{
    /// <summary>
    /// The contacts of one report, in the order the report lists them.
    /// </summary>
    public class TouchEventArgs : EventArgs
    {
        public List<TouchPointDataFormat8byte> Points { get; set; }

        public TouchEventArgs(List<TouchPointDataFormat8byte> points)
        {
            Points = points;
        }
    }
}
