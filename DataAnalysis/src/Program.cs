using System;
using System.Linq;
using System.Windows.Forms;

namespace DataAnalysis
{
    public static class Program
    {
        /// <summary>
        /// Writable folder that holds Support (database, View.xml), Logging and Report: the folder
        /// the program is started from.
        /// </summary>
        public static string dataFolder = Environment.CurrentDirectory;

        /// <summary>
        /// Arguments: "sidat" opens the Simple IDAT window instead of the main window, "dev" gives
        /// the developer access level (any other level is "user"), and "nolimit" disables the
        /// graph limit filter.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string accessLevel = args.Contains("dev") ? "dev" : "user";
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(args.Contains("sidat") ? (Form)new SIDAT_MainForm(accessLevel)
                                                   : new DataAnalysisMainForm(args.Contains("nolimit"), accessLevel));
        }
    }
}
