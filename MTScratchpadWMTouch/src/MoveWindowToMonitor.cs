using System.Drawing;
using System.Windows.Forms;
using Microsoft.Samples.Touch.MTScratchpadWMTouch;

namespace WindowsAPI
{
    /// <summary>
    /// Puts a form on the bounds of one display; a maximized form is maximized again there.
    /// </summary>
    public static class MoveWindowToMonitor
    {
        public static void Run(Form form, ScreenPropertyItem screen)
        {
            FormWindowState state = form.WindowState;
            if (state != FormWindowState.Normal)
                form.WindowState = FormWindowState.Normal;
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new Rectangle((int)screen.BoundLeft, (int)screen.BoundTop, (int)screen.BoundWidth, (int)screen.BoundHeight);
            if (state != FormWindowState.Normal)
                form.WindowState = state;
        }
    }
}
