/*
 * Downloads each zip in the list, unpacks it into the current directory, and then runs the patch
 * executable if it exists beside the assembly, waiting for it to finish. The Load handler creates
 * the WebClient and runs processing synchronously. processing waits for each asynchronous download
 * by pumping DoEvents until client_DownloadFileCompleted or the Cancel button sets bCompleted.
 * When processing returns, bClose is set, and the 100 ms timer closes the form on its next tick.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Diagnostics;
using System.Threading;
using Lorvator.Languages.ReadCsv;

namespace ActionpointUpdate
{
    public partial class UpdateForm : Form
    {
        List<DownloadList> dLists;
		private string downloadPath = "";
		private WebClient client;
		private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Handshake between the completion handler and the wait loop in processing; it is reset
		/// before each download.
		/// </summary>
		private bool bCompleted = false;
		/// <summary>
		/// Set by the Cancel button or by a failed unzip. It stops the loop before the next item
		/// and suppresses the final message.
		/// </summary>
		private bool bCancel = false;
		private bool bClose = false;
		/// <summary>
		/// The 1-based index of the current download and the total count; both feed the n/total
		/// progress label.
		/// </summary>
		private int izip_current;
		private int izip_total;

		public UpdateForm(List<DownloadList> downLists)
		{
			dLists = downLists;

			InitializeComponent();

			Version v = this.GetType().Assembly.GetName().Version;
			string sVersion = v.Major + "." + v.Minor;

			/// Set Language
			this.Text = SharedLocalizer.GetStringID((int)LocalizerStrings.IDS_UAPDATER_TITLE) + " " + sVersion;
			label1.Text = SharedLocalizer.GetStringID((int)LocalizerStrings.IDS_UAPDATER_MSG7);	
			cmdCancel.Text = SharedLocalizer.GetStringID((int)LocalizerStrings.IDS_CANCEL);			

			progressBar1.Minimum = 0;
            progressBar1.Maximum = 100;
            timer.Enabled = true;
            timer.Interval = 100;
            timer.Tick += new EventHandler(timer_Tick);
		}


		private void processing()
		{
			izip_current = 0;
			izip_total = dLists.Count;

			Uri appURL;

			foreach(DownloadList  dl in dLists)
			{
				// Cancel is checked only between items; a running download is stopped by
				// cmdCancel_Click instead.
				if(bCancel)
					break;
				bCompleted = false;
				izip_current++;
				downloadPath= dl.DownloadPath;
				appURL = new Uri(dl.AppFileURL);
				client.DownloadFileAsync(appURL, dl.DownloadPath);
				// Blocks until the completion handler or Cancel sets bCompleted, while DoEvents
				// keeps the form and the WebClient events running.
				while (!bCompleted)
				{
					Thread.Sleep(100);
					Application.DoEvents();
				}

				string strPath = Path.Combine(Path.GetDirectoryName(this.GetType().Assembly.Location), "ActionpointPatches.exe");
				if (File.Exists(strPath))
				{
					Process p = new Process();
					p.StartInfo = new ProcessStartInfo();
					p.StartInfo.FileName = strPath;
					p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
					p.EnableRaisingEvents = true;
					p.Start();
					p.WaitForInputIdle();
					p.WaitForExit();
					p.Dispose();
					// After the process exits, this polls every 500 ms until no process name
					// contains the patch name. It gives up after 22 polls, about 11 s, and only
					// then deletes the executable.
					int i = 0;
					bool bActionPointGUIActive = true;
					bool bTimeExit = false;
					while (!bTimeExit)
					{
						Process[] processlist = Process.GetProcesses();
						if (processlist != null)
						{
							bActionPointGUIActive = false;
							foreach (Process proc in processlist)
							{
								Console.WriteLine("p.ProcessName: "+proc.ProcessName);
								if (proc.ProcessName.Contains("ActionpointPatches"))
								{
									bActionPointGUIActive = true;
									break;
								}
							}
							foreach (Process proc in processlist)
								proc.Dispose();
						}

						if (i > 20) bActionPointGUIActive = false;

						if (!bActionPointGUIActive | i > 20) bTimeExit = true;
						Thread.Sleep(500);
						i++;
					}
					File.Delete(strPath);
				}
			}
			// The completion message appears only when no cancel or unzip failure occurred.
			if (!bCancel)
            {	
				/// Set Language
				this.WindowState = FormWindowState.Minimized;
				this.Visible = false;
				string sMessage = SharedLocalizer.GetStringID((int)LocalizerStrings.IDS_UAPDATER_MSG6);
				string sCaption = SharedLocalizer.GetStringID((int)LocalizerStrings.IDS_CONFIRM) ;
				MessageBoxButtons messageButtons = MessageBoxButtons.OK;				
                MessageBox.Show(sMessage, sCaption, messageButtons);
            }
		}

		private void client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{

			// After a cancel nothing is done here, because cmdCancel_Click has already set
			// bCompleted.
			if (!bCancel)
			{
				
				try
				{
					// Unzips and then deletes the zip. On any failure the error is shown, bCancel
					// skips the remaining items, and bCompleted still ends the wait loop.
					UnZipFile(downloadPath);
					File.Delete(downloadPath);					
					bCompleted = true;

				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.ToString());
					MessageBox.Show(ex.ToString());
					bCancel = true;
					bCompleted = true;

				}
			}
		}

		private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{

			progressBar1.Value = e.ProgressPercentage;
			/// Set Language
			if (izip_total == 1)
			{
				label1.Text = SharedLocalizer.GetStringID((int)LocalizerStrings.IDS_UAPDATER_MSG2)+ ":  " + e.ProgressPercentage.ToString() +"%";
			}
			else
			{
				label1.Text = SharedLocalizer.GetStringID((int)LocalizerStrings.IDS_UAPDATER_MSG2) 
					+" " + izip_current.ToString() + "/" + izip_total.ToString() + ":  " + e.ProgressPercentage.ToString() +"%";
			}
			label1.Update();
			Application.DoEvents();
		}

		private void UpdateForm_Load(object sender, EventArgs e)
		{
			client = new WebClient();
            client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
            client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
            Show();
            Application.DoEvents();
            processing();
            bClose = true;

		}
		private void timer_Tick(object sender, EventArgs e)
        {
            // The form is closed from the timer tick, after the Load handler has returned.
            if (bClose)
            {
                timer.Dispose();
                client.Dispose();
                Close();
            }
        }

		private void UnZipFile(string pZipFileName)
		{
			using (ZipInputStream zipinputstream = new ZipInputStream(System.IO.File.OpenRead(pZipFileName)))
			{

				ZipEntry theEntry;

				// Extraction is relative to the current directory. The trailing separator stops
				// the prefix check from matching a sibling, e.g. C:\app2\x for base C:\app.
				string baseDir = Path.GetFullPath(Directory.GetCurrentDirectory());
				if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
				{
					baseDir += Path.DirectorySeparatorChar;
				}

				while ((theEntry = zipinputstream.GetNextEntry()) != null)
				{
					// Entries whose resolved path falls outside baseDir are skipped.
					string entryPath = Path.GetFullPath(Path.Combine(baseDir, theEntry.Name));
					if (!entryPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
					{
						Trace.WriteLine("Skipping zip entry outside the extraction folder: " + theEntry.Name);
						continue;
					}

					string directoryName = Path.GetDirectoryName(entryPath);
					string fileName = Path.GetFileName(entryPath);


					if (directoryName.Length > 0)
					{
						if (!System.IO.Directory.Exists(directoryName))
						{
							System.IO.Directory.CreateDirectory(directoryName);
						}
					}

					// Directory entries have an empty file name, so only their folder is created.
					if (fileName != String.Empty)
					{
						using (FileStream streamWriter = System.IO.File.Create(entryPath))
						{

							int size = 2048;
							byte[] data = new byte[size];

							while (true)
							{
								// Copies in 2048-byte chunks until Read returns 0 at the end of
								// the entry.
								size = zipinputstream.Read(data, 0, data.Length);
								if (size > 0)
								{
									streamWriter.Write(data, 0, size);
								}
								else
								{
									break;
								}
							}
						}
					}
				}
			}
		}

        private void cmdCancel_Click(object sender, EventArgs e)
        {
			// bCompleted is also set here, so the wait loop ends even though the completion
			// handler does nothing once bCancel is set.
			client.CancelAsync();
			bCancel = true;
			bCompleted = true;
		}
	}
}
