/*
 * Feeds manifests from TestFiles.Manifest to ConnectUpdateManager through a StringReader, so no
 * file is needed. The tests check which packages it offers for a given client version, and which
 * release details and firmware entries it reads.
 */
using System;
using System.IO;
using Xunit;

namespace ActionpointUpdate.Tests
{
    public class ConnectUpdateManagerTests
    {
        const string Patch1 = "http://localhost:8000/Patch1.zip";
        const string Patch2 = "http://localhost:8000/Patch2.zip";

        static ConnectUpdateManager Read(string manifest, string clientVersion)
        {
            return new ConnectUpdateManager(new StringReader(manifest), clientVersion);
        }

        [Fact]
        public void PicksTheIncrementalUpdateWhosePreviousVersionIsTheClients()
        {
            ConnectUpdateManager updater = Read(TestFiles.Manifest(Patch1, Patch2), "1.0.0");

            Assert.Equal(new[] { Patch1, Patch2 }, updater.UpdatePackageURLs);
            Assert.Equal("Actionpoint 1.0.1", updater.Title);
            Assert.Equal(new DateTime(2026, 12, 1), updater.ReleaseDate);
            Assert.Equal(new[] { "Updated documentation.", "Updated help." }, updater.ReleaseNotes);
            // With notes given as Note elements, ReleaseNotesURL is expected to be empty rather
            // than null.
            Assert.Equal(string.Empty, updater.ReleaseNotesURL);
        }

        [Fact]
        public void OtherClientsGetTheFullVersionAndTheNewestGetNothing()
        {
            string manifest = TestFiles.Manifest(Patch1, Patch2);

            // A client at 0.9.0 matches no PreviousVersion and gets the FullVersion URL. A client
            // at 1.0.1, the CurrentVersion, gets nothing.
            Assert.Equal(new[] { "http://localhost:8000/Full.zip" }, Read(manifest, "0.9.0").UpdatePackageURLs);
            Assert.Empty(Read(manifest, "1.0.1").UpdatePackageURLs);
        }

        [Fact]
        public void ReleaseNotesGivenAsAnHtmlLinkLandInReleaseNotesURL()
        {
            // Here ReleaseNotes holds a bare link instead of Note elements. It is expected in
            // ReleaseNotesURL, with the notes list left empty.
            ConnectUpdateManager updater = Read(TestFiles.Manifest(Patch1, Patch2, "http://localhost:8000/notes.html"), "1.0.0");

            Assert.Equal("http://localhost:8000/notes.html", updater.ReleaseNotesURL);
            Assert.Empty(updater.ReleaseNotes);
        }

        [Fact]
        public void ReadsTheHostAndTabletFirmware()
        {
            ConnectUpdateManager updater = Read(TestFiles.Manifest(Patch1, Patch2), "1.0.1");

            // Firmware entries are read even for the newest client. The Version attribute 1.1
            // becomes Version(1, 1).
            Assert.Equal(new Version(1, 1), updater.hostVersion);
            Assert.Equal("http://localhost:8000/QHost_1_1_English.zip", updater.hostURL);
            Assert.Equal(new Version(1, 2), updater.tabletVersion);
            Assert.Equal("http://localhost:8000/QTablet_1_2_English.zip", updater.tabletURL);
        }
    }
}
