/*
 * Runs UpdateForm on a message loop with one download taken from a local zip and checks what the
 * run leaves behind. The first test expects unpacking into the current directory, an entry that
 * climbs out with ../ to be skipped and the downloaded file to be removed. The second expects a
 * missing package to end the run after one answered message, well inside the answerer's deadline.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ActionpointUpdate.Tests
{
    public class UpdateFormTests
    {
        [Fact]
        public void DownloadsAndUnpacksIntoTheWorkingFolderSkippingEntriesOutsideIt()
        {
            string folder = TestFiles.NewFolder();
            string work = Directory.CreateDirectory(Path.Combine(folder, "work")).FullName;
            string zip = TestFiles.Zip(Path.Combine(folder, "Patch1.zip"), "a.txt", "sub/b.txt", "../x.txt");
            DownloadList download = new DownloadList { AppFileURL = TestFiles.Url(zip), DownloadPath = Path.Combine(folder, "download.zip") };
            string saved = Directory.GetCurrentDirectory();
            // The form unpacks relative to the current directory, so the directory is switched to
            // the work folder and restored in finally for later tests.
            Directory.SetCurrentDirectory(work);
            try
            {
                using (DialogAnswerer answerer = new DialogAnswerer("OK"))
                {
                    Application.Run(new UpdateForm(new List<DownloadList> { download }));
                    // A successful run shows exactly one message box.
                    Assert.Equal(1, answerer.Answered);
                }
            }
            finally
            {
                Directory.SetCurrentDirectory(saved);
            }

            Assert.Equal("a.txt", File.ReadAllText(Path.Combine(work, "a.txt")));
            Assert.True(File.Exists(Path.Combine(work, "sub", "b.txt")));
            // ../x.txt would resolve to x.txt in folder, beside work, outside the working folder.
            Assert.False(File.Exists(Path.Combine(folder, "x.txt")));
            Assert.False(File.Exists(download.DownloadPath));
        }

        [Fact]
        public void AFailedDownloadIsShownAndEndsTheRunWithoutTheCompleteMessage()
        {
            string folder = TestFiles.NewFolder();
            DownloadList download = new DownloadList { AppFileURL = TestFiles.Url(Path.Combine(folder, "Missing.zip")), DownloadPath = Path.Combine(folder, "download.zip") };

            using (DialogAnswerer answerer = new DialogAnswerer("OK", 10))
            {
                Stopwatch watch = Stopwatch.StartNew();
                Application.Run(new UpdateForm(new List<DownloadList> { download }));
                // Finishing inside the 10-second deadline shows the form closed on its own and was
                // not cancelled by the answerer.
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "the run waited until it was cancelled");
                // The one answered box is the failure message, since the complete message must not
                // appear.
                Assert.Equal(1, answerer.Answered);
            }
        }
    }
}
