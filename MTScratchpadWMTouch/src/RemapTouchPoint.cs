/*
 * Holds one touch contact as plain get/set properties over private fields: position, contact id,
 * flags, a timestamp, contact size, pressure and the path of the reporting device, with no checks
 * or other logic.
 */
using System;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch {
    /// <summary>
    /// One touch contact, with the path of the device that reported it.
    /// </summary>
    public class RemapTouchPoint {
        private int tx;
        private int ty;
        private int id;
        private int flags;
        private int time;
        private int contactX;
        private int contactY;
        private int pressure;
        private string devicepathstring;
        /// <summary>
        /// SysTime and PreSysTime hold two timestamps side by side. Nothing here sets them.
        /// </summary>
        private int systime;
        private int previoussystemtime;
        public int TX {
            get { return tx; }
            set { tx = value; }
        }
        public int TY {
            get { return ty; }
            set { ty = value; }
        }
        public int Id {
            get { return id; }
            set { id = value; }
        }
        public int Flags {
            get { return flags; }
            set { flags = value; }
        }
        public int Time {
            get { return time; }
            set { time = value; }
        }
        /// <summary>
        /// Width reads and writes the contactX field. The property and field names differ, so a
        /// search for Width will not find the field.
        /// </summary>
        public int Width {
            get { return contactX; }
            set { contactX = value; }
        }
        /// <summary>
        /// Height is backed by contactY in the same way. Both values are stored as given, with no
        /// range or sign check.
        /// </summary>
        public int Height {
            get { return contactY; }
            set { contactY = value; }
        }
        public int Pressure {
            get { return pressure; }
            set { pressure = value; }
        }
        public string Devicepathstring {
            get { return devicepathstring; }
            set { devicepathstring = value; }
        }
        public int SysTime {
            get { return systime; }
            set { systime = value; }
        }
        public int PreSysTime {
            get { return previoussystemtime; }
            set { previoussystemtime = value; }
        }
    }
}
