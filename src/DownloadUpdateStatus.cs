/*
 * Downloads update packages on a worker thread and shows progress in a dialog. The Load handler
 * starts the worker. The worker takes either the Updater's list of package URLs or a single
 * firmware URL and fetches each zip with one WebClient. It waits for each download by polling the
 * downloadComplete and cancelled flags, which the WebClient handlers and the closing logic set
 * under lockObject. It then unpacks each zip with FastZip under local app data and closes the form
 * with OK. Every close request first sets cancelled and hands the real close to DoCancel, which
 * waits for the worker to end. The firmware helpers read a language and a Version from
 * underscore-separated file names.
 */
using System;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Net.NetworkInformation;

using Interact;
using Lorvator.Languages;
using ICSharpCode.SharpZipLib.Zip;

namespace ActionpointUpdate
{
    public class DownloadUpdateStatus : Form, ILocalizable
    {
        public delegate string GetString();

        public Interact.WebServices.APOWS.ActionPointOnlineWebService _ws { get; set; }
        public ConnectUpdateManager Updater { get; set; }

        private Thread workerThread = null;
        /// <summary>
        /// Set by the first close request, by a download that ends with an error, or by one that
        /// cannot start. Nothing resets it, so after the first cancel every later wait loop exits
        /// at once.
        /// </summary>
        private bool cancelled = false;
        private object lockObject = new object();
        /// <summary>
        /// Starts true, so every close reports DialogResult.Cancel except the one after the
        /// worker's final step, which clears it.
        /// </summary>
        private bool userCancelled = true;
        /// <summary>
        /// Last percentage pushed to the bar, so the progress handler only invokes onto the UI
        /// thread when the value changes. It is reset to 0 before each download.
        /// </summary>
        private int percentageComplete = 0;
        /// <summary>
        /// The worker clears this before each download and spins until the completion handler sets
        /// it. That handler sets it only for a download that neither failed nor was cancelled.
        /// </summary>
        private bool downloadComplete = false;
        private DateTime lastUpdateTime = DateTime.Now;
        /// <summary>
        /// When non-empty this URL is used instead of the Updater's package list, even if that list
        /// has entries.
        /// </summary>
        public string DownloadFirmwareURL { get; set; }

        private IContainer components = null;
        private Label lblStatus;
        private ProgressBar progressBar;
        private Label lblStatus2;
        private Button btnCancel;

        public delegate void ThreadUIUpdate();

        public DownloadUpdateStatus()
        {
            // The worker reads DownloadFirmwareURL.Length, so the empty default means package-list
            // mode unless the caller sets a URL before the form loads.
            DownloadFirmwareURL = string.Empty;
            InitializeComponent();
            Localize();
        }
        
        public void Localize()
        {
            // The designer texts are already English, so only other languages replace them.
            if (ReadCsv.IsEnglish)
                return;
            this.Text = ReadCsv.SharedLocalizer[Strings.Label.DownloadingUpdatesTitle];
            //Download Updates Title

            lblStatus.Text = ReadCsv.SharedLocalizer[Strings.Label.DownloadingUpdatesBody];
            //Downloading Updates-Please wait.
        }

        /// <summary>
        /// The worker starts from Load, so the window handle exists before the worker's first
        /// Invoke call.
        /// </summary>
        private void DownloadUpdateStatus_Load(object sender, EventArgs e)
        {
            workerThread = new Thread(new ThreadStart(StartUpdate));
            workerThread.Name = "StartUpdate";
            workerThread.Start();
        }

        private void StartUpdate()
        {
            // Updater must be set before the form loads. If there are no packages and no firmware
            // URL, the worker ends without touching the form, which stays open until the user
            // closes it.
            List<string> packageURLs = this.Updater.UpdatePackageURLs;

            if ((packageURLs != null && packageURLs.Count > 0) || DownloadFirmwareURL.Length > 0)
            {
                // One client serves every download in turn. Its two handlers talk to the wait
                // loops below only through the flags guarded by lockObject.
                WebClient client = new WebClient();
                client.Proxy = Interact.WebServices.Helpers.SetupWebProxy();
                client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                FastZip fastZip = new FastZip();

                // The designer leaves the bar at Minimum = Maximum = 1, so a percentage such as 50
                // would be out of range for Value. The bar is widened to 0–100 first.
                this.progressBar.Invoke(new ThreadUIUpdate(() =>
                {
                    this.progressBar.Minimum  = 0;
                    this.progressBar.Maximum = 100;
                }));

                string localAppDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                // Shared folder for extracted packages. It is emptied first so files from an
                // earlier run don't mix with this one.
                string tempPath = Path.Combine(localAppDataPath, @"Lorvator\UpdatePackagaes\UpdateFiles\");

                // clear downloaded digital package files
                DeleteFilesFromPath(tempPath);

                if (DownloadFirmwareURL.Length == 0)
                {
                    // One-based counter shown as "n/total", so the second of three packages shows
                    // 2/3. Invoke runs each lambda synchronously, so it reads the current value.
                    int index = 1;
                    foreach (var url in packageURLs)
                    {
                        downloadComplete = false;
                        if (ReadCsv.IsEnglish)
                        {
                            lblStatus.Invoke(new ThreadUIUpdate(() => 
                            {
                                lblStatus.Text = string.Format("Downloading Update {0}/{1}", index, packageURLs.Count);
                            }));
                        }
                        else
                        {
                            lblStatus.Invoke(new ThreadUIUpdate(() =>
                            {
                                lblStatus.Text = string.Format(ReadCsv.SharedLocalizer[Strings.Label.DownloadingUpdatesTitle] + " {0}/{1}", index, packageURLs.Count);
                            }));
                        }

                        // Each zip is saved to a fresh GUID-named file in the system temp folder
                        // and deleted right after extraction.
                        string packageFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

                        percentageComplete = 0;
                        lastUpdateTime = DateTime.Now;
                        // The loop below checks every 100 ms. It exits normally when
                        // downloadComplete is set, or via exit when cancelled is set. A failed
                        // download sets cancelled in the completion handler, so it takes the same
                        // path.
                        client.DownloadFileAsync(new Uri(url), packageFile);
                        bool exit = false;
                        while(!downloadComplete)
                        {
                            Thread.Sleep(100);
                            lock (lockObject)
                            {
                                if(cancelled)
                                {
                                    exit = true;
                                    break;
                                }
                            }
                        }
                        // On cancel or failure, the pending download is stopped and everything
                        // already extracted is wiped. The break leads to the cancelled check after
                        // the loop, which returns before the finish steps.
                        if(exit)
                        {
                            client.CancelAsync();
                            // clean up any created files
                            DeleteFilesFromPath(tempPath);
                            break;
                        }

                        if (!Directory.Exists(tempPath))
                        {
                            Directory.CreateDirectory(tempPath);
                        }

                        // Extract the files to a temporary path.
                        string targetDir = Path.Combine(tempPath, Path.GetFileNameWithoutExtension(url));
                        if (ReadCsv.IsEnglish)
                        {
                            lblStatus.Invoke(new ThreadUIUpdate(() =>
                            {
                                lblStatus.Text = string.Format("Extracting Update {0}/{1}", index, packageURLs.Count);
                            }));
                        }
                        fastZip.ExtractZip(packageFile, targetDir, null);
                        File.Delete(packageFile);
                        progressBar.Invoke(new ThreadUIUpdate(() =>
                        {
                            progressBar.Increment(1);
                        }));

                        index++;
                    }
                    if (cancelled)
                        return;
                }
                else
                {
                    // ensure directories exist
                    if (!Directory.Exists(tempPath))
                    {
                        Directory.CreateDirectory(tempPath);
                    }

                    // Firmware mode saves the zip inside tempPath under its URL file name and
                    // unpacks it into tempPath itself.
                    downloadComplete = false;
                    this.lblStatus.Invoke(new ThreadUIUpdate(() =>
                        {
                                lblStatus.Text = ReadCsv.SharedLocalizer[Strings.Label.DownloadingUpdatesTitle];
                        }));

                    
                    // download the .Qdp package into a temporary location
                    string packageFile = Path.Combine(tempPath, Path.GetFileName(DownloadFirmwareURL));
                    try
                    {
                        percentageComplete = 0;
                        lastUpdateTime = DateTime.Now;
                        client.DownloadFileAsync(new Uri(DownloadFirmwareURL), packageFile);
                    }
                    catch (Exception exc)
                    {
                        // a download that can't start fails as one that ends with an error
                        cancelled = true;
                        Trace.WriteLine(exc.ToString());
                    }

                    bool exit = false;
                    while (!downloadComplete)
                    {
                        Thread.Sleep(100);
                        lock (lockObject)
                        {
                            if (cancelled)
                            {
                                exit = true;
                                break;
                            }
                        }
                    }
                    if (exit)
                    {
                        client.CancelAsync();
                        // clean up any created files
                        DeleteFilesFromPath(tempPath);
                        return;
                    }

                    // Extract the files to a temporary path.
                    if (ReadCsv.IsEnglish)
                    {
                        lblStatus.Invoke(new ThreadUIUpdate(() =>
                        {
                            lblStatus.Text = "Extracting Update";
                        }));
                    }
                    // The zip is deleted afterwards, and an error from that delete is ignored so
                    // it cannot stop the finish steps.
                    fastZip.ExtractZip(packageFile, tempPath, null);
                    try { File.Delete(packageFile); }
                    catch (Exception) { }

                    progressBar.Invoke(new ThreadUIUpdate(() =>
                    {
                        progressBar.Increment(1);
                    }));
                }

                progressBar.Invoke(new ThreadUIUpdate(() =>
                {
                    progressBar.Increment(1);
                }));

                if (ReadCsv.IsEnglish)
                {
                    lblStatus.Invoke(new ThreadUIUpdate(() =>
                    {
                        lblStatus.Text = "Finished!";
                    }));
                }
                else
                {
                    lblStatus.Invoke(new ThreadUIUpdate(() =>
                    {
                        lblStatus.Text = ReadCsv.SharedLocalizer[Strings.Label.Finished];
                    }));
                }

                // The one-second pause keeps the finished text on screen before the dialog closes.
                Thread.Sleep(1000);

                // userCancelled is cleared first. Close then goes through OnFormClosing, which
                // sets cancelled, blocks this close and queues DoCancel. Once this Invoke returns
                // the worker ends, DoCancel's Join succeeds and its second Close goes through, so
                // OnFormClosed reports OK.
                this.Invoke(new ThreadUIUpdate(() =>
                {
                    userCancelled = false;
                    this.Close();
                }));
            }
        }

        /// <summary>
        /// Empties the folder but keeps the folder itself. A file or subfolder that fails to delete
        /// is skipped, so one locked item doesn't stop the rest.
        /// </summary>
        private void DeleteFilesFromPath(string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
                return;

            // Delete all files from the Directory
            string[] files = Directory.GetFiles(path);
            foreach (string file in files)
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception)
                {
                }
            }
            // Delete all child Directories
            files = Directory.GetDirectories(path);
            foreach (string file in files)
            {
                try
                {
                    Directory.Delete(file, true);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Looks for a Firmware subfolder in an extracted package. Only when QHostOnSystem reports
        /// true does it offer tablet and then host updates, each needing the user's OK. The
        /// external updater it starts blocks until that process exits.
        /// </summary>
        private void DoFirmwareUpdate(string packagePath)
        {
            string firmwarepath = Path.Combine(packagePath, "Firmware");

            if(!Directory.Exists(firmwarepath))
                return;

            if (Lorvator.Utility.Helpers.QHostOnSystem())
            {
                string qtPath = GetFirmwareUpdatePath(firmwarepath, "QTablet");
                if (qtPath != null)
                {
                    if (DialogResult.OK == MessageBox.Show(
                        "An update is available for the Lorvator Tablet!" + Environment.NewLine +
                        "Click 'OK' to launch the firmware updater. If you do not apply the update now you" +
                        "can apply it later by launching the Firmware Updater from the Tray Application.",
                        "Would you like to update now?",
                        MessageBoxButtons.OKCancel))
                    {
                        FirmwareUpdater.UpdateTablet(qtPath);
                    }
                }
                string qhPath = GetFirmwareUpdatePath(firmwarepath, "QHost");
                if (qhPath != null)
                {
                    if (DialogResult.OK == MessageBox.Show(
                        "An update is available for the Lorvator Host!" + Environment.NewLine +
                        "Click 'OK' to launch the firmware updater. If you do not apply the update now you" +
                        "can apply it later by launching the Firmware Updater from the Tray Application.",
                        "Would you like to update now?",
                        MessageBoxButtons.OKCancel))
                    {
                        FirmwareUpdater.UpdateHost(qhPath);
                    }
                }
            }
        }

        private string GetFirmwareUpdatePath(string firmwarePath, string fileStart)
        {
            string[] firmwareFiles = Directory.GetFiles(firmwarePath, fileStart + "*", SearchOption.TopDirectoryOnly);
            if (firmwareFiles.Length == 0)
                return null;

            // see if we have an English version
            string firmwarePackageFile = GetFirmwareFileWithLanguage(firmwareFiles, "English");
            if (firmwarePackageFile == null)
                return null;

            //  See if the update file is newer
            string currentFirmwarePath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Firmware");
            string[] currentFirmwareFiles = Directory.GetFiles(currentFirmwarePath, fileStart + "*", SearchOption.TopDirectoryOnly);
            string currentFirmwareFile = GetFirmwareFileWithLanguage(currentFirmwareFiles, "English");

            Version updateFirmwareVersion = GetFirmwareFileVersion(firmwarePackageFile);
            Version currentFirmwareVersion;
            if (currentFirmwareFile != null)
                currentFirmwareVersion = GetFirmwareFileVersion(currentFirmwareFile);
            else
                currentFirmwareVersion = new Version(0,0,0,0);

            if (updateFirmwareVersion > currentFirmwareVersion)
                return firmwarePackageFile;

            return null;
        }

        /// <summary>
        /// Keeps the highest version among files in the given language. On equal versions the
        /// earlier file in the array stays. Null means no file matched.
        /// </summary>
        private string GetFirmwareFileWithLanguage(string[] fwFiles, string language)
        {
            string packageFile = null;
            foreach (string s in fwFiles)
            {
                string l = GetFirmwareFileLanguage(s);
                if (l == language &&
                    (packageFile == null || GetFirmwareFileVersion(s) > GetFirmwareFileVersion(packageFile)))
                {
                    packageFile = s;
                }
            }
            return packageFile;
        }

        /// <summary>
        /// The language is the last underscore part with its extension removed. If that part is
        /// numeric, as when the long form ends in a year, the file counts as English. Names with
        /// fewer than three parts return null and never match a language.
        /// </summary>
        private string GetFirmwareFileLanguage(string firmwareName)
        {
            string language = "English";
            // could be <QT|QH>_YY_yy_LANGUAGE or <QT|QH>_MM_mm_RR_rr_REV_DD_dd_YYYY
            string[] filenameParts = firmwareName.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            if (filenameParts.Length < 3)
                return null;

            // "QT_1_2_French.zip" ends in "French.zip", which becomes "French". A long-form name
            // ends in a number and falls through to English.
            string s = filenameParts[filenameParts.Length - 1];
            s = Path.GetFileNameWithoutExtension(s); // strip the ".zip"
            int tmp;
            if (!Int32.TryParse(s, out tmp))
                return s;
            else
                return language;
        }

        /// <summary>
        /// Joins the first four numeric underscore parts with dots. "QT_1_2_English" gives "1.2".
        /// The long form keeps MM, mm, RR and rr, because count reaches 4 and the date parts are
        /// skipped. Because of &amp;&amp;, count only advances for numeric parts. Any name that
        /// can't form a Version returns 0.0.0.0.
        /// </summary>
        private Version GetFirmwareFileVersion(string firmwareName)
        {
            firmwareName = Path.GetFileNameWithoutExtension(firmwareName);
            Version version = new Version(0, 0, 0, 0);
            string[] filenameParts = firmwareName.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder sb = new StringBuilder();
            int tmp;
            int count = 0;

            foreach (string s in filenameParts)
            {
                // A Version holds four numbers at most; the date of the long form is left out.
                if (Int32.TryParse(s, out tmp) == true && count++ < 4)
                {
                    // sernum cannot be snipped
                    if (sb.Length > 0)
                        sb.Append('.');
                    sb.Append(s);
                }
            }
            string numString = sb.ToString();
            // Sanity test - must be more than one section
            int pos = numString.IndexOf('.');
            // Version needs at least major.minor. "QT_5_English" yields just "5" and stays
            // 0.0.0.0.
            if (pos != -1 && pos < numString.Length - 1)
            {
                try { version = new Version(numString); }
                catch (Exception exc) { Trace.WriteLine(exc.ToString()); }
            }
            return version;
        }

        /// <summary>
        /// Returns early once cancelled is set, so no new Invoke is queued while the form is
        /// closing.
        /// </summary>
        void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // don't update the UI if we've requested to cancel.
            lock(lockObject)
            {
                if (cancelled == true)
                    return;
            }

            // only update when the percentage changes or we've taken
            // longer the 1 second to get data.
            if (percentageComplete != e.ProgressPercentage)
            {
                percentageComplete = e.ProgressPercentage;
                progressBar.Invoke(new ThreadUIUpdate(() =>
                {
                    progressBar.Value = e.ProgressPercentage;
                }));

                lock (lockObject)
                {
                    if (cancelled == true)
                        return;
                }
            }
            // Refreshes the byte counts when the seconds part of the time since the last refresh
            // is non-zero, which is roughly once a second during steady progress.
            if ((DateTime.Now - lastUpdateTime).Seconds > 0)
            {
                lastUpdateTime = DateTime.Now;
                lblStatus2.Invoke(new ThreadUIUpdate(() =>
                {
                    // English shows "512 of 1024 bytes 50%". Other languages show the plain "512 /
                    // 1024 50%".
                    GetString getPct = () =>
                        ReadCsv.IsEnglish
                        ? string.Format("{0} of {1} bytes {2}%", e.BytesReceived, e.TotalBytesToReceive, e.ProgressPercentage)
                        : string.Format("{0} / {1} {2}%", e.BytesReceived, e.TotalBytesToReceive, e.ProgressPercentage);

                    lblStatus2.Text = getPct();
                }));

                lock (lockObject)
                {
                    if (cancelled == true)
                        return;
                }
            }
        }

        /// <summary>
        /// An error becomes a cancellation, so the worker takes its cleanup path. After any cancel,
        /// downloadComplete stays false and the wait loop leaves through the cancelled check.
        /// </summary>
        void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            lock (lockObject)
            {
                if (e.Error != null)
                    cancelled = true;
                if (cancelled == true)
                    return;
                downloadComplete = true;
            }
        }

        /// <summary>
        /// Copies the source tree into target recursively and overwrites files that already exist.
        /// Target and its subfolders are created when missing.
        /// </summary>
        public void CopyDirectoryContents(DirectoryInfo source, DirectoryInfo target)
        {
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }

            // Copy each file into it's new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
                CopyDirectoryContents(diSourceSubDir, nextTargetSubDir);
            }
        }

        /// <summary>
        /// Turns userCancelled into the dialog's result, so the caller sees OK only after the
        /// worker finished every step.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            DialogResult = userCancelled ? DialogResult.Cancel : DialogResult.OK;
            base.OnFormClosed(e);
        }

        /// <summary>
        /// The first close request of any kind (Cancel button, title bar or the worker's final
        /// Close) only sets cancelled. It is blocked, and DoCancel is queued with BeginInvoke to
        /// run after this handler returns. The second request comes from DoCancel, finds cancelled
        /// already set and closes the form.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // User is trying to close down the dialog, spawn a thread to do that and cancel this one.
            lock (lockObject)
            {
                if (cancelled == false)
                {
                    cancelled = true;
                    e.Cancel = true;    // Don't close; the "DoCancel" method will do that for us when we're
                                        // done.
                }
            }
            if (e.Cancel)
            {
                this.BeginInvoke(new ThreadUIUpdate(this.DoCancel));
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Runs on the UI thread. Joining the worker without pumping would hang while the worker
        /// waits in Invoke for this same thread. The Close here is the second request, which
        /// OnFormClosing lets through.
        /// </summary>
        private void DoCancel()
        {
            if (workerThread != null)
            {
                // keep handling the worker's Invoke calls while waiting for it to end
                while (!workerThread.Join(100))
                    Application.DoEvents();
            }
            this.Close();
        }

        /// <summary>
        /// Also the form's CancelButton, so Esc takes the same deferred close path.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The 1..1 progress range set here is replaced with 0–100 when the worker
        /// starts.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblStatus = new Label();
            this.progressBar = new ProgressBar();
            this.lblStatus2 = new Label();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 13);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(181, 13);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "Downloading Updates...Please Wait.";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 42);
            this.progressBar.Maximum = 1;
            this.progressBar.Minimum = 1;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(409, 23);
            this.progressBar.TabIndex = 1;
            this.progressBar.Value = 1;
            // 
            // lblStatus2
            // 
            this.lblStatus2.AutoSize = true;
            this.lblStatus2.Location = new System.Drawing.Point(12, 26);
            this.lblStatus2.Name = "lblStatus2";
            this.lblStatus2.Size = new System.Drawing.Size(0, 13);
            this.lblStatus2.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(347, 71);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // DownloadUpdateStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(434, 106);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblStatus2);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblStatus);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "DownloadUpdateStatus";
            this.ShowInTaskbar = false;
            this.Text = "Downloading Updates";
            this.Load += new EventHandler(this.DownloadUpdateStatus_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
