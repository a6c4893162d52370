/*
 * Drives the matching flow. startMatching answers the first question box with Yes, clicks the
 * tool, and waits for tip mode 1 on both panels and for the first display's prompt. The tests
 * check four things: taps pair each display in turn with the tapped panel; the pairing is saved
 * and accepted by a new main window; Esc during retries to a silent controller ends with _handon
 * false and the other panel's last tip mode command set to 0; and tapping one panel twice neither
 * pairs it twice nor changes the saved map after Esc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Samples.Touch.MTScratchpadWMTouch;
using Xunit;

namespace Tests
{
    public class MatchingTests
    {
        static QuavadexMatchForm startMatching(WelcomeForm main)
        {
            int mark = Desk.LogMark();
            // Desk answers boxes from this queue first, then with OK.
            Desk.Answers.Enqueue(DialogResult.Yes);
            Desk.UiLater(() => Desk.Call(main, "picMatchingTool_Click", null, EventArgs.Empty));
            Desk.Until(() => Desk.LogSince(mark).Count(l => l.EndsWith("tip mode 1")) == 2, "tip mode 1 to both panels");
            var match = (QuavadexMatchForm)Desk.Open("QuavadexMatchForm");
            Desk.Until(() => Desk.Ui(() => ((Control)Desk.Get(match, "_MatchInfo")).Visible), "the first display's prompt");
            return match;
        }

        [Fact]
        public void TapsPairEachDisplayWithThePanelTappedOnItAndTheMainWindowReadsItBack()
        {
            // Without panels SaveMatching only deletes the setting file, so matching starts from
            // nothing.
            Desk.SaveMatching();
            var main = Desk.ShowMain();
            var match = startMatching(main);

            // 0x2001 is tapped on display 1, so the saved order is expected to be 0x2001, then
            // 0x1001.
            Desk.Tap("0x2001", 2000, 2000);
            Desk.Until(() => Desk.Ui(() => ((Control)Desk.Get(match, "_MatchInfo")).Visible && (int)Desk.Get(match, "MatchIndex") == 1), "the second display's prompt");
            Desk.Tap("0x1001", 2000, 2000);
            Desk.Until(() => Desk.Open("QuavadexShowDialogForm") != null, "the success dialog");
            // The tap after the success dialog is what returns to the main window.
            Desk.Tap("0x1001", 100, 100);
            Desk.Until(() => Desk.Ui(() => main.Visible), "the main window again");

            var devices = new Finddevice();
            devices.getdevicefunction();
            // Screen numbers must come back as 1 and 2 in order. Each panel is identified by
            // finding its touch path in a fresh device list.
            var map = Helper.ReadXML<myXml>(Desk.SettingFile).MatchMap;
            Assert.Equal(new[] { 1, 2 }, map.Select(m => m.ScreenN.ScreenNumber));
            Assert.Equal(new[] { 0x2001, 0x1001 }, map.Select(m => (int)devices.pctdevlist.First(d => d.TouchScreenpathstring == m.TouchPathString).DeviceHandle));
            Assert.True(Desk.Ui(() => ((Control)Desk.Get(main, "picCalibrateTool2")).Visible && ((Control)Desk.Get(main, "picBrushTool")).Visible));
            Desk.Ui(() => main.Close());

            // A second main window loads the saved file and must raise neither the
            // missing-matching box nor the changed-matching box.
            var again = Desk.ShowMain();
            Assert.False(Desk.Said("No matching data") || Desk.Said("Matching is changed"));
            Assert.True(Desk.Ui(() => ((Control)Desk.Get(again, "picCalibrateTool2")).Visible && ((Control)Desk.Get(again, "picBrushTool")).Visible));
            Desk.Ui(() => again.Close());
        }

        [Fact]
        public void EscWhileAControllerIsRetriedDoesNotLeaveTouchSwitchedOff()
        {
            Desk.SaveMatching(0x1001, 0x2001);
            var main = Desk.ShowMain();
            var devices = ((Finddevice)Desk.Get(main, "_finddevice")).pctdevlist;
            // The first panel's controller does not answer; each command to it is retried for 4.5 s.
            devices[0].VendorCMDpathstring = "gone";
            int mark = Desk.LogMark();
            Desk.Answers.Enqueue(DialogResult.Yes);
            Desk.UiLater(() => Desk.Call(main, "picMatchingTool_Click", null, EventArgs.Empty));
            Desk.Until(() => Desk.LogSince(mark).Any(l => l.StartsWith("SIS_BypassCommand gone tip mode 1")), "the first try");
            Desk.Until(() => Desk.Open("QuavadexMatchForm") != null, "the matching form");
            var match = (QuavadexMatchForm)Desk.Open("QuavadexMatchForm");
            // UiLater is used because Esc leads to the failure boxes, which keep the call from
            // returning.
            Desk.UiLater(() => Desk.Call(match, "QuavadexMatchForm_KeyDown", match, new KeyEventArgs(Keys.Escape)));

            // Two failures are told, each closed by its OK button: matching cannot start, then
            // touch cannot be switched back on for the first panel.
            for (int i = 0; i < 2; i++)
            {
                // The wait is 30 s because each box waits for a series of retries.
                Desk.Until(() => Desk.Open("QuavadexPerformMatchingDialogForm") != null, "the failure", 30);
                var box = Desk.Open("QuavadexPerformMatchingDialogForm");
                Desk.Ui(() => Desk.Call(box, "_btnPerformDone_Click", null, EventArgs.Empty));
                Desk.Until(() => Desk.Ui(() => !box.Visible), "the failure closed");
            }
            Desk.Until(() => Desk.Ui(() => main.Visible), "the main window again");
            // _handon is read from the main window's _hidwin object.
            Assert.False((bool)Desk.Get(Desk.Get(main, "_hidwin"), "_handon"));
            Assert.EndsWith("tip mode 0", Desk.LogSince(mark).Last(l => l.StartsWith("SIS_BypassCommand " + devices[1].VendorCMDpathstring + " tip mode")));
            Desk.Ui(() => main.Close());
        }

        [Fact]
        public void ThePanelTappedAgainIsNotPairedTwiceAndEscRestoresTheMap()
        {
            Desk.SaveMatching(0x1001, 0x2001);
            var before = Helper.ReadXML<myXml>(Desk.SettingFile).MatchMap;
            var main = Desk.ShowMain();
            var match = startMatching(main);

            // Display 1 is paired with 0x1001. Tapping 0x1001 again for display 2 must leave one
            // entry in _CurrentMap and mapsuccess false.
            Desk.Tap("0x1001", 2000, 2000);
            Desk.Until(() => Desk.Ui(() => (int)Desk.Get(match, "MatchIndex") == 1), "the second display");
            // The second tap leaves no state to wait on, so fixed pauses give it time to be
            // handled.
            Thread.Sleep(800);
            Desk.Tap("0x1001", 2000, 2000);
            Thread.Sleep(800);
            Assert.Single((List<MatchMappping>)Desk.Get(match, "_CurrentMap"));
            Assert.False(match.mapsuccess);

            Desk.Ui(() => Desk.Call(match, "QuavadexMatchForm_KeyDown", match, new KeyEventArgs(Keys.Escape)));
            Desk.Until(() => Desk.Ui(() => main.Visible), "the main window again");
            var after = Helper.ReadXML<myXml>(Desk.SettingFile).MatchMap;
            // The maps are compared as touch path plus screen number, entry by entry and in order.
            Assert.Equal(before.Select(m => m.TouchPathString + m.ScreenN.ScreenNumber), after.Select(m => m.TouchPathString + m.ScreenN.ScreenNumber));
            Desk.Ui(() => main.Close());
        }
    }
}
