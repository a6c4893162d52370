using System.Collections.Generic;
using System.Drawing;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// Strokes in the order they were added, looked up by contact id.
    /// </summary>
    public class CollectionOfStrokes
    {
        private List<Stroke> _strokes = new List<Stroke>();

        public void Add(Stroke stroke)
        {
            _strokes.Add(stroke);
        }

        /// <summary>
        /// The stroke of the contact id, or null.
        /// </summary>
        public Stroke Get(int id)
        {
            return _strokes.Find(s => s.Id == id);
        }

        /// <summary>
        /// Takes the stroke of the contact id out and returns it, or null.
        /// </summary>
        public Stroke Remove(int id)
        {
            Stroke stroke = Get(id);
            if (stroke != null)
                _strokes.Remove(stroke);
            return stroke;
        }

        public void Clear()
        {
            _strokes.Clear();
        }

        public void Draw(Graphics g)
        {
            foreach (Stroke stroke in _strokes)
                stroke.DrawCurve(g);
        }
    }
}
