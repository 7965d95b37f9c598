using System;
using System.Windows.Forms;

namespace Selnomex.Tara.OfficeService
{
    static class Program
    {
        /// <summary>
        /// The main window starts the service and keeps it for the life of the process.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new FormOfficeAutomationMain());
        }
    }
}
