/*
 * Entry point: it runs a version check, waits for it to report which downloads are needed, asks
 * the user to confirm, and then shows UpdateForm to carry them out. Main starts CheckVersion.Run
 * and pumps messages by hand until cv_CloseEvent sets bCompleted. Only lists the user accepts with
 * Yes reach UpdateForm.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lorvator.Languages.ReadCsv;

namespace ActionpointUpdate
{
    static class Program
    {
        private static List<DownloadList> dLists = new List<DownloadList>();
        private static bool bCompleted = false;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

			CheckVersion cv = new CheckVersion();
            cv.CloseEvent += new CheckVersion.CloseEventHandler(cv_CloseEvent);
            cv.Run();

            // Polls every 50 ms, and DoEvents lets queued window messages on this thread run in
            // the meantime.
            while (!bCompleted)
            {
                System.Threading.Thread.Sleep(50);
                Application.DoEvents();
            }

            if (dLists.Count > 0)
            {
                Application.Run(new UpdateForm(dLists));
            }

		}

        static void cv_CloseEvent(object sender, List<DownloadList> downLists)
        {
            if (downLists.Count > 0)
            {
                string sMessage = SharedLocalizer.GetStringID((int)LocalizerStrings.IDS_CONFIRM_3) + System.Environment.NewLine + SharedLocalizer.GetStringID((int)LocalizerStrings.IDS_CONFIRM_3_QUESTION);
                string sCaption = SharedLocalizer.GetStringID((int)LocalizerStrings.IDS_CONFIRM);
                MessageBoxButtons messageButtons = MessageBoxButtons.YesNo;
                DialogResult dialogResult = MessageBox.Show(sMessage, sCaption, messageButtons);

                if (dialogResult == DialogResult.Yes)
                {
                    // Only a Yes stores the lists; a No leaves dLists empty, and no form is shown.
                    dLists = downLists;
                }
            }
			// Set in every branch, including an empty list or a No, so Main leaves its wait loop.
			bCompleted = true;
		}
    }
}
