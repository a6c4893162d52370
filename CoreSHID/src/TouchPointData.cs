using System;

namespace CoreSHID
{
    /// <summary>
    /// A contact as it is kept between reports; a class, so a caller can change it in place.
    /// </summary>
    public class TouchPointData
    {
        public int Id { get; set; }
        public int Flags { get; set; }
        public IntPtr Dhandle { get; set; }
        public int TX { get; set; }
        public int TY { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Pressure { get; set; }
        public int Time { get; set; }
    }
}
