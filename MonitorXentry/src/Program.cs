using System;
using System.Windows.Forms;

namespace MonitorXentry
{
    sealed class Program
    {
        /// <summary>
        /// Ponto de entrada principal para o aplicativo.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Both calls must run before the first form is created, so they come before Run starts
            // the message loop.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
            Console.WriteLine("exit");
        }
    }
}
