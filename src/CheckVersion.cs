/*
 * Builds the list of update packages to fetch for the running assembly's version and hands it to
 * whoever listens on CloseEvent. Run builds a ConnectUpdateManager from the UpdateXmlPath setting
 * and the assembly version, pairs each package URL it offers with a temp-folder path, then calls
 * DoFirmwareUpdate. Any exception is only traced, and CloseEvent is still raised with whatever
 * list was gathered.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace ActionpointUpdate
{
    public class CheckVersion
    {
        public delegate void CloseEventHandler(object sender, List<DownloadList> downLists);
        public event CloseEventHandler CloseEvent;

        public void Run()
        {
            List<DownloadList> downLists = new List<DownloadList>();
            try
            {
                ConnectUpdateManager updater = new ConnectUpdateManager(Properties.Settings.Default.UpdateXmlPath,
                    this.GetType().Assembly.GetName().Version.ToString());
                foreach (string url in updater.UpdatePackageURLs)
                {
                    DownloadList dl = new DownloadList();
                    dl.AppFileURL = url;
                    // A URL whose last segment is Patch1.zip gives Patch1.zip in the temp folder,
                    // so two URLs ending in the same file name share one path.
                    dl.DownloadPath = Path.Combine(Path.GetTempPath(), Path.GetFileName(url));
                    downLists.Add(dl);
                }
                updater.DoFirmwareUpdate();
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.ToString());
            }
            if (CloseEvent != null)
                CloseEvent(this, downLists);
        }
    }
}
