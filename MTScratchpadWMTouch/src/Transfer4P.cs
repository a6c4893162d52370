/*
 * Corrects a touch point with one of several matrices, chosen by the calibration region that holds
 * the point. Transform asks regionDecider for a key into HMatrixDict and hands the point and that
 * matrix to trapezoidCorrection. DictRegions and HMatrixDict must share keys, with key 0 covering
 * the whole touch screen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    public class Transfer4P : TransferFunctionsBase
    {
        /// <summary>
        /// Returns the first sub-region that holds p strictly inside. Otherwise it settles points
        /// that lie on region borders, and it falls back to 0.
        /// </summary>
        private int regionDecider(PointF p)
        {

            if (this.DictRegions[0].CheckRelation(p) == PTRelation.Outside)// not in touch screen
                return 0;

            Dictionary<int, PTRelation> boundaryRegions = new Dictionary<int, PTRelation>();

            for (int i = 1; i < DictRegions.Count; i++)
            {
                PTRelation r = DictRegions[i].CheckRelation(p);
                if (r == PTRelation.Inside)
                {
                    return i;
                }
                else if (r != PTRelation.Outside)
                {
                    boundaryRegions.Add(i, r);
                }
            }

            // Four border hits mean p is on a corner shared by four regions, and the region that
            // meets p at its bottom-right wins. With two hits, the first one found on its left or
            // bottom edge wins. A single hit is taken as it is, and three hits, like none, return
            // 0.
            if (boundaryRegions.Count == 4)
            {
                foreach (var item in boundaryRegions)
                {
                    if (item.Value == PTRelation.OnBottomRight)
                    {
                        return item.Key;
                    }
                }

                throw new Exception("should not be here..(regiondecider)");
            }
            else if (boundaryRegions.Count == 2)
            {
                foreach (var item in boundaryRegions)
                {

                    if (item.Value == PTRelation.OnLeft)
                    {
                        return item.Key;
                    }

                    if (item.Value == PTRelation.OnButtom)
                    {
                        return item.Key;
                    }
                }
                throw new Exception("should not be here..(regiondecider)");
            }
            else if (boundaryRegions.Count == 1)
            {

                var enumerator = boundaryRegions.GetEnumerator();
                enumerator.MoveNext();
                return enumerator.Current.Key;

            }
            return 0;
        }
        public override PointF Transform(PointF p)
        {
            double[] regionMatrix = HMatrixDict[this.regionDecider(p)];

            return trapezoidCorrection(p, regionMatrix);
        }
    }
}
