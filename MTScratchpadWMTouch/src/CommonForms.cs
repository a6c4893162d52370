using System.Windows.Forms;


namespace Microsoft.Samples.Touch.MTScratchpadWMTouch {
    /// <summary>The thing we need to know about displays.</summary>
    public class ScreenNameAndPath {
        /// <summary>Number of the screen.</summary>
        public int ScreenNumber { get; set; }
        /// <summary>Device name of the display, WinAPI data.</summary>
        public string DeviceName { get; set; }
        /// <summary>The friendly name of the device.</summary>
        public string DeviceFriendlyName { get; set; }
        /// <summary>Path of the device.</summary>
        public string DeviceMonitorPath { get; set; }
    }

    /// <summary>The thing we need to know about displays.</summary>
    public class ScreenPropertyItem {
        /// <summary>Number of the screen.</summary>
        public int ScreenNumber { get; set; }
        /// <summary>Device name of the display, WinAPI data.</summary>
        public string DeviceName { get; set; }
        /// <summary>Screen width.</summary>
        public double BoundWidth { get; set; }
        /// <summary>Screen height.</summary>
        public double BoundHeight { get; set; }
        /// <summary>Screen left coordinate.</summary>
        public double BoundLeft { get; set; }
        /// <summary>Screen top coordinate.</summary>
        public double BoundTop { get; set; }
        /// <summary>Is this the primary screen.</summary>
        public bool iSPrimaryScreen { get; set; }
    }
}
