/*
 * Starts the application by configuring log4net from an XML file, setting Windows Forms visual
 * styles and running Form1 as the main window until it closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using rF2ReplayOffice.Util;
using log4net;
using log4net.Config;
using SevenZip;

namespace rF2ReplayOffice
{
    static class Program
    {

        private static readonly ILog log = LogManager.GetLogger(typeof(Program));
        /// <summary>
        /// The ini path, like the log4net one, is resolved against the current working directory.
        /// </summary>
        public static IniFile iniFile = new IniFile(Path.GetFullPath("rF2ReplayOffice.ini"));
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            XmlConfigurator.Configure(new FileInfo(Path.GetFullPath("rF2ReplayOffice-log4Net.xml")));
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
