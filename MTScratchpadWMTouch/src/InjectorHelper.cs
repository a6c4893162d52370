/*
 * Wraps Windows touch injection. Initialize enables injection once, and each Touch call then turns
 * the current contacts into one frame of POINTER_TOUCH_INFO records, injected in a single call. A
 * contact's device handle selects its display through the map, and contacts whose handle has no
 * entry or no display are dropped. The private structs mirror the native layouts field for field,
 * so their order and types must stay as they are.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using CoreSHID;
using Microsoft.Samples.Touch.MTScratchpadWMTouch;

namespace WindowsAPI
{
    /// <summary>
    /// Windows touch injection: each contact is placed on the display paired with the panel it
    /// came from and injected as system touch.
    /// </summary>
    public static class InjectorHelper
    {
        /// <summary>
        /// Injection is initialized for at most this many simultaneous contacts, and
        /// InjectTouchInput refuses a frame with more.
        /// </summary>
        private const int MAX_TOUCH_COUNT = 10;
        private const uint TOUCH_FEEDBACK_DEFAULT = 0x1;
        private const uint PT_TOUCH = 2;
        private const uint POINTER_FLAG_INRANGE = 0x00000002;
        private const uint POINTER_FLAG_INCONTACT = 0x00000004;
        private const uint POINTER_FLAG_DOWN = 0x00010000;
        private const uint POINTER_FLAG_UPDATE = 0x00020000;
        private const uint POINTER_FLAG_UP = 0x00040000;
        private const uint TOUCH_MASK_CONTACTAREA = 0x00000001;
        private const int CONTACT_RADIUS = 2;

        [StructLayout(LayoutKind.Sequential)]
        private struct POINTER_INFO
        {
            public uint pointerType;
            public uint pointerId;
            public uint frameId;
            public uint pointerFlags;
            public IntPtr sourceDevice;
            public IntPtr hwndTarget;
            public int ptPixelLocationX;
            public int ptPixelLocationY;
            public int ptHimetricLocationX;
            public int ptHimetricLocationY;
            public int ptPixelLocationRawX;
            public int ptPixelLocationRawY;
            public int ptHimetricLocationRawX;
            public int ptHimetricLocationRawY;
            public uint dwTime;
            public uint historyCount;
            public int inputData;
            public uint dwKeyStates;
            public ulong PerformanceCount;
            public int ButtonChangeType;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct POINTER_TOUCH_INFO
        {
            public POINTER_INFO pointerInfo;
            public uint touchFlags;
            public uint touchMask;
            public RemapTouchinjectForm.RECT rcContact;
            public RemapTouchinjectForm.RECT rcContactRaw;
            public uint orientation;
            public uint pressure;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool InitializeTouchInjection(uint maxCount, uint dwMode);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool InjectTouchInput(uint count, [In] POINTER_TOUCH_INFO[] contacts);

        /// <summary>
        /// Must run before Touch, since InjectTouchInput fails until injection is initialized; a
        /// failure throws with the last Win32 error.
        /// </summary>
        public static void Initialize()
        {
            if (!InitializeTouchInjection(MAX_TOUCH_COUNT, TOUCH_FEEDBACK_DEFAULT))
                throw new Win32Exception(Marshal.GetLastWin32Error());
        }

        /// <summary>
        /// Injects every contact whose panel is in the map, the panel's 0..4095 range scaled into
        /// its display's bounds. Returns 0 on success, else the error of the injection.
        /// </summary>
        public static int Touch(ConcurrentDictionary<int, TouchPointData> points, ConcurrentDictionary<IntPtr, MatchMappingHandle> map)
        {
            List<POINTER_TOUCH_INFO> contacts = new List<POINTER_TOUCH_INFO>();
            foreach (TouchPointData tp in points.Values)
            {
                MatchMappingHandle pair;
                if (!map.TryGetValue(tp.Dhandle, out pair) || pair.ScreenN == null)
                    continue;
                ScreenPropertyItem screen = pair.ScreenN;
                // Scales the logical position to pixels. With a 4095 resolution and a 1920-wide
                // display at left 0, TX 0 maps to pixel 0 and TX 4095 maps to 1919, the last
                // column, hence BoundWidth - 1.
                int x = (int)(screen.BoundLeft + tp.TX * (screen.BoundWidth - 1) / RemapTouchinjectForm.LOGICAL_RESOLUTION);
                int y = (int)(screen.BoundTop + tp.TY * (screen.BoundHeight - 1) / RemapTouchinjectForm.LOGICAL_RESOLUTION);

                POINTER_TOUCH_INFO c = new POINTER_TOUCH_INFO();
                c.pointerInfo.pointerType = PT_TOUCH;
                c.pointerInfo.pointerId = (uint)tp.Id;
                c.pointerInfo.ptPixelLocationX = x;
                c.pointerInfo.ptPixelLocationY = y;
                // DOWN and MOVE contacts are marked in range and in contact. Any other flag, UP
                // included, is sent as a bare UP, which lifts the pointer.
                if (tp.Flags == RemapTouchinjectForm.TOUCHEVENTF_DOWN)
                    c.pointerInfo.pointerFlags = POINTER_FLAG_DOWN | POINTER_FLAG_INRANGE | POINTER_FLAG_INCONTACT;
                else if (tp.Flags == RemapTouchinjectForm.TOUCHEVENTF_MOVE)
                    c.pointerInfo.pointerFlags = POINTER_FLAG_UPDATE | POINTER_FLAG_INRANGE | POINTER_FLAG_INCONTACT;
                else
                    c.pointerInfo.pointerFlags = POINTER_FLAG_UP;
                // The contact area is a 5 by 5 pixel square centred on the point, from x - 2 to x
                // + 2.
                c.touchMask = TOUCH_MASK_CONTACTAREA;
                c.rcContact.left = x - CONTACT_RADIUS;
                c.rcContact.top = y - CONTACT_RADIUS;
                c.rcContact.right = x + CONTACT_RADIUS;
                c.rcContact.bottom = y + CONTACT_RADIUS;
                contacts.Add(c);
            }
            // When nothing is mapped no call is made, and the frame counts as a success.
            if (contacts.Count == 0)
                return 0;
            if (!InjectTouchInput((uint)contacts.Count, contacts.ToArray()))
            {
                int err = Marshal.GetLastWin32Error();
                // A failure with no last error is reported as 1, so callers never read it as 0,
                // the success value.
                return err != 0 ? err : 1;
            }
            return 0;
        }
    }
}
