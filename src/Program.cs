/*
 * Starts the application by running the main window with visual styles enabled, and holds the
 * shared logger that appends to CsConvert.log in the working directory.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CsConvert.Gui;
using CsConvert.Log;

namespace CsConvert
{
    static class Program
    {
        /// <summary>
        /// Общий лог программы
        /// </summary>
        public static ILogger Logger { get; } = new FileLogger(new FileInfo("CsConvert.log"));

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
