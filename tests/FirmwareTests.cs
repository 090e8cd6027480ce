/*
 * Runs the firmware job in a separate process of the test executable, with a Host reported as
 * attached through QHOST_ON_SYSTEM. The job is judged by its exit code, which counts the questions
 * answered, and by the log FirmwareUpdate.exe writes beside the program. Each run creates a
 * Firmware folder beside the program holding an installed Host file and the Tablet 1.2 file, then
 * deletes that folder and the log.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace ActionpointUpdate.Tests
{
    public class FirmwareTests
    {
        static readonly string ProgramFolder = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string FlasherLog = Path.Combine(ProgramFolder, "FirmwareUpdate.log");

        /// <summary>Runs FirmwareJob with a Host attached, the installed Host file given and Host firmware 1.1 offered.</summary>
        static int Run(string installedHost, out string log)
        {
            string folder = TestFiles.NewFolder();
            // The offered Host package holds QHost_1_1_English.S19 and is reached by file URL
            // through the manifest's Host entry.
            string zip = TestFiles.Zip(Path.Combine(folder, "QHost_1_1_English.zip"), "QHost_1_1_English.S19");
            string manifest = Path.Combine(folder, "Updates.xml");
            File.WriteAllText(manifest, TestFiles.Manifest("http://localhost:8000/Patch1.zip", "http://localhost:8000/Patch2.zip",
                TestFiles.Notes, TestFiles.Url(zip)));
            string firmware = Directory.CreateDirectory(Path.Combine(ProgramFolder, "Firmware")).FullName;
            File.WriteAllText(Path.Combine(firmware, installedHost), "");
            File.WriteAllText(Path.Combine(firmware, "QTablet_1_2_English.S19"), "");
            // Otherwise a log left by an earlier run would be read as this run's.
            File.Delete(FlasherLog);
            try
            {
                // The manifest path is quoted so that a path with spaces stays one argument.
                ProcessStartInfo start = new ProcessStartInfo(Path.Combine(ProgramFolder, "ActionpointUpdate.Tests.exe"), "\"" + manifest + "\"");
                start.UseShellExecute = false;
                // UseShellExecute must be false for EnvironmentVariables to reach the child
                // process.
                start.EnvironmentVariables["QHOST_ON_SYSTEM"] = "1";
                using (Process job = Process.Start(start))
                {
                    // After 90 seconds the job is killed and the test fails instead of hanging.
                    if (!job.WaitForExit(90000))
                    {
                        job.Kill();
                        throw new TimeoutException("the firmware job did not end");
                    }
                    log = File.Exists(FlasherLog) ? File.ReadAllText(FlasherLog) : string.Empty;
                    return job.ExitCode;
                }
            }
            finally
            {
                Directory.Delete(firmware, true);
                File.Delete(FlasherLog);
            }
        }

        [Fact]
        public void OffersNewerHostFirmwareAndFlashesItsS19()
        {
            string log;
            // The installed Host file is 1.0 and 1.1 is offered, so one question is answered and
            // the flasher logs the new S19 for the Host.
            Assert.Equal(1, Run("QHost_1_0_English.S19", out log));

            Assert.Contains("device=Host", log);
            Assert.Contains("QHost_1_1_English.S19", log);
        }

        [Fact]
        public void NoQuestionAndNoFlasherWhenTheInstalledFileIsAsNew()
        {
            string log;
            // The installed file is already 1.1, so no question is asked and the flasher never
            // runs, leaving no log.
            Assert.Equal(0, Run("QHost_1_1_English.S19", out log));

            Assert.Equal(string.Empty, log);
        }
    }
}
