/*
 * These tests drive WelcomeForm through the Desk helper, which shows forms, reads and sets private
 * members by name, runs code on the UI thread and records the text of message boxes. The load
 * tests first call Desk.SaveMatching. They then change what the form reads at load: an environment
 * variable points it at another panels file, or the chkid.bat tool is replaced. They check the
 * button settings and resolution chosen. The other tests fill private fields directly and call
 * findpctfwid and chkMapping for their result codes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Samples.Touch.MTScratchpadWMTouch;
using Xunit;

namespace Tests
{
    public class WelcomeFormTests
    {
        [Fact]
        public void LoadTakesTheButtonSettingsOfTheFirmwareIdAndHelpShowsIt()
        {
            Desk.SaveMatching();
            string panels = Path.Combine(Desk.Folder, "panels-1751.txt");
            // Writes a copy of panels.txt where one id sequence is replaced, so the form loads an
            // id other than the usual one.
            File.WriteAllText(panels, File.ReadAllText(Path.Combine(Desk.Folder, "panels.txt")).Replace(" 14 20 10 001", " 17 51 1A 002"));
            Environment.SetEnvironmentVariable("PCT_PANELS", panels);
            WelcomeForm main;
            try
            {
                main = Desk.ShowMain();
            }
            finally
            {
                // Clears the variable in finally, even if ShowMain throws, so later tests read the
                // usual panels.txt.
                Environment.SetEnvironmentVariable("PCT_PANELS", null);
            }

            Assert.Equal("9P", Desk.Get(main, "_settingbtn1"));
            Assert.Equal("36P", Desk.Get(main, "_settingbtn2"));
            Assert.Equal("36P", ((CaliSetting)Desk.Get(main, "_caliBtn2")).ShowString);
            Assert.Equal(8191.0, Desk.Get(main, "type_resolution"));
            // After loading this id, the form is expected to report no matching data, and both
            // calibrate and brush tool pictures stay hidden.
            Assert.True(Desk.Said("No matching data"));
            Assert.False(Desk.Ui(() => ((Control)Desk.Get(main, "picCalibrateTool2")).Visible || ((Control)Desk.Get(main, "picBrushTool")).Visible));

            // Queued with UiLater instead of Ui, so the test does not wait for the click handler
            // to return; it polls with Until for the help text instead.
            Desk.UiLater(() => Desk.Call(main, "picHelpButton_Click", null, EventArgs.Empty));
            Desk.Until(() => Desk.Said("Task ID : 1751"), "the help box");
            Assert.True(Desk.Said("FW ID : A00\r\nType : PCT1751\r\nADV : 3"));

            // Pressing Escape in the key handler is expected to close and dispose the form.
            Desk.Ui(() => Desk.Call(main, "WelcomeForm_KeyDown", main, new KeyEventArgs(Keys.Escape)));
            Assert.True(Desk.Ui(() => main.IsDisposed));
        }

        [Fact]
        public void LoadTakesTheDefaultButtonsWhenTheFirmwareIdToolWritesNothing()
        {
            Desk.SaveMatching();
            string tool = Path.Combine(Desk.Folder, "chkid.bat");
            string standIn = File.ReadAllText(tool);
            // Replaces the tool with a script that prints nothing and exits with 1, so the form
            // must fall back to the 4P and 9P buttons.
            File.WriteAllText(tool, "#!/bin/sh\nexit 1\n");
            WelcomeForm main;
            try
            {
                main = Desk.ShowMain();
            }
            finally
            {
                // Puts the saved tool contents back, so other tests still get a working tool.
                File.WriteAllText(tool, standIn);
            }

            Assert.Equal("4P", Desk.Get(main, "_settingbtn1"));
            Assert.Equal("9P", Desk.Get(main, "_settingbtn2"));
            Desk.Ui(() => main.Close());
        }

        [Fact]
        public void FindpctfwidRefusesWhatItCannotReadAndPicksTheResolution()
        {
            var main = Desk.Ui(() => new WelcomeForm());
            Desk.Set(main, "_setting", new myXml());
            Desk.Set(main, "_listFwIdName", new List<FwIdName>());
            var items = new List<FwIdItem> { new FwIdItem { IdentityString = "default" }, new FwIdItem { IdentityString = "1751,A01" }, new FwIdItem { IdentityString = "1420,1751" } };
            Func<string, Tuple<string, double, int>> find = id =>
            {
                // The third and fourth entries are read back after the call, as the resolution and
                // item index that findpctfwid writes.
                var args = new object[] { id, items, 0.0, 0 };
                var code = Desk.Call(main, "findpctfwid", args).ToString();
                return Tuple.Create(code, (double)args[2], (int)args[3]);
            };
            const string head = "ROM Firmware Id = 00 00 00 00 00 00 00 00 ";

            // Empty input gives File_NF with 4095 and -1. The same pair comes with the error
            // results at 85 and 88, and with OK when no item matches (90).
            Assert.Equal(Tuple.Create("File_NF", 4095.0, -1), find(""));
            Assert.Equal("Pct_NF", find("same " + head).Item1);
            Assert.Equal("FwID_NF", find("ROM Firmware = 00 00 00 00 00 00 00 00 17 51 10 0012").Item1);
            Assert.Equal(Tuple.Create("IdStr_Err", 4095.0, -1), find(head + "17 51 10 01"));
            Assert.Equal("IdStr_Err", find(head + "1751 10 0012").Item1);
            Assert.Equal("Fsubid_Err", find(head + "17 51 20 001").Item1);
            Assert.Equal(Tuple.Create("Res_Err", 4095.0, -1), find(head + "17 51 1a 001"));
            // Unlike the lowercase 1a above, 1Z is accepted and picks 8191 and item index 2.
            Assert.Equal(Tuple.Create("OK", 8191.0, 2), find(head + "17 51 1Z 001"));
            Assert.Equal(Tuple.Create("OK", 4095.0, -1), find(head + "99 99 10 001"));
            Desk.Ui(() => main.Dispose());
        }

        [Fact]
        public void ChkMappingTellsWhatIsWrongWithTheMap()
        {
            var main = Desk.Ui(() => new WelcomeForm());
            var screens = new Findscreen();
            screens.getscreen();
            var devices = new Finddevice();
            devices.getdevicefunction();
            Desk.Set(main, "_findscreen", screens);
            Desk.Set(main, "_finddevice", devices);
            Func<ScreenPropertyItem, string, MatchMappping> pair = (s, t) => new MatchMappping { ScreenN = s, TouchPathString = t };
            Func<MatchMappping[], int> check = map => { Desk.Set(main, "_CurrentMap", new List<MatchMappping>(map)); return (int)Desk.Call(main, "chkMapping"); };
            // Needs at least two displays and two touch devices on the test machine, or these
            // lookups fail.
            var d1 = screens.displaylist[0];
            var d2 = screens.displaylist[1];
            var t1 = devices.pctdevlist[0].TouchScreenpathstring;
            var t2 = devices.pctdevlist[1].TouchScreenpathstring;

            // The codes run in order: empty map 1, a single pair 2, a null screen 3, an 800x600
            // screen that is not found 4, an unknown touch path 5, and two pairs from the found
            // lists 0.
            Assert.Equal(1, check(new MatchMappping[0]));
            Assert.Equal(2, check(new[] { pair(d1, t1) }));
            Assert.Equal(3, check(new[] { pair(d1, t1), pair(null, t2) }));
            Assert.Equal(4, check(new[] { pair(d1, t1), pair(new ScreenPropertyItem { BoundWidth = 800, BoundHeight = 600 }, t2) }));
            Assert.Equal(5, check(new[] { pair(d1, t1), pair(d2, "gone") }));
            Assert.Equal(0, check(new[] { pair(d1, t1), pair(d2, t2) }));
            Desk.Ui(() => main.Dispose());
        }
    }
}
