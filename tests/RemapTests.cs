/*
 * Covers Brush mode. With a two-panel matching, clicking Brush sends tip mode 1 to both panels and
 * hides the main and remap forms. Each panel's contacts are then injected on its own display,
 * scaled from 0..4095 to pixels, and a tray double click sends tip mode 0 to both and shows the
 * main window again. With a matching that no longer fits the devices, Brush only warns and logs
 * nothing.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Samples.Touch.MTScratchpadWMTouch;
using Xunit;

namespace Tests
{
    public class RemapTests
    {
        [Fact]
        public void TouchesOfBothPanelsAreInjectedOnTheirOwnDisplaysUntilTheTrayIconIsDoubleClicked()
        {
            Desk.SaveMatching(0x1001, 0x2001);
            var main = Desk.ShowMain();
            // A finger already down when Brush starts: its lift has nothing to close.
            Desk.Touch("0x1001 1 3 2048 2048");
            Desk.Until(() => Desk.Ui(() => ((System.Collections.ICollection)Desk.Get(Desk.Get(main, "_hidwin"), "_tipstate")).Count == 1), "the finger down");
            int mark = Desk.LogMark();
            Desk.UiLater(() => Desk.Call(main, "picBrushTool_Click", null, EventArgs.Empty));
            Desk.Until(() => Desk.LogSince(mark).Any(l => l.StartsWith("InitializeTouchInjection")), "touch injection");
            Assert.Equal(2, Desk.LogSince(mark).Count(l => l.EndsWith("tip mode 1")));
            var remap = Desk.Ui(() => Application.OpenForms.OfType<RemapTouchinjectForm>().Last());
            Assert.False(Desk.Ui(() => remap.Visible || main.Visible));
            // This lift comes after Brush has started, and no id 3 line may appear among the
            // injected ones.
            Desk.Touch("0x1001 0 3 2048 2048");

            // Display 1 is 1920x1080, display 2 1280x1024; the panels give 0..4095. The second
            // panel's contacts are injected with ids from 256 on.
            Desk.Touch("0x1001 1 0 0 4095");
            // The full 0..4095 range maps onto 0..width - 1. On 1920x1080, x 4095 becomes 1919 and
            // y 4095 becomes 1079.
            Desk.Touch("0x1001 1 0 4095 0");
            Desk.Touch("0x1001 0 0 4095 0");
            Desk.Touch("0x2001 1 0 0 0 1 1 4095 4095");
            Desk.Touch("0x2001 0 0 0 0 0 1 4095 4095");
            // Substring starts at 17, just after "InjectTouchInput ", and stops before " (",
            // leaving "id=... flags=...".
            Func<string[]> injected = () => Desk.LogSince(mark).Where(l => l.StartsWith("InjectTouchInput id=")).Select(l => l.Substring(17, l.IndexOf(" (") - 17)).ToArray();
            var expected = new[]
            {
                "id=0 x=0 y=1079 flags=down", "id=0 x=1919 y=0 flags=update", "id=0 x=1919 y=0 flags=up",
                "id=256 x=0 y=0 flags=down", "id=257 x=1279 y=1023 flags=down", "id=256 x=0 y=0 flags=up", "id=257 x=1279 y=1023 flags=up",
            };
            Desk.Until(() => injected().Length == expected.Length, "the injected contacts");
            Assert.Equal(expected, injected());

            // Both panels touched at once, with the same contact id.
            Desk.Touch("0x1001 1 0 0 0");
            Desk.Touch("0x2001 1 0 4095 4095");
            Desk.Until(() => injected().Length == expected.Length + 3, "both fingers down");
            Desk.Touch("0x1001 0 0 0 0");
            Desk.Touch("0x2001 0 0 4095 4095");
            Desk.Until(() => injected().Length == expected.Length + 6, "both lifts");
            Assert.Equal(new[]
            {
                "id=0 x=0 y=0 flags=down", "id=0 x=0 y=0 flags=update", "id=256 x=1279 y=1023 flags=down",
                "id=0 x=0 y=0 flags=up", "id=256 x=1279 y=1023 flags=update", "id=256 x=1279 y=1023 flags=up",
            }, injected().Skip(expected.Length));

            mark = Desk.LogMark();
            // Calls the tray icon's double-click handler directly.
            Desk.Ui(() => Desk.Call(remap, "notifyIcon1_DoubleClick", null, EventArgs.Empty));
            Desk.Until(() => Desk.Ui(() => main.Visible), "the main window again");
            Assert.Equal(2, Desk.LogSince(mark).Count(l => l.EndsWith("tip mode 0")));
            Desk.Ui(() => main.Close());
        }

        [Fact]
        public void BrushDoesNotStartWhenTheMatchingNoLongerFitsTheDevices()
        {
            // Only 0x1001 is saved while two panels are present, so loading reports that the
            // matching is changed.
            Desk.SaveMatching(0x1001);
            var main = Desk.ShowMain();
            Assert.True(Desk.Said("Matching is changed"));
            int mark = Desk.LogMark();
            Desk.UiLater(() => Desk.Call(main, "picBrushTool_Click", null, EventArgs.Empty));
            Desk.Until(() => Desk.Said("Current setting is not matched with matching result"), "the warning");
            // Assert.Contains on the list needs a box whose whole text is "2".
            Assert.Contains("2", Desk.Messages);
            // An empty log since the click means no tip mode command was sent and injection was
            // never set up.
            Assert.Empty(Desk.LogSince(mark));
            Assert.Empty(Desk.Ui(() => Application.OpenForms.OfType<RemapTouchinjectForm>().ToList()));
            Desk.Ui(() => main.Close());
        }
    }
}
