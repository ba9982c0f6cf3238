/*
 * Runs the Windows Forms message loop with frmMain as the main window.
 */
using System;
using System.Windows.Forms;

namespace FRD500_PC
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new frmMain());
        }
    }
}
