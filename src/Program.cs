/*
 * Starts the application in a single-threaded apartment and runs frmMain as its main window.
 */
using System;
using System.Windows.Forms;

namespace FolderLockerFree
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Any exception that escapes the form's message loop lands in the catch below and is
            // shown with its message and stack trace.
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new frmMain());
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message + "   \n\n\n" + exception.StackTrace);
            }
        }
    }
}
