using System;
using System.Windows.Forms;


namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    static class Program
    {
        /// <summary>
        /// The mutex is created without an owner; WaitOne below takes it in the first copy only, and
        /// the one ReleaseMutex gives it back.
        /// </summary>
        static System.Threading.Mutex mutex = new System.Threading.Mutex(false, "{D009B2F1-7874-4C3D-B97C-3F1305B77F1A}");
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Every exception, even one that is caught later, is written to the console here
            // first.
            AppDomain.CurrentDomain.FirstChanceException +=
            (source, e) =>
            {
                Console.WriteLine("FirstChanceException event raised in {0}: {1}",
                    AppDomain.CurrentDomain.FriendlyName, e.Exception.Message);


            };


            // ArgumentExceptions will now be logged to the console.
            try
            {
                // This exception is thrown and caught on purpose, so the first-chance handler logs
                // it once at start-up.
                throw new ArgumentException("Thrown in " +
                    AppDomain.CurrentDomain.FriendlyName);
            }

            catch (ArgumentException e)
            {
                Console.WriteLine("ArgumentException caught in {0}: {1}",
                    AppDomain.CurrentDomain.FriendlyName, e.Message);
            }

            
            // A zero timeout makes a second copy fail the check at once instead of waiting for the
            // first copy to exit.
            if (mutex.WaitOne(TimeSpan.Zero, true))
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                
                Application.Run(new WelcomeForm());

                // Release the mutex, otherwise it is not possible to recreate it until the app exits entirely.
                mutex.ReleaseMutex();
            }
            else
            {
                // A second copy only shows this message and exits without starting the main form.
                string sMessage = "Quavadex Wall utility is already running. #Duplicate instance aborted.";
                QuavadexPerformMatchingDialogForm perfDlg = new QuavadexPerformMatchingDialogForm(sMessage);
                perfDlg.ShowDialog();
            }
        }
    }
}
