/*
 * Drives calibration end to end on two displays. startCalibration clicks the tool from the main
 * window and waits until both panels got tip mode 1 and the first target is ready. hold sends a
 * contact that is never lifted, lift ends it, and taken reads how many targets the form has
 * accepted. The first test computes where each of nine targets was touched per display, then
 * checks that every region's logged projective parameters carry those touches back onto the
 * targets. The second test checks when a held contact takes a target and that Esc returns to the
 * main window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Samples.Touch.MTScratchpadWMTouch;
using Xunit;

namespace Tests
{
    public class CalibrationTests
    {
        /// <summary>
        /// UiLater is used because the click handler opens a form that keeps the UI call from
        /// returning. Exactly two "tip mode 1" lines after the mark are expected, one per panel.
        /// </summary>
        static QuavadexCaliForm startCalibration(WelcomeForm main)
        {
            int mark = Desk.LogMark();
            Desk.UiLater(() => Desk.Call(main, "picCalibrateTool2_Click", null, EventArgs.Empty));
            Desk.Until(() => Desk.LogSince(mark).Count(l => l.EndsWith("tip mode 1")) == 2, "tip mode 1 to both panels");
            var cali = (QuavadexCaliForm)Desk.Open("QuavadexCaliForm");
            Desk.Until(() => !(bool)Desk.Get(cali, "_doinit"), "the first target");
            return cali;
        }

        /// <summary>
        /// Sends moves + 1 identical reports for contact 0 with status 1 and no lift, so hold(p, x,
        /// y, 100) writes 101 reports.
        /// </summary>
        static void hold(string panel, int x, int y, int moves)
        {
            Desk.Touch(string.Format("{0} 1 0 {1} {2}", panel, x, y));
            for (int i = 0; i < moves; i++)
                Desk.Touch(string.Format("{0} 1 0 {1} {2}", panel, x, y));
        }

        /// <summary>
        /// Status 0 with zero coordinates ends contact 0 on that panel.
        /// </summary>
        static void lift(string panel)
        {
            Desk.Touch(panel + " 0 0 0 0");
        }

        /// <summary>
        /// The pause gives the UI thread time to consume the reports before calibrationIndex is
        /// read on it.
        /// </summary>
        static int taken(QuavadexCaliForm cali)
        {
            System.Threading.Thread.Sleep(300);
            return Desk.Ui(() => (int)Desk.Get(cali, "calibrationIndex"));
        }

        [Fact]
        public void EachRegionsParametersCarryTheTouchesBackOntoTheTargets()
        {
            // Pairs 0x1001 with display 1 and 0x2001 with display 2, so calibration runs over
            // both.
            Desk.SaveMatching(0x1001, 0x2001);
            var main = Desk.ShowMain();
            var devices = new Finddevice();
            devices.getdevicefunction();
            // start stays at this test's first log line. mark is moved past each display's
            // parameter block, so display 2's search cannot hit display 1's lines.
            int start = Desk.LogMark(), mark = start;
            var cali = startCalibration(main);

            var panels = new[] { "0x1001", "0x2001" };
            for (int screen = 0; screen < 2; screen++)
            {
                Desk.Until(() => Desk.Ui(() => (int)Desk.Get(cali, "CaliIndex") == screen && cali.Visible && !(bool)Desk.Get(cali, "_isCaliDone") && (int)Desk.Get(cali, "calibrationIndex") == 0), "display " + (screen + 1));
                if (screen > 0)
                    lift(panels[screen - 1]);
                var points = Desk.Ui(() => (CaliPoint[,])Desk.Get(cali, "_caliPoints"));
                int width = Desk.Ui(() => cali.Width);
                int height = Desk.Ui(() => cali.Height);
                var touch = new PointF[3, 3];
                for (int i = 0; i < 9; i++)
                {
                    // Targets are taken in the order c = i / 3, r = i % 3, so i = 4 is c = 1, r =
                    // 1, the middle target.
                    int c = i / 3, r = i % 3;
                    // Off the target by a few pixels, differently for each target.
                    int x = (int)((points[c, r].ScreenLoc.X + 5 + 3 * c - 2 * r) * 4095 / width);
                    int y = (int)((points[c, r].ScreenLoc.Y - 4 + 2 * r + c) * 4095 / height);
                    // touch is the point the parameters are expected to be fitted on: the raw
                    // value converted to a whole pixel and back to 0..4095 over width - 1. A raw x
                    // of 221 at width 1920 gives pixel 103, then 219.79.
                    touch[c, r] = new PointF((int)(x / 4095.0 * width) * 4095f / (width - 1), (int)(y / 4095.0 * height) * 4095f / (height - 1));
                    hold(panels[screen], x, y, 100);
                    // As a person does: a lift once the icon has flown on to the next target; the
                    // last target is lifted once the next display is up.
                    if (i < 8)
                    {
                        // The target counts as taken when there are i + 1 full icons and timer2
                        // has stopped. Only then is the finger lifted.
                        Desk.Until(() => Desk.Ui(() => ((List<PictureBox>)Desk.Get(cali, "_touchFullIcons")).Count == i + 1 && !((Timer)Desk.Get(cali, "timer2")).Enabled), "target " + (i + 2));
                        lift(panels[screen]);
                    }
                }

                // Finds the controller command path of the panel whose handle matches the hex
                // string, so this display's log lines can be picked out.
                string vendor = devices.pctdevlist.First(d => (int)d.DeviceHandle == Convert.ToInt32(panels[screen], 16)).VendorCMDpathstring;
                Desk.Until(() => Desk.LogSince(mark).Contains("SIS_setCoordinateParam " + vendor + " blocks=4"), "the parameters of display " + (screen + 1));
                var log = Desk.LogSince(mark);
                int at = log.IndexOf("SIS_setCoordinateParam " + vendor + " blocks=4");
                // The blocks=1 line is searched over the whole test's log. values=1 must come
                // before the blocks=4 line.
                Assert.Contains("SIS_setCoordinateParam " + vendor + " blocks=1", Desk.LogSince(start));
                Assert.Contains("SIS_setCoordinateValue " + vendor + " values=1", log.Take(at));
                // Regions 1..4: top left, bottom left, bottom right, top right (setting\9P.xml).
                var corners = new[] { new[] { 0, 0 }, new[] { 0, 1 }, new[] { 1, 1 }, new[] { 1, 0 } };
                for (int k = 0; k < 4; k++)
                {
                    // Each region line is parsed into name=value pairs. Invariant culture keeps
                    // the decimal point parsing the same on every machine.
                    var p = Regex.Matches(log[at + 1 + k], @"(\w+)=(\S+)").Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture));
                    Assert.Equal(k + 1, p["type"]);
                    for (int dc = 0; dc < 2; dc++)
                        for (int dr = 0; dr < 2; dr++)
                        {
                            // Region k covers the 2x2 block of targets whose first corner is
                            // corners[k].
                            int c = corners[k][0] + dc, r = corners[k][1] + dr;
                            double tx = touch[c, r].X, ty = touch[c, r].Y;
                            // The mapped point is (Ax tx + Bx ty + Dx) / w, and likewise for Y
                            // with Ay, By, Dy and the same w. Each must land within half a unit of
                            // the target scaled to 0..4095 over width - 1 or height - 1.
                            double w = p["R1"] * tx + p["R2"] * ty + 1;
                            Assert.InRange((p["Ax"] * tx + p["Bx"] * ty + p["Dx"]) / w - points[c, r].ScreenLoc.X * 4095.0 / (width - 1), -0.5, 0.5);
                            Assert.InRange((p["Ay"] * tx + p["By"] * ty + p["Dy"]) / w - points[c, r].ScreenLoc.Y * 4095.0 / (height - 1), -0.5, 0.5);
                        }
                }
                // at is counted from mark. Adding 5 skips the blocks=4 line and the four region
                // lines after it.
                mark += at + 5;
            }

            Desk.Until(() => Desk.Open("QuavadexShowDialogForm") != null, "the success dialog");
            // The second display's last target is lifted only after the success dialog appears.
            lift("0x2001");
            Desk.Until(() => Desk.Ui(() => main.Visible), "the main window again");
            Desk.Ui(() => main.Close());
        }

        [Fact]
        public void ATargetTakesAHundredMovesAndALiftBeforeTheNextAndEscLeaves()
        {
            Desk.SaveMatching(0x1001, 0x2001);
            var main = Desk.ShowMain();
            var cali = startCalibration(main);

            // After 100 reports the first target is still open. Two more reports at 360 take it.
            hold("0x1001", 400, 400, 99);
            Assert.Equal(0, taken(cali));
            hold("0x1001", 400, 400, 1);
            Assert.Equal(1, taken(cali));
            // Moving the unlifted contact elsewhere takes nothing, and neither does the other
            // panel after the lift. Only a fresh contact on the same panel takes target 2.
            hold("0x1001", 400, 2000, 100);
            Assert.Equal(1, taken(cali));
            lift("0x1001");
            hold("0x2001", 400, 2000, 100);
            Assert.Equal(1, taken(cali));
            hold("0x1001", 400, 2000, 100);
            Assert.Equal(2, taken(cali));

            // The key handler is called directly with Escape.
            Desk.Ui(() => Desk.Call(cali, "QuavadexCaliForm_KeyDown", cali, new KeyEventArgs(Keys.Escape)));
            Desk.Until(() => Desk.Ui(() => main.Visible && !cali.Visible), "the main window again");
            Desk.Ui(() => main.Close());
        }
    }
}
