/*
 * Runs FormMain as the main window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace Telvetia
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FormMain());
        }
    }
}
