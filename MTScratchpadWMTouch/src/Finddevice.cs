/*
 * Walks the raw input device list in two passes: the first call only sizes the list, and the
 * second fills an unmanaged buffer that is freed in finally on every path. Each HID entry is
 * queried for its usage page, usage and device name. Touch screen collections and vendor
 * collections are gathered separately, then paired by their names with the collection and last
 * instance part cut off. Each call replaces pctdevlist, and a panel with no matching vendor
 * collection gets a null command path.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    /// <summary>
    /// Lists the touch panels from the raw input HID devices: one entry per touch screen
    /// collection (usage page 0x0D, usage 0x04), with the vendor collection (usage page 0xFF00
    /// and up) of the same panel as the path for controller commands.
    /// </summary>
    public class Finddevice
    {
        private const uint RIDI_DEVICENAME = 0x20000007;
        private const uint RIDI_DEVICEINFO = 0x2000000b;
        private const int RIM_TYPEHID = 2;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint GetRawInputDeviceList(IntPtr pRawInputDeviceList, ref uint uiNumDevices, uint cbSize);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint GetRawInputDeviceInfo(IntPtr hDevice, uint uiCommand, IntPtr pData, ref uint pcbSize);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint GetRawInputDeviceInfo(IntPtr hDevice, uint uiCommand, ref CoreSHID.DeviceInfo pData, ref uint pcbSize);

        public List<Devpathstring> pctdevlist = new List<Devpathstring>();

        public void getdevicefunction()
        {
            pctdevlist = new List<Devpathstring>();
            // RAWINPUTDEVICELIST is a handle and a DWORD, padded to the handle's size.
            uint entrySize = (uint)(IntPtr.Size * 2);
            uint count = 0;
            // With a null buffer the call only writes the entry count; a nonzero return or a count
            // of zero leaves pctdevlist empty.
            if (GetRawInputDeviceList(IntPtr.Zero, ref count, entrySize) != 0 || count == 0)
                return;

            IntPtr list = Marshal.AllocHGlobal((int)(count * entrySize));
            var touch = new List<KeyValuePair<IntPtr, string>>();
            var vendor = new List<string>();
            try
            {
                // This call returns the number of entries written, or uint.MaxValue on failure,
                // for instance when devices were added after the count was taken and the buffer is
                // now too small; the early return still frees the buffer in finally.
                count = GetRawInputDeviceList(list, ref count, entrySize);
                if (count == uint.MaxValue)
                    return;
                for (int i = 0; i < count; i++)
                {
                    IntPtr entry = IntPtr.Add(list, (int)(i * entrySize));
                    IntPtr handle = Marshal.ReadIntPtr(entry);
                    // The type DWORD sits right after the handle in each entry, so it is read at
                    // offset IntPtr.Size.
                    if (Marshal.ReadInt32(entry, IntPtr.Size) != RIM_TYPEHID)
                        continue;

                    CoreSHID.DeviceInfo info = new CoreSHID.DeviceInfo();
                    // The call checks this size field, so it must hold the struct's 32 bytes
                    // before the call.
                    info.Size = Marshal.SizeOf(typeof(CoreSHID.DeviceInfo));
                    uint infoSize = (uint)info.Size;
                    if (GetRawInputDeviceInfo(handle, RIDI_DEVICEINFO, ref info, ref infoSize) == uint.MaxValue)
                        continue;
                    string name = deviceName(handle);
                    if (name == null)
                        continue;

                    if (info.UsagePage == 0x0D && info.Usage == 0x04)
                        touch.Add(new KeyValuePair<IntPtr, string>(handle, name));
                    else if (info.UsagePage >= 0xFF00)
                        vendor.Add(name);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(list);
            }

            foreach (var t in touch)
            {
                Devpathstring dev = new Devpathstring();
                dev.DeviceHandle = t.Key;
                dev.TouchScreenpathstring = t.Value;
                // List.Find gives null when no vendor name has the same parent, so
                // VendorCMDpathstring, and the copy below, may be null.
                dev.VendorCMDpathstring = vendor.Find(v => parentOf(v) == parentOf(t.Value));
                dev.CMVendorCMDpathstring = dev.VendorCMDpathstring;
                pctdevlist.Add(dev);
            }
        }

        private static string deviceName(IntPtr handle)
        {
            uint size = 0;
            // The DllImport uses the default ANSI character set, so the size written here counts
            // single-byte characters. That is also the byte count the buffer needs, and it matches
            // PtrToStringAnsi below.
            GetRawInputDeviceInfo(handle, RIDI_DEVICENAME, IntPtr.Zero, ref size);
            if (size == 0)
                return null;
            IntPtr buffer = Marshal.AllocHGlobal((int)size);
            try
            {
                if (GetRawInputDeviceInfo(handle, RIDI_DEVICENAME, buffer, ref size) == uint.MaxValue)
                    return null;
                return Marshal.PtrToStringAnsi(buffer);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// The collections of one panel differ only in "&amp;ColNN" and in the last part of the
        /// instance: \\?\HID#VID_0457&amp;PID_1001&amp;Col01#7&amp;2b1f9a3&amp;0&amp;0000#{...}
        /// gives \\?\HID#VID_0457&amp;PID_1001#7&amp;2b1f9a3&amp;0.
        /// </summary>
        private static string parentOf(string name)
        {
            string[] parts = name.Split('#');
            // A name with fewer than two '#' comes back whole, so it pairs only with an identical
            // name.
            if (parts.Length < 3)
                return name;
            // Only the first "&Col" onward in the hardware part and the text after the last '&' in
            // the instance part are cut; a part without them is kept as is.
            int col = parts[1].IndexOf("&Col", StringComparison.OrdinalIgnoreCase);
            if (col >= 0)
                parts[1] = parts[1].Substring(0, col);
            int last = parts[2].LastIndexOf('&');
            if (last >= 0)
                parts[2] = parts[2].Substring(0, last);
            return parts[0] + "#" + parts[1] + "#" + parts[2];
        }
    }
}
