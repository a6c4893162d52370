using System;
using System.Drawing;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// A convex four-cornered region, given by its corners, that tells where a point lies
    /// against it: on a corner, on an edge, inside or outside.
    /// </summary>
    public class Trapezium
    {
        private PointF _tl;
        private PointF _tr;
        private PointF _bl;
        private PointF _br;

        public Trapezium(PointF TL, PointF TR, PointF BL, PointF BR)
        {
            _tl = TL;
            _tr = TR;
            _bl = BL;
            _br = BR;
        }

        public PTRelation CheckRelation(PointF p)
        {
            if (p == _tl) return PTRelation.OnTopLeft;
            if (p == _tr) return PTRelation.OnTopRight;
            if (p == _bl) return PTRelation.OnBottomLeft;
            if (p == _br) return PTRelation.OnBottomRight;
            if (onEdge(_tl, _tr, p)) return PTRelation.OnTop;
            if (onEdge(_bl, _br, p)) return PTRelation.OnButtom;
            if (onEdge(_tl, _bl, p)) return PTRelation.OnLeft;
            if (onEdge(_tr, _br, p)) return PTRelation.OnRight;

            // Going round TL, TR, BR, BL, an inside point lies on the same side of every edge.
            double c1 = cross(_tl, _tr, p);
            double c2 = cross(_tr, _br, p);
            double c3 = cross(_br, _bl, p);
            double c4 = cross(_bl, _tl, p);
            if ((c1 > 0 && c2 > 0 && c3 > 0 && c4 > 0) || (c1 < 0 && c2 < 0 && c3 < 0 && c4 < 0))
                return PTRelation.Inside;
            return PTRelation.Outside;
        }

        private static double cross(PointF a, PointF b, PointF p)
        {
            return ((double)b.X - a.X) * ((double)p.Y - a.Y) - ((double)b.Y - a.Y) * ((double)p.X - a.X);
        }

        private static bool onEdge(PointF a, PointF b, PointF p)
        {
            return cross(a, b, p) == 0
                && p.X >= Math.Min(a.X, b.X) && p.X <= Math.Max(a.X, b.X)
                && p.Y >= Math.Min(a.Y, b.Y) && p.Y <= Math.Max(a.Y, b.Y);
        }
    }
}
