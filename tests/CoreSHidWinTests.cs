/*
 * Feeds reports for two panel handles into CoreSHidWin and collects the points raised by OnTouch.
 * It checks flags, handle, position and id while tipoff is in effect, and that nothing more is
 * raised after tipon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CoreSHID;
using Xunit;

namespace Tests
{
    public class CoreSHidWinTests
    {
        [Fact]
        public void ReportsOfAPanelComeOutAsDownMoveUpUntilTipOn()
        {
            var got = new List<TouchPointDataFormat8byte>();
            CoreSHidWin hid = null;
            // CoreSHidWin is created on the UI thread with the handle of a shown form.
            Form window = Desk.Ui(() => { var f = new Form(); f.Show(); hid = new CoreSHidWin(f.Handle, false, 0, 0); return f; });
            hid.OnTouch += (s, e) => { lock (got) got.AddRange(e.Points); };
            hid.tipoff();

            Desk.Touch("0x1001 1 0 100 200");
            Desk.Touch("0x1001 1 0 110 210");
            Desk.Touch("0x1001 0 0 110 210");
            // A single report with two contacts: id 0 at (300, 400) and id 1 at (500, 600). Both
            // are first reports, so both come out as down.
            Desk.Touch("0x2001 1 0 300 400 1 1 500 600");
            Desk.Until(() => { lock (got) return got.Count == 5; }, "five points");

            lock (got)
            {
                // Flags 2, 1 and 4 are down, move and up. The second report of 0x1001 at a new
                // place is the move.
                Assert.Equal(new[] { 2, 1, 4, 2, 2 }, got.Select(p => p.Flags));
                Assert.Equal(new[] { 0x1001, 0x1001, 0x1001, 0x2001, 0x2001 }, got.Select(p => (int)p.HHandle));
                Assert.Equal(new[] { 100, 110, 110, 300, 500 }, got.Select(p => p.TX));
                Assert.Equal(new[] { 200, 210, 210, 400, 600 }, got.Select(p => p.TY));
                Assert.Equal(new[] { 0, 0, 0, 0, 1 }, got.Select(p => p.Id));
            }

            hid.tipon();
            Desk.Touch("0x2001 0 0 300 400 0 1 500 600");
            Desk.Touch("0x1001 1 0 100 200");
            // There is no state to wait on, so a fixed pause is used before checking that the
            // count is still 5.
            System.Threading.Thread.Sleep(500);
            lock (got)
                Assert.Equal(5, got.Count);
            Desk.Ui(() => window.Close());
        }
    }
}
