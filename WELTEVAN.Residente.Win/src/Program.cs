/*
 * Starts the Windows client with frmConfiguracionInicio; the application ends when that form
 * closes.
 */
using System;
using System.Windows.Forms;

namespace WELTEVAN.Residente.Win
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new frmConfiguracionInicio());
        }
    }
}
