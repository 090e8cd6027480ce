/*
 * Runs CheckVersion end to end against a manifest file on disk and checks the list it raises
 * through CloseEvent.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ActionpointUpdate.Properties;
using Xunit;

namespace ActionpointUpdate.Tests
{
    public class CheckVersionTests
    {
        static List<DownloadList> Run(string manifestPath)
        {
            // Run takes the manifest location from Settings.Default, so each test points the
            // setting at its own file first.
            Settings.Default["UpdateXmlPath"] = manifestPath;
            List<DownloadList> handedOver = null;
            CheckVersion cv = new CheckVersion();
            cv.CloseEvent += (sender, downLists) => handedOver = downLists;
            cv.Run();
            // CloseEvent is raised even after a failure, so null here means the event never fired.
            Assert.NotNull(handedOver);
            return handedOver;
        }

        [Fact]
        public void HandsOverOneDownloadPerPatchIntoTheTempFolder()
        {
            string manifest = Path.Combine(TestFiles.NewFolder(), "Updates.xml");
            File.WriteAllText(manifest, TestFiles.Manifest("http://localhost:8000/Patch1.zip", "http://localhost:8000/Patch2.zip"));

            List<DownloadList> downLists = Run(manifest);

            Assert.Equal(new[] { "http://localhost:8000/Patch1.zip", "http://localhost:8000/Patch2.zip" }, downLists.Select(d => d.AppFileURL));
            // Each path is the temp folder joined with the file name at the end of the URL.
            Assert.Equal(new[] { Path.Combine(Path.GetTempPath(), "Patch1.zip"), Path.Combine(Path.GetTempPath(), "Patch2.zip") },
                downLists.Select(d => d.DownloadPath));
        }

        [Fact]
        public void HandsOverAnEmptyListWhenTheManifestCannotBeRead()
        {
            // A manifest that does not exist yields no packages, and the event still carries an
            // empty list rather than none.
            Assert.Empty(Run(Path.Combine(TestFiles.NewFolder(), "missing.xml")));
        }
    }
}
