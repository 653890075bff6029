/*
 * Shows Login as a modal dialog. Only when it returns OK does the program start its message loop
 * with a Home for the user Login filled in. Any other result ends the program.
 */
namespace DigitalPhotoManagementSystem
{
    using System;
    using System.Windows.Forms;

    internal static class Program
    {
        /// <summary>
        /// WinForms dialogs need a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Login login = new Login();
            if (login.ShowDialog() == DialogResult.OK)
            {
                Application.Run(new Home(login.user));
            }
        }
    }
}
