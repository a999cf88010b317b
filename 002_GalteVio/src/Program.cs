using System;
using System.Windows.Forms;

namespace GalteVio
{
    static class Program
    {
        /// <summary>
        /// Starts the GalteVio window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new GalteVio());
        }
    }
}
