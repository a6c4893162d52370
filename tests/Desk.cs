using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Samples.Touch.MTScratchpadWMTouch;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// What a person at the wall does: the program's forms run on one UI thread of their own,
    /// message boxes are answered as they come up, touches go into the stand-in panels' FIFO and
    /// what the stand-ins print is read back from their log.
    /// </summary>
    public static class Desk
    {
        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string Log = Path.Combine(Folder, "stand-in.log");
        public static readonly List<string> Messages = new List<string>();
        public static readonly Queue<DialogResult> Answers = new Queue<DialogResult>();
        private static Form _host;

        static Desk()
        {
            Environment.CurrentDirectory = Folder;
            Environment.SetEnvironmentVariable("PCT_LOG", Log);
            Environment.SetEnvironmentVariable("PCT_FIFO", Path.Combine(Folder, "touch.fifo"));
            File.Delete(Log);
            var ready = new ManualResetEvent(false);
            Form host = null;
            // The UI thread touches nothing static until this constructor is done.
            var thread = new Thread(() =>
            {
                host = new Form();
                var h = host.Handle;
                var answer = new System.Windows.Forms.Timer { Interval = 100 };
                answer.Tick += (s, e) => answerBoxes();
                answer.Start();
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            _host = host;
        }

        public static readonly string SettingFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Quavadex", "Quavadex Wall utility", "PCTUtility.xml");

        /// <summary>
        /// Saves a matching as the program keeps it: display i+1 paired with the panel of handle
        /// panels[i]. No panels: no matching saved at all.
        /// </summary>
        public static void SaveMatching(params int[] panels)
        {
            File.Delete(SettingFile);
            if (panels.Length == 0)
                return;
            var screens = new Findscreen();
            screens.getscreen();
            var devices = new Finddevice();
            devices.getdevicefunction();
            var setting = new myXml();
            for (int i = 0; i < panels.Length; i++)
            {
                var dev = devices.pctdevlist.First(d => (int)d.DeviceHandle == panels[i]);
                setting.MatchMap.Add(new MatchMappping { MapIndex = i, ScreenN = screens.displaylist[i], TouchPathString = dev.TouchScreenpathstring, ControlModulePathString = dev.CMVendorCMDpathstring });
            }
            Directory.CreateDirectory(Path.GetDirectoryName(SettingFile));
            Helper.WriteXML(setting, SettingFile);
        }

        /// <summary>
        /// Opens the main window as Program does and waits until its Load is through, message
        /// boxes answered on the way.
        /// </summary>
        public static WelcomeForm ShowMain()
        {
            lock (Messages)
                Messages.Clear();
            WelcomeForm main = null;
            bool loaded = false;
            UiLater(() => { main = new WelcomeForm(); main.Show(); loaded = true; });
            Until(() => loaded, "the main window");
            return main;
        }

        public static bool Said(string text)
        {
            lock (Messages)
                return Messages.Any(m => m.Contains(text));
        }

        public static void Ui(Action a)
        {
            _host.Invoke(a);
        }

        public static T Ui<T>(Func<T> f)
        {
            return (T)_host.Invoke(f);
        }

        /// <summary>
        /// Starts a on the UI thread without waiting, for what shows a modal dialog.
        /// </summary>
        public static void UiLater(Action a)
        {
            _host.BeginInvoke(a);
        }

        public static void Until(Func<bool> done, string what, int seconds = 20)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("waited for " + what);
                Thread.Sleep(50);
            }
        }

        public static Form Open(string typeName)
        {
            return Ui(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == typeName && f.Visible));
        }

        /// <summary>
        /// One report of a stand-in panel: its handle, then status, id, x and y of each contact.
        /// </summary>
        public static void Touch(string report)
        {
            using (var fifo = new FileStream(Path.Combine(Folder, "touch.fifo"), FileMode.Open, FileAccess.Write))
            using (var w = new StreamWriter(fifo))
                w.WriteLine(report);
        }

        /// <summary>
        /// A tap: down, some moves and up at (x, y) of one panel.
        /// </summary>
        public static void Tap(string handle, int x, int y, int moves = 2)
        {
            Touch(string.Format("{0} 1 0 {1} {2}", handle, x, y));
            for (int i = 0; i < moves; i++)
                Touch(string.Format("{0} 1 0 {1} {2}", handle, x, y));
            Touch(string.Format("{0} 0 0 {1} {2}", handle, x, y));
        }

        public static int LogMark()
        {
            return File.Exists(Log) ? File.ReadAllLines(Log).Length : 0;
        }

        public static List<string> LogSince(int mark)
        {
            return File.Exists(Log) ? File.ReadAllLines(Log).Skip(mark).ToList() : new List<string>();
        }

        public static object Get(object o, string field)
        {
            return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
        }

        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        private static void answerBoxes()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (f.GetType().Name != "MessageBoxForm" || !f.Visible)
                    continue;
                var text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                lock (Messages)
                    Messages.Add(text != null ? (string)text.GetValue(f) : f.Text);
                f.DialogResult = Answers.Count > 0 ? Answers.Dequeue() : DialogResult.OK;
            }
        }
    }
}
