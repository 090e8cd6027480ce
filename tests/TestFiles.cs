/*
 * Builds the files the tests share: scratch folders under the temp folder, small zip packages,
 * file URLs for them, and an update manifest. The manifest's package, notes and Host firmware
 * entries are filled in per test.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;

namespace ActionpointUpdate.Tests
{
    static class TestFiles
    {
        public const string Notes = "<Note>Updated documentation.</Note><Note>Updated help.</Note>";

        public static string NewFolder()
        {
            // A new GUID per call keeps tests from seeing each other's files. The folders are not
            // deleted here.
            string path = Path.Combine(Path.GetTempPath(), "ActionpointUpdate.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>A zip whose entries hold their own names as text.</summary>
        public static string Zip(string path, params string[] entries)
        {
            // Disposing the stream finishes the zip and closes the file, so the archive is
            // complete when its path is returned.
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)))
            {
                foreach (string entry in entries)
                {
                    zip.PutNextEntry(new ZipEntry(entry));
                    // Each entry holds its own name as content, so a test can check that a.txt
                    // contains a.txt.
                    byte[] text = Encoding.UTF8.GetBytes(entry);
                    zip.Write(text, 0, text.Length);
                }
            }
            return path;
        }

        public static string Url(string path)
        {
            // Turns a local path into an absolute file URI, which the manifests use in place of a
            // web address.
            return new Uri(path).AbsoluteUri;
        }

        /// <summary>A manifest of version 1.0.1 with an incremental update from 1.0.0 and Host firmware 1.1.</summary>
        public static string Manifest(string patch1, string patch2, string notes = Notes, string hostURL = "http://localhost:8000/QHost_1_1_English.zip")
        {
            return string.Format(
                "<Updates CurrentVersion=\"1.0.1.0\">" +
                "<Update><PreviousVersion>1.0.0.0</PreviousVersion><Title>Actionpoint 1.0.1</Title>" +
                "<ReleaseDate>2026-12-01</ReleaseDate><ReleaseNotes>{2}</ReleaseNotes>" +
                "<Patch><URL>{0}</URL></Patch><Patch><URL>{1}</URL></Patch></Update>" +
                "<FullVersion><Title>Actionpoint 1.0.1</Title><ReleaseDate>2026-12-01</ReleaseDate>" +
                "<ReleaseNotes><Note>Full installation.</Note></ReleaseNotes><URL>http://localhost:8000/Full.zip</URL></FullVersion>" +
                "<FirmwareUpdates><Firmware Device=\"Host\" Version=\"1.1\" URL=\"{3}\" />" +
                "<Firmware Device=\"Tablet\" Version=\"1.2\" URL=\"http://localhost:8000/QTablet_1_2_English.zip\" /></FirmwareUpdates>" +
                "</Updates>", patch1, patch2, notes, hostURL);
        }
    }
}
