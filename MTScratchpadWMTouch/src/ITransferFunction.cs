/*
 * Declares a point-to-point transform with settable dimensions, trapezium regions and double
 * arrays keyed by integer, and a two-dimensional calibration point grid.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public interface ITransferFunction
    {
        int Height { get; set; }
        int Width { get; set; }
        Dictionary<int, Trapezium> DictRegions { get; set; }
        Dictionary<int, double[]> HMatrixDict { get; set; }
        CaliPoint[,] CaliPoints { get; set; }
        
        PointF Transform(PointF p);
    }
}
