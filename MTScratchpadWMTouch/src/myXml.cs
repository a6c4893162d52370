using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// The settings kept in PCTUtility.xml. Public setters and the parameterless constructor let
    /// XmlSerializer fill it; a value missing from the file keeps the default set here.
    /// </summary>
    public class myXml
    {
        public float penWidth { set; get; }
        public Boolean enableSimulation { set; get; }
        public SmoothingMode smoothMode { set; get; }
        public Boolean enhanceSmoothMode { set; get; }
        public List<FwIdItem> FwIdItems { set; get; }
        /// <summary>
        /// Never null, so chkMapping can count it before the first matching.
        /// </summary>
        public List<MatchMappping> MatchMap { set; get; }
        public Boolean SaveLog { set; get; }
        public Boolean Use3PtDraw { set; get; }
        /// <summary>
        /// On by default, so a calibration writes its result to the panels.
        /// </summary>
        public Boolean AutoWriteMcu { set; get; }
        public Boolean EnableMouse { set; get; }
        public int TouchTestDelayMS { set; get; }
        public myXml()
        {
            FwIdItems = new List<FwIdItem>();
            MatchMap = new List<MatchMappping>();
            AutoWriteMcu = true;
            TouchTestDelayMS = 1000;
        }
    }
}
