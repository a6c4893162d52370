using System;
using System.Runtime.InteropServices;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// One region's coefficients as the controller takes them: X = (Ax*x + Bx*y + Dx) /
    /// (R1*x + R2*y + 1) and Y = (Ay*x + By*y + Dy) / (R1*x + R2*y + 1).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CaliParameter
    {
        public double Ax;
        public double Bx;
        public double Dx;
        public double Ay;
        public double By;
        public double Dy;
        public Int32 type;
        public double R1;
        public double R2;
    }
}
