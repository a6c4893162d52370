using System.Drawing;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// Pen colours: black for the primary contact, the others take turns through a palette.
    /// </summary>
    public class TouchColor
    {
        private static readonly Color[] _secondary = { Color.Red, Color.Blue, Color.Green, Color.Orange, Color.Purple, Color.Brown };
        private int _next;

        public Color GetColor(bool primary)
        {
            if (primary)
                return Color.Black;
            Color c = _secondary[_next];
            _next = (_next + 1) % _secondary.Length;
            return c;
        }
    }
}
