/*
 * Rebuilds displaylist on each getscreen call from Screen.AllScreens, copying each display's
 * device name, bounds and primary flag into a ScreenPropertyItem.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// Lists the displays, numbered from 1 in the order the system gives them, with their bounds.
    /// </summary>
    public class Findscreen
    {
        public List<ScreenPropertyItem> displaylist = new List<ScreenPropertyItem>();

        public void getscreen()
        {
            // A fresh list, so entries from an earlier call are dropped.
            displaylist = new List<ScreenPropertyItem>();
            foreach (Screen sc in Screen.AllScreens)
            {
                ScreenPropertyItem scp = new ScreenPropertyItem();
                // Count is read before Add, which gives 1 for the first display, 2 for the second,
                // and so on.
                scp.ScreenNumber = displaylist.Count + 1;
                scp.DeviceName = sc.DeviceName;
                scp.BoundWidth = sc.Bounds.Width;
                scp.BoundHeight = sc.Bounds.Height;
                scp.BoundLeft = sc.Bounds.Left;
                scp.BoundTop = sc.Bounds.Top;
                scp.iSPrimaryScreen = sc.Primary;
                displaylist.Add(scp);
            }
        }
    }
}
