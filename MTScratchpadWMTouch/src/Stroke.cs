/*
 * Keeps the points one touch contact has drawn and paints them with a round-capped pen of the
 * stroke's colour, width and smoothing mode. Callers Add each point, then either paint only the
 * newest segment with DrawLast or repaint the whole path as one curve with DrawCurve; both draw
 * nothing until two points exist.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// The points one contact has drawn, with its pen.
    /// </summary>
    public class Stroke
    {
        private List<PointF> _points = new List<PointF>();

        public int Id { get; set; }
        public Color Color { get; set; }
        public float PenWidth { get; set; }
        public SmoothingMode SmoothMode { get; set; }

        public void Add(PointF pt)
        {
            _points.Add(pt);
        }

        /// <summary>
        /// Draws the segment to the newest point.
        /// </summary>
        public void DrawLast(Graphics g)
        {
            // With a single point there is no earlier point to join, so one tap leaves no mark.
            if (_points.Count < 2)
                return;
            // A fresh pen is made and disposed on each call, so colour or width changed between
            // calls takes effect at once.
            using (Pen pen = makePen())
            {
                g.SmoothingMode = SmoothMode;
                g.DrawLine(pen, _points[_points.Count - 2], _points[_points.Count - 1]);
            }
        }

        /// <summary>
        /// Draws the whole stroke as one smooth curve.
        /// </summary>
        public void DrawCurve(Graphics g)
        {
            if (_points.Count < 2)
                return;
            using (Pen pen = makePen())
            {
                g.SmoothingMode = SmoothMode;
                g.DrawCurve(pen, _points.ToArray());
            }
        }

        private Pen makePen()
        {
            Pen pen = new Pen(Color, PenWidth);
            // Round caps and joins let segments drawn one at a time by DrawLast meet without gaps
            // or notches.
            pen.StartCap = LineCap.Round;
            pen.EndCap = LineCap.Round;
            pen.LineJoin = LineJoin.Round;
            return pen;
        }
    }
}
