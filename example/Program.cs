using System;
using System.Windows.Forms;

namespace MELRONO
{
    /// <summary>
    /// Example that plays the export program's part: it opens the export settings dialog.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new ExportSettingsForm());
        }
    }
}
