using System;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// A calibration setting, read from setting\&lt;name&gt;.xml: the grid of targets, the
    /// regions between them, and how the result is written.
    /// </summary>
    public class CaliSetting
    {
        public String ShowString { set; get; }
        public String TransferName { set; get; }
        public String AreaGetterClassName { set; get; }
        public Boolean IsSisSetValue { set; get; }
        public int ColPointCnt { set; get; }
        public int RowPointCnt { set; get; }
        /// <summary>
        /// The step to each column (row) as a share of the width (height), from the previous one.
        /// </summary>
        public float[] ColSpacingRatio { set; get; }
        public float[] RowSpacingRatio { set; get; }
        /// <summary>
        /// RegionMap[row][col] is the region number of the cell right of and below target
        /// (col, row); numbers run from 1.
        /// </summary>
        public int[][] RegionMap { set; get; }
        public CaliSetting()
        {
        }
    }
}
