using System;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// A task ID and the name of its firmware, as listed in FWName.xml.
    /// </summary>
    public class FwIdName
    {
        public String ID { set; get; }
        public String Name { set; get; }
        public FwIdName()
        {
        }
    }
}
