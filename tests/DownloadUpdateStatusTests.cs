/*
 * Drives the DownloadUpdateStatus dialog with real zip files reached through file URLs. The tests
 * check where packages are unpacked, how failure and cancel end the dialog, the folder copy helper
 * and the localized captions. A DialogAnswerer answers the dialog's message boxes with OK, and its
 * deadline cancels a dialog that is left open. The cancel test runs its dialog on an STA thread of
 * its own, so a dialog that never closes fails that test instead of blocking the run.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ActionpointUpdate.Tests
{
    public class DownloadUpdateStatusTests
    {
        /// <summary>
        /// Per-user folder where packages are expected to be unpacked, one subfolder per package.
        /// </summary>
        static readonly string UpdateFiles = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Lorvator\UpdatePackagaes\UpdateFiles\");

        static DialogResult Download(string patch1, string patch2, int seconds)
        {
            // Client 1.0.0 makes the manager offer exactly the two patches given.
            ConnectUpdateManager updater = new ConnectUpdateManager(new StringReader(TestFiles.Manifest(patch1, patch2)), "1.0.0");
            // The answerer is created after the dialog and disposed before it. Its seconds bound
            // how long a stuck dialog stays open before it is cancelled.
            using (DownloadUpdateStatus dialog = new DownloadUpdateStatus { Updater = updater })
            using (new DialogAnswerer("OK", seconds))
            {
                return dialog.ShowDialog();
            }
        }

        [Fact]
        public void UnpacksEachPackageIntoItsOwnFolderUnderUpdateFiles()
        {
            string folder = TestFiles.NewFolder();
            string patch1 = TestFiles.Zip(Path.Combine(folder, "Patch1.zip"), "a.txt");
            string patch2 = TestFiles.Zip(Path.Combine(folder, "Patch2.zip"), "sub/b.txt");

            // Each package gets a subfolder named after its file without .zip, and an entry such
            // as sub/b.txt keeps its folders.
            Assert.Equal(DialogResult.OK, Download(TestFiles.Url(patch1), TestFiles.Url(patch2), 30));

            Assert.True(File.Exists(Path.Combine(UpdateFiles, "Patch1", "a.txt")));
            Assert.True(File.Exists(Path.Combine(UpdateFiles, "Patch2", "sub", "b.txt")));
        }

        [Fact]
        public void AFailedDownloadLeavesTheDialogToBeClosedAndReturnsCancel()
        {
            // Both patches point at a file that does not exist. The dialog stays open until the
            // answerer's 3-second deadline cancels it, which gives DialogResult.Cancel.
            string missing = TestFiles.Url(Path.Combine(TestFiles.NewFolder(), "Missing.zip"));

            Assert.Equal(DialogResult.Cancel, Download(missing, missing, 3));
        }

        [Fact]
        public void CancelDuringTheFinalPauseClosesTheDialog()
        {
            string patch = TestFiles.Url(TestFiles.Zip(Path.Combine(TestFiles.NewFolder(), "Patch1.zip"), "a.txt"));
            // The same package twice is enough to carry the run through to its end.
            ConnectUpdateManager updater = new ConnectUpdateManager(new StringReader(TestFiles.Manifest(patch, patch)), "1.0.0");
            // On a thread of its own, so that a dialog that never closes fails the test instead of hanging it.
            Thread ui = new Thread(() =>
            {
                using (DownloadUpdateStatus dialog = new DownloadUpdateStatus { Updater = updater })
                using (System.Windows.Forms.Timer watch = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    // Polls every 50 ms for the Finished! status and then presses Cancel, so the
                    // click lands in the pause after the run finishes.
                    watch.Tick += (sender, e) =>
                    {
                        if (dialog.Controls["lblStatus"].Text == "Finished!")
                        {
                            watch.Stop();
                            ((Button)dialog.Controls["btnCancel"]).PerformClick();
                        }
                    };
                    watch.Start();
                    dialog.ShowDialog();
                }
            });
            // A background thread cannot keep the test process alive if the dialog never closes.
            // STA is needed because Windows Forms dialogs require a single-threaded apartment.
            ui.IsBackground = true;
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();

            Assert.True(ui.Join(20000), "the dialog did not close");
        }

        [Fact]
        public void CopyDirectoryContentsCopiesATreeOverTheTarget()
        {
            string source = TestFiles.NewFolder();
            string target = TestFiles.NewFolder();
            File.WriteAllText(Path.Combine(source, "a.txt"), "new");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "b");
            File.WriteAllText(Path.Combine(target, "a.txt"), "old");

            // No Updater is set, because only the copy helper is used.
            using (DownloadUpdateStatus dialog = new DownloadUpdateStatus())
            {
                dialog.CopyDirectoryContents(new DirectoryInfo(source), new DirectoryInfo(target));
            }

            // An existing target file is overwritten, and missing subfolders are created.
            Assert.Equal("new", File.ReadAllText(Path.Combine(target, "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(target, "sub", "b.txt")));
        }

        [Fact]
        public void LocalizeShowsTheTableOfTheUICulture()
        {
            // Writes a German table into the Languages folder beside the test assembly, where the
            // language table lookup looks for the two-letter file name.
            string table = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages", "de.csv");
            File.WriteAllLines(table, new[] { "DownloadingUpdatesTitle,Updates werden geladen", "DownloadingUpdatesBody,Bitte warten." });
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // de-DE has the two-letter name de, so this table is loaded when the dialog
                // localizes itself during construction.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
                using (DownloadUpdateStatus dialog = new DownloadUpdateStatus())
                {
                    Assert.Equal("Updates werden geladen", dialog.Text);
                    Assert.Equal("Bitte warten.", dialog.Controls["lblStatus"].Text);
                }
            }
            finally
            {
                // Restores the culture and removes the table so that later tests fall back to
                // English.
                Thread.CurrentThread.CurrentUICulture = saved;
                File.Delete(table);
            }
        }
    }
}
