/*
 * Holds the values of one touch point in plain read/write properties, and ToString prints every
 * public property as a "Name = value" line using reflection. Nothing is computed or checked here;
 * callers fill the fields and read them back.
 */
using System;
using System.Text;

namespace CoreSHID
{
    public class TouchPointDataFormat8byte
    {
        private int tx;
        private int ty;
        private int id;
        private int flags;
        private int time;
        private int contactX;
        private int contactY;
        private int pressure;
        private IntPtr hHandle;

        public int TX
        {
            set { tx = value; }
            get { return tx; }
        }
        public int TY
        {
            set { ty = value; }
            get { return ty; }
        }
        public int Id
        {
            set { id = value; }
            get { return id; }
        }
        public int Flags
        {
            set { flags = value; }
            get { return flags; }
        }
        public int Time
        {
            set { time = value; }
            get { return time; }
        }
        /// <summary>
        /// Width and Height read and write the contactX and contactY fields, so the property names
        /// differ from the field names.
        /// </summary>
        public int Width
        {
            set { contactX = value; }
            get { return contactX; }
        }
        public int Height
        {
            set { contactY = value; }
            get { return contactY; }
        }
        public int Pressure
        {
            set { pressure = value; }
            get { return pressure; }
        }
        public IntPtr HHandle
        {
            set { hHandle = value; }
            get { return hHandle; }
        }

        /// <summary>
        /// Reflection covers every public instance property, so a property added later appears in
        /// the output automatically. HHandle prints as its numeric pointer value, and each line
        /// ends in CR LF.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (System.Reflection.PropertyInfo pi in this.GetType().GetProperties())
            {
                var Name = pi.Name; //To get the Property Name like Id
                var value = pi.GetValue(this, null); //To get value of Property
                sb.AppendFormat("{0} = {1}\r\n", Name, value);
            }
            return sb.ToString();
        }
    }
}
