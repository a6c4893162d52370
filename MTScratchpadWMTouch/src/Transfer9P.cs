/*
 * Maps a raw touch point to a corrected point using nine calibration touches. Transform first runs
 * the point through each of the five matrices in HMatrixDict (keys 0 to 4) via trapezoidCorrection
 * and clamps each result with boundarylimit. regionDecider then places the point in one of four
 * quadrants around the centre touch, or in 0. For a quadrant, three of the candidates are blended
 * using weights from distanceProvider and then pulled toward one of them; for 0, the key-0 result
 * is returned as it is. CaliPoints must be filled 3 by 3, and HMatrixDict must hold keys 0 to 4,
 * before Transform is called.
 */
using System;
using System.Drawing;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public class Transfer9P : TransferFunctionsBase
    {
        /// <summary>
        /// Returns 1 to 4 for the quadrant around the centre touch that holds p, or 0 when none of
        /// the tests below holds.
        /// </summary>
        private int regionDecider(PointF p)
        {

            int region = 0;

            PointF[] touchPoints = new PointF[9];

            // CaliPoints is [column, row], so these are flattened column by column: index 4 is the
            // centre touch CaliPoints[1, 1], 1 the left-middle one and 3 the top-middle one.
            touchPoints[0] = CaliPoints[0, 0].TouchLoc;
            touchPoints[1] = CaliPoints[0, 1].TouchLoc;
            touchPoints[2] = CaliPoints[0, 2].TouchLoc;
            touchPoints[3] = CaliPoints[1, 0].TouchLoc;
            touchPoints[4] = CaliPoints[1, 1].TouchLoc;
            touchPoints[5] = CaliPoints[1, 2].TouchLoc;
            touchPoints[6] = CaliPoints[2, 0].TouchLoc;
            touchPoints[7] = CaliPoints[2, 1].TouchLoc;
            touchPoints[8] = CaliPoints[2, 2].TouchLoc;


            float delta1;
            float delta2;
            float delta3;
            float delta4;

            // Each delta is the cross product (B - A) x (p - A) for a line from touch A to touch
            // B, so its sign tells which side of the line p is on, and it is 0 on the line. delta1
            // uses top-middle to centre, delta2 centre to bottom-middle, delta3 left-middle to
            // centre, and delta4 centre to right-middle.
            delta1 = (touchPoints[3].Y - touchPoints[4].Y) * (p.X) + (touchPoints[4].X - touchPoints[3].X) * (p.Y) + (touchPoints[3].X) * (touchPoints[4].Y) - (touchPoints[4].X) * (touchPoints[3].Y);
            delta2 = (touchPoints[4].Y - touchPoints[5].Y) * (p.X) + (touchPoints[5].X - touchPoints[4].X) * (p.Y) + (touchPoints[4].X) * (touchPoints[5].Y) - (touchPoints[5].X) * (touchPoints[4].Y);
            delta3 = (touchPoints[1].Y - touchPoints[4].Y) * (p.X) + (touchPoints[4].X - touchPoints[1].X) * (p.Y) + (touchPoints[1].X) * (touchPoints[4].Y) - (touchPoints[4].X) * (touchPoints[1].Y);
            delta4 = (touchPoints[4].Y - touchPoints[7].Y) * (p.X) + (touchPoints[7].X - touchPoints[4].X) * (p.Y) + (touchPoints[4].X) * (touchPoints[7].Y) - (touchPoints[7].X) * (touchPoints[4].Y);

            //x'=-x y'=-y
            if (touchPoints[1].X > touchPoints[4].X)
            {
                // A left-middle touch to the right of the centre means a mirrored x axis, so the
                // signs for the two horizontal lines are flipped to keep the tests below valid.
                delta3 = -delta3;
                delta4 = -delta4;
            }

            if (touchPoints[3].Y > touchPoints[4].Y)
            {
                // Likewise, a top-middle touch below the centre means a mirrored y axis, which
                // flips the signs for the two vertical lines.
                delta1 = -delta1;
                delta2 = -delta2;
            }

            // In unmirrored screen axes, 1 is above-left of the centre, 2 below-left, 3
            // below-right and 4 above-right, and each zero case assigns points on a dividing line.
            // Example: centre (500, 400), top-middle (500, 100), left-middle (100, 400) and p
            // (300, 200) give delta1 = -90000 + 200000 - 50000 = 60000 and delta3 = 80000 + 40000
            // - 200000 = -80000, so p is in region 1.
            if (p == touchPoints[4])
                region = 1;
            else if (delta1 > 0 && delta3 < 0 || delta1 == 0 && delta3 < 0)
                region = 1;
            else if (delta2 > 0 && delta3 > 0 || delta2 > 0 && delta3 == 0)
                region = 2;
            else if (delta2 < 0 && delta4 > 0 || delta2 == 0 && delta4 > 0)
                region = 3;
            else if (delta1 < 0 && delta4 < 0 || delta1 < 0 && delta4 == 0)
                region = 4;
            else
                region = 0;
            return region;
        }
        /// <summary>
        /// p must be in the same touch coordinates as the calibration TouchLoc values, since
        /// regionDecider and the distances compare p with them directly.
        /// </summary>
        public override PointF Transform(PointF p)
        {
            PointF correctedp = new PointF(1, 1);
            PointF topleft = new PointF(1, 1);
            PointF topright = new PointF(1, 1);
            PointF bottomleft = new PointF(1, 1);
            PointF bottomright = new PointF(1, 1);
            PointF center = new PointF(1, 1);

            float distancex = 0;
            float distancey = 0;
            float distanceSum = 0;

            // The candidates come from HMatrixDict keys 0 to 4, and the local names only label
            // them. Each candidate is clamped by boundarylimit before use, but p itself is not
            // clamped.
            topleft = trapezoidCorrection(p, HMatrixDict[0]);
            topright = trapezoidCorrection(p, HMatrixDict[1]);
            bottomleft = trapezoidCorrection(p, HMatrixDict[2]);
            bottomright = trapezoidCorrection(p, HMatrixDict[3]);
            center = trapezoidCorrection(p, HMatrixDict[4]);

            topleft = boundarylimit(topleft);
            topright = boundarylimit(topright);
            bottomleft = boundarylimit(bottomleft);
            bottomright = boundarylimit(bottomright);
            center = boundarylimit(center);

            // Each quadrant case blends three candidates A, B and a target K as ((A(1 - dx) + K
            // dx) dy + (B(1 - dy) + K dy) dx) / (dx + dy), and then pulls the result toward K.
            int region = regionDecider(p);
            switch (region)
            {
                // For region 1, A is center, B is bottomleft and K is topright, and both distance
                // spans are the centre touch's own coordinates.
                case 1:

                    distancex = distanceProvider(p.X, CaliPoints[1, 1].TouchLoc.X, CaliPoints[1, 1].TouchLoc.X);
                    distancey = distanceProvider(p.Y, CaliPoints[1, 1].TouchLoc.Y, CaliPoints[1, 1].TouchLoc.Y);
                    distanceSum = distancex + distancey;
                    // A zero sum would divide by zero in the blend, so K is used directly.
                    if (distanceSum == 0)
                    {
                        correctedp.X = topright.X;
                        correctedp.Y = topright.Y;
                    }
                    else
                    {
                        // Example: dx = dy = 0.5 gives 0.25 A + 0.25 B + 0.5 K. The final else
                        // branch then takes 0.6 of that plus 0.4 K, which is 0.15 A + 0.15 B + 0.7
                        // K.
                        correctedp.X = (float)((center.X * (1 - distancex) + topright.X * distancex) * distancey + (bottomleft.X * (1 - distancey) + topright.X * distancey) * distancex) / (distanceSum);
                        correctedp.Y = (float)((center.Y * (1 - distancex) + topright.Y * distancex) * distancey + (bottomleft.Y * (1 - distancey) + topright.Y * distancey) * distancex) / (distanceSum);

                        // Bands are checked from the top. If both distances are above 0.9 the
                        // result snaps to K; above 0.8 it keeps 10% of the blend, above 0.6 it
                        // keeps 30%, and otherwise it keeps 60%. The other cases repeat this with
                        // their own K.
                        if (distancex > 0.9 && distancey > 0.9)
                        {
                            correctedp.X = topright.X;
                            correctedp.Y = topright.Y;
                        }
                        else if (distancex > 0.8 && distancey > 0.8)
                        {
                            correctedp.X = (float)(correctedp.X * 0.1 + topright.X * 0.9);
                            correctedp.Y = (float)(correctedp.Y * 0.1 + topright.Y * 0.9);
                        }
                        else if (distancex > 0.6 && distancey > 0.6)
                        {
                            correctedp.X = (float)(correctedp.X * 0.3 + topright.X * 0.7);
                            correctedp.Y = (float)(correctedp.Y * 0.3 + topright.Y * 0.7);
                        }
                        else
                        {
                            correctedp.X = (float)(correctedp.X * 0.6 + topright.X * 0.4);
                            correctedp.Y = (float)(correctedp.Y * 0.6 + topright.Y * 0.4);
                        }
                    }
                    break;
                // For region 2, A is bottomright, B is topright and K is bottomleft. The y span
                // runs from the centre touch to Height, and the x span is the centre's own x.
                case 2:
                    distancex = distanceProvider(p.X, CaliPoints[1, 1].TouchLoc.X, CaliPoints[1, 1].TouchLoc.X);
                    distancey = distanceProvider(p.Y, CaliPoints[1, 1].TouchLoc.Y, Math.Abs(Height - CaliPoints[1, 1].TouchLoc.Y));
                    distanceSum = distancex + distancey;

                    correctedp.X = (float)((bottomright.X * (1 - distancex) + bottomleft.X * distancex) * distancey + (topright.X * (1 - distancey) + bottomleft.X * distancey) * distancex) / (distanceSum);
                    correctedp.Y = (float)((bottomright.Y * (1 - distancex) + bottomleft.Y * distancex) * distancey + (topright.Y * (1 - distancey) + bottomleft.Y * distancey) * distancex) / (distanceSum);

                    if (distancex > 0.9 && distancey > 0.9)
                    {
                        correctedp.X = bottomleft.X;
                        correctedp.Y = bottomleft.Y;
                    }
                    else if (distancex > 0.8 && distancey > 0.8)
                    {
                        correctedp.X = (float)(correctedp.X * 0.1 + bottomleft.X * 0.9);
                        correctedp.Y = (float)(correctedp.Y * 0.1 + bottomleft.Y * 0.9);
                    }
                    else if (distancex > 0.6 && distancey > 0.6)
                    {
                        correctedp.X = (float)(correctedp.X * 0.3 + bottomleft.X * 0.7);
                        correctedp.Y = (float)(correctedp.Y * 0.3 + bottomleft.Y * 0.7);
                    }
                    else
                    {
                        correctedp.X = (float)(correctedp.X * 0.6 + bottomleft.X * 0.4);
                        correctedp.Y = (float)(correctedp.Y * 0.6 + bottomleft.Y * 0.4);
                    }
                    break;
                // For region 3, A is bottomleft, B is center and K is bottomright, and the spans
                // run from the centre touch to Width and to Height.
                case 3:
                    distancex = distanceProvider(p.X, CaliPoints[1, 1].TouchLoc.X, Math.Abs(Width - CaliPoints[1, 1].TouchLoc.X));
                    distancey = distanceProvider(p.Y, CaliPoints[1, 1].TouchLoc.Y, Math.Abs(Height - CaliPoints[1, 1].TouchLoc.Y));
                    distanceSum = distancex + distancey;

                    correctedp.X = (float)((bottomleft.X * (1 - distancex) + bottomright.X * distancex) * distancey + (center.X * (1 - distancey) + bottomright.X * distancey) * distancex) / (distanceSum);
                    correctedp.Y = (float)((bottomleft.Y * (1 - distancex) + bottomright.Y * distancex) * distancey + (center.Y * (1 - distancey) + bottomright.Y * distancey) * distancex) / (distanceSum);

                    if (distancex > 0.9 && distancey > 0.9)
                    {
                        correctedp.X = bottomright.X;
                        correctedp.Y = bottomright.Y;
                    }
                    else if (distancex > 0.8 && distancey > 0.8)
                    {
                        correctedp.X = (float)(correctedp.X * 0.1 + bottomright.X * 0.9);
                        correctedp.Y = (float)(correctedp.Y * 0.1 + bottomright.Y * 0.9);
                    }
                    else if (distancex > 0.6 && distancey > 0.6)
                    {
                        correctedp.X = (float)(correctedp.X * 0.3 + bottomright.X * 0.7);
                        correctedp.Y = (float)(correctedp.Y * 0.3 + bottomright.Y * 0.7);
                    }
                    else
                    {
                        correctedp.X = (float)(correctedp.X * 0.6 + bottomright.X * 0.4);
                        correctedp.Y = (float)(correctedp.Y * 0.6 + bottomright.Y * 0.4);
                    }
                    break;
                // For region 4, A is topright, B is bottomright and K is center. The x span runs
                // from the centre touch to Width, and the y span is the centre's own y.
                case 4:
                    distancex = distanceProvider(p.X, CaliPoints[1, 1].TouchLoc.X, Math.Abs(Width - CaliPoints[1, 1].TouchLoc.X));
                    distancey = distanceProvider(p.Y, CaliPoints[1, 1].TouchLoc.Y, CaliPoints[1, 1].TouchLoc.Y);
                    distanceSum = distancex + distancey;
                    correctedp.X = (float)((topright.X * (1 - distancex) + center.X * distancex) * distancey + (bottomright.X * (1 - distancey) + center.X * distancey) * distancex) / (distanceSum);
                    correctedp.Y = (float)((topright.Y * (1 - distancex) + center.Y * distancex) * distancey + (bottomright.Y * (1 - distancey) + center.Y * distancey) * distancex) / (distanceSum);

                    if (distancex > 0.9 && distancey > 0.9)
                    {
                        correctedp.X = center.X;
                        correctedp.Y = center.Y;
                    }
                    else if (distancex > 0.8 && distancey > 0.8)
                    {
                        correctedp.X = (float)(correctedp.X * 0.1 + center.X * 0.9);
                        correctedp.Y = (float)(correctedp.Y * 0.1 + center.Y * 0.9);
                    }
                    else if (distancex > 0.6 && distancey > 0.6)
                    {
                        correctedp.X = (float)(correctedp.X * 0.3 + center.X * 0.7);
                        correctedp.Y = (float)(correctedp.Y * 0.3 + center.Y * 0.7);
                    }
                    else
                    {
                        correctedp.X = (float)(correctedp.X * 0.6 + center.X * 0.4);
                        correctedp.Y = (float)(correctedp.Y * 0.6 + center.Y * 0.4);
                    }
                    break;
                // Region 0 returns the clamped key-0 candidate without any blending.
                default:
                    correctedp = topleft;
                    break;
            }
            return correctedp;
        }
    }
}
