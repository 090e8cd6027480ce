/*
 * Reads an update manifest XML and works out which update packages, release notes and firmware
 * versions apply to one client version, then drives optional firmware updates. Both constructors
 * load the document and call Init, which resets the results and then runs GetUpdatePackages and
 * GetFirmwareInfo. DoFirmwareUpdate compares the manifest's firmware versions with the newest
 * English firmware file in the local Firmware folder and asks the user before each update. It then
 * shows a dialog that is handed this object and the URL, looks for the resulting file and passes
 * it to FirmwareUpdater. Errors inside the readers are written to Trace rather than thrown, so a
 * malformed manifest leaves some results at the empty values Init set.
 */
using Interact.WebServices;
using Lorvator.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Text;

namespace ActionpointUpdate
{
	public class ConnectUpdateManager
	{
		/// <summary>
		/// Holds either the single URL of a full install or the URL of each Patch of an incremental
		/// update, in document order. It is empty when the client is already current.
		/// DownloadFirmwareFile replaces it for a while with a one-item list.
		/// </summary>
		public List<string> UpdatePackageURLs { get; protected set; }
        public List<string> ReleaseNotes { get; protected set; }
        /// <summary>
        /// Set instead of ReleaseNotes only when the notes element holds a link ending in .html or
        /// .rtf; otherwise it stays empty.
        /// </summary>
        public string ReleaseNotesURL { get; protected set; }
		public string Title { get; protected set; }
        public DateTime ReleaseDate { get; protected set; }
        /// <summary>
        /// Holds the caller's string until GetUpdatePackages parses it, and from then on the
        /// normalised form with revision 0, e.g. 2.1.5 becomes 2.1.5.0.
        /// </summary>
        public string ClientVersion { get; protected set; }
        public Version hostVersion { get; protected set; }
        public string hostURL { get; protected set; }
        /// <summary>
        /// Same rule as hostVersion, for the Firmware element whose Device is Tablet.
        /// </summary>
        public Version tabletVersion { get; protected set; }
        public string tabletURL { get; set; }

        private XElement updateDoc;
        public XElement UpdateDoc { get { return updateDoc; } }

		public ConnectUpdateManager(TextReader textReader, string clientVersion)
		{
			ClientVersion = clientVersion;
			// Whitespace is kept, so element values are read exactly as written, including any
			// surrounding spaces or newlines.
			updateDoc = XElement.Load(textReader,LoadOptions.PreserveWhitespace);
            // Init must run after updateDoc is set, because both readers query it.
            Init();
        }

		public ConnectUpdateManager(string updateXmlPath, string clientVersion)
		{
			ClientVersion = clientVersion;
			updateDoc = XElement.Load(updateXmlPath,LoadOptions.PreserveWhitespace);
            Init();
		}

        /// <summary>
        /// Sets the lists, URLs and versions to empty values before reading, so anything the
        /// manifest lacks or that fails to parse reads as empty rather than null. Title and
        /// ReleaseDate are not reset here.
        /// </summary>
        private void Init()
        {
            UpdatePackageURLs = new List<string>();
            ReleaseNotes = new List<string>();
            ReleaseNotesURL = String.Empty;
            hostVersion = new Version();
            hostURL = String.Empty;
            tabletVersion = new Version();
            tabletURL = String.Empty;
            GetUpdatePackages();
            GetFirmwareInfo();
        }

        /// <summary>
        /// Fills UpdatePackageURLs, ReleaseNotes, Title and ReleaseDate only when the manifest's
        /// CurrentVersion is newer than the client. It chooses the Update element whose
        /// PreviousVersion equals the client version and falls back to FullVersion. Any exception
        /// ends the read at that point, and whatever was set before it remains.
        /// </summary>
        private void GetUpdatePackages()
        {
            try
            {
                Version clientVer = new Version(ClientVersion);
                string s = updateDoc.Attribute("CurrentVersion").Value;
                Version availVer = new Version(s);
                availVer = new Version(availVer.Major, availVer.Minor, availVer.Build, 0);
                clientVer = new Version(clientVer.Major, clientVer.Minor, clientVer.Build, 0);
                // Rewritten to the normalised string because the PreviousVersion lookup compares
                // strings: a manifest value of 3.2.1 would not match 3.2.1.0.
                ClientVersion = clientVer.ToString();
                // Returning here leaves the lists empty and Title null.
                if (clientVer >= availVer)
                    return;
                IEnumerable<XElement> updatePackages = updateDoc.Elements("Update");
                XElement updateElt = null;
                try
                {
                    // First throws InvalidOperationException when nothing matches, and that is
                    // caught just below so updateElt stays null. An Update element checked before
                    // the match that has no PreviousVersion child throws NullReferenceException
                    // instead, which ends the whole read.
                    updateElt = updatePackages.First<XElement>(
                        el => el.Element("PreviousVersion").Value == ClientVersion);
                }
                catch (InvalidOperationException)
                { }
                // With no Update for this exact previous version, FullVersion is used. If that
                // element is missing too, the next lines throw and the outer catch ends the read.
                if (updateElt != null)
                {
                    // This is an incremental update ...
                }
                else
                {
                    // It must be a full install.
                    updateElt = updateDoc.Element("FullVersion");
                }
                // Reading release notes may download text, so it can take network time before
                // Title is set.
                ReleaseNotes = GetUpdateReleaseNotes(updateElt);
                Title = updateElt.Element("Title").Value;
                string dateStr = updateElt.Element("ReleaseDate").Value;
                ReleaseDate = Lorvator.Utility.Helpers.ParseDateTime(dateStr);

                XElement url = updateElt.Element("URL");
                // A non-empty URL on the chosen element means a single package. Only without one
                // are the Patch children read, and each Patch with a non-empty URL adds one entry.
                if (url != null && !String.IsNullOrEmpty(url.Value))
                {
                    // It must be a full install ...
                    UpdatePackageURLs.Add(url.Value);
                }
                else
                {
                    IEnumerable<XElement> patches = updateElt.Elements("Patch");
                    foreach (XElement patch in patches)
                    {
                        url = patch.Element("URL");
                        if (url != null && !String.IsNullOrEmpty(url.Value))
                        {
                            UpdatePackageURLs.Add(url.Value);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.ToString());
            }
        }

        /// <summary>
        /// Returns notes as a list of lines. These are either the non-empty Note children or, when
        /// there are none, the lines of the text downloaded from the address held in ReleaseNotes
        /// itself. Any error, such as a missing ReleaseNotes element or a failed download, is
        /// traced, and the lines collected so far, usually none, are returned.
        /// </summary>
        private List<string> GetUpdateReleaseNotes(XElement updateElt)
        {
            List<string> updateNotes = new List<string>();
            try
            {
                XElement notesRoot = updateElt.Element("ReleaseNotes");
                IEnumerable<XElement> notes = notesRoot.Elements("Note");
                if (notes.Count() == 0)
                {
                    string url = notesRoot.Value;
                    // The check ignores case: notes.txt is downloaded and split into lines, while
                    // notes.HTML is only stored in ReleaseNotesURL and the returned list stays
                    // empty.
                    if (!url.EndsWith(".html", StringComparison.OrdinalIgnoreCase) &&
                        !url.EndsWith(".rtf", StringComparison.OrdinalIgnoreCase))
                    {
                        WebClient wClient = new WebClient();
                        wClient.Proxy = Interact.WebServices.Helpers.SetupWebProxy();

                        string s = wClient.DownloadString(url);
                        using (StringReader sr = new StringReader(s))
                        {
                            string line = null;
                            // ReadLine splits on \r\n, \n or \r, so each source line becomes one
                            // entry.
                            while ((line = sr.ReadLine()) != null)
                            {
                                updateNotes.Add(line);
                            }
                        }
                    }
                    else
                        ReleaseNotesURL = url;
                }
                else
                {
                    foreach (XElement note in notes)
                    {
                        // Empty Note elements are skipped.
                        if (!String.IsNullOrEmpty(note.Value))
                        {
                            updateNotes.Add(note.Value);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.ToString());
            }
            return updateNotes;
        }

        /// <summary>
        /// A missing FirmwareUpdates element leaves host and tablet at 0.0. Each Firmware element
        /// is parsed inside its own try, so a bad element is traced and the rest are still read.
        /// Later elements for the same Device overwrite earlier ones. The Device match is
        /// case-sensitive.
        /// </summary>
        private void GetFirmwareInfo()
        {
            XElement firmware = updateDoc.Element("FirmwareUpdates");
            if (firmware == null)
                return;

            IEnumerable<XElement> files = firmware.Elements("Firmware");
            foreach (XElement file in files)
            {
                try
                {
                    if (file.Attribute("Device").Value == "Host")
                    {
                        // The version is assigned before the URL is read, so an element with a
                        // valid Version but no URL attribute updates the version and keeps the
                        // earlier URL.
                        hostVersion = new Version(file.Attribute("Version").Value);
                        hostURL = file.Attribute("URL").Value;
                    }
                    if (file.Attribute("Device").Value == "Tablet")
                    {
                        tabletVersion = new Version(file.Attribute("Version").Value);
                        tabletURL = file.Attribute("URL").Value;
                    }
                }
                catch (Exception err)
                {
                    Trace.WriteLine(err.ToString());
                }
            }
        }

        /// <summary>
        /// Runs only when QHostOnSystem returns true. The tablet is checked before the host, and
        /// each is offered only when the manifest version is strictly newer than the newest local
        /// English firmware with that prefix. Each update also needs the user's OK.
        /// </summary>
        public void DoFirmwareUpdate()
        {
            if (Lorvator.Utility.Helpers.QHostOnSystem())
            {
                if (FirmwareFileIsNewer(tabletVersion, "QTablet"))
                {
                    if (DialogResult.OK == MessageBox.Show("An update is available for the Lorvator Tablet!" + Environment.NewLine +
                        "Click 'OK' to launch the firmware updater. If you do not apply the update now you " +
                            "can apply it later by launching the Firmware Updater from the Tray Application.",
                            "Would you like to update now?", MessageBoxButtons.OKCancel))
                    {
                        string firmwarePath = DownloadFirmwareFile(tabletURL);
                        // An empty path means the dialog was cancelled or no file was found. The
                        // tablet update is then skipped, but the host check still runs.
                        if (firmwarePath.Length > 0)
                        {
                            FirmwareUpdater.UpdateTablet(firmwarePath);
                            try
                            {
                                // Delete errors are ignored, so a locked file does not stop the
                                // host check.
                                File.Delete(firmwarePath);
                            }
                            catch (Exception) { }
                        }
                    }
                }

                if (FirmwareFileIsNewer(hostVersion, "QHost"))
                {
                    if (DialogResult.OK == MessageBox.Show("An update is available for the Lorvator Host!" + Environment.NewLine +
                        "Click 'OK' to launch the firmware updater. If you do not apply the update now you " +
                            "can apply it later by launching the Firmware Updater from the Tray Application.",
                            "Would you like to update now?", MessageBoxButtons.OKCancel))
                    {
                        string firmwarePath = DownloadFirmwareFile(hostURL);
                        // Unlike the tablet branch, a failed host download leaves the method at
                        // once.
                        if (firmwarePath.Length == 0)
                            return;
                        FirmwareUpdater.UpdateHost(firmwarePath);
                        try
                        {
                            File.Delete(firmwarePath);
                        }
                        catch (Exception) { }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the full path of the .S19 file found after the dialog closes. It returns an
        /// empty string when the dialog was cancelled or that file does not exist.
        /// </summary>
        private string DownloadFirmwareFile(string url)
        {
            string path = String.Empty;
            using (var dlg = new DownloadUpdateStatus())
            {
                // While the dialog runs, UpdatePackageURLs holds only the firmware URL, because
                // the dialog receives this object as Updater. The saved list is put back once
                // ShowDialog returns.
                var saveURLs = this.UpdatePackageURLs;
                this.UpdatePackageURLs = new List<string>();
                UpdatePackageURLs.Add(url);
                dlg.Updater = this;
				dlg.DownloadFirmwareURL = url;
                var dlgResult = dlg.ShowDialog();
                this.UpdatePackageURLs = saveURLs;
                if (dlgResult == System.Windows.Forms.DialogResult.Cancel)
                    return String.Empty;

                // Get the newly downladed Firmware file and install it ...
                string tempPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                tempPath = Path.Combine(tempPath, "Lorvator\\UpdatePackagaes\\UpdateFiles\\");
                // The file name comes from the URL with its extension replaced, e.g. a URL ending
                // in QTablet_1_2.zip is looked for as QTablet_1_2.S19 under the local application
                // data folder.
                string fileName = Path.GetFileNameWithoutExtension(url) + ".S19";
                tempPath = Path.Combine(tempPath, fileName);
                if (File.Exists(tempPath))
                {
                    path = tempPath;
                }
            }
            return path;
        }

        private bool FirmwareFileIsNewer(Version version, string fileStart)
        {
            // Find the newest file of the fileStart type ...
            string fwPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Firmware");
            string[] fwFiles = Directory.GetFiles(fwPath, fileStart + "*", SearchOption.TopDirectoryOnly);
            string newestFW = GetFirmwareFileWithLanguage(fwFiles, "English");
            Version newestVersion;
            // Ok, hmm ... what if for some reason there are no files ???
            if (newestFW != null)
            {
                newestVersion = GetFirmwareFileVersion(newestFW);
            }
            else
            {
                // Well, then it can't be the newer file !!!
                newestVersion = new Version(0,0,0,0);
            }
            return (version > newestVersion);
        }

        /// <summary>
        /// Scans all files and keeps the one with the highest parsed version among those in the
        /// given language. A version tie keeps the first file found. Files with fewer than three
        /// underscore parts have a null language and never match. Returns null when none match.
        /// </summary>
        private string GetFirmwareFileWithLanguage(string[] fwFiles, string language)
        {
            string newestFWFile = null;
            foreach (string file in fwFiles)
            {
                string fileLanguage = GetFirmwareFileLanguage(file);
                if (fileLanguage == language &&
                    (newestFWFile == null || GetFirmwareFileVersion(file) > GetFirmwareFileVersion(newestFWFile)))
                {
                    newestFWFile = file;
                }
            }
            return newestFWFile;
        }

        /// <summary>
        /// Splits the whole string passed in, including its directory path, on underscores. The
        /// text after the last underscore, minus its extension, is the language. Examples:
        /// QHost_2_1_French.S19 gives French, QHost_2_1_5.S19 gives English because the last part
        /// is a number, and QHost_2.S19 in a path without underscores gives null.
        /// </summary>
        private string GetFirmwareFileLanguage(string firmwareName)
        {
            string language = "English";
            string[] parts = firmwareName.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 3)
                return null;
            string lang = parts[parts.Length - 1];  // The last "part" is the language ...
            lang = Path.GetFileNameWithoutExtension(lang);

            // This should be the language. If it is a number it wasn't specified ...
            int i;
            if (int.TryParse(lang, out i))
                return language;
            return lang;
        }

        
        /// <summary>
        /// Builds a version from the numeric underscore-separated parts of the file name, in order.
        /// Parts that are not numbers, or too large for int, are skipped. Example:
        /// QHost_2_1_5_French gives 2.1.5.
        /// </summary>
        private Version GetFirmwareFileVersion(string firmwareName)
        {
            firmwareName = System.IO.Path.GetFileNameWithoutExtension(firmwareName);
            Version version = new Version(0, 0, 0, 0);
            string[] parts = firmwareName.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder verString = new StringBuilder();
            int i;
            int count = 0;
            foreach (string part in parts)
            {
                // A Version holds four numbers at most; the date of the long form is left out.
                if (int.TryParse(part, out i) && count++ < 4)
                {
                    if (verString.Length > 0)
                    {
                        verString.Append('.');
                    }
                    verString.Append(part);
                }
            }
            string vString = verString.ToString();
            //  But we need to have the first '.' before we can use the result ...
            int firstDot = vString.IndexOf('.');
            // A single number such as QHost_3 gives no dot, and the zero version is returned,
            // since Version needs at least major.minor.
            if ((firstDot != -1) && (firstDot < (vString.Length - 1)))
            {
                try
                {
                    version = new Version(vString);
                }
                catch (Exception err)
                {
                    Trace.WriteLine(err.ToString());
                }
            }
            return version;
        }
    }
}
