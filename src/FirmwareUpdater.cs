/*
 * Starts FirmwareUpdate.exe from the executable's folder with a device switch, Tablet or Host, and
 * the quoted file path. Quoting keeps paths with spaces as one argument. Each call blocks the
 * calling thread until that process exits, then disposes it.
 */
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace ActionpointUpdate
{
    public class FirmwareUpdater
    {
        public static void UpdateTablet(string S19FilePath)
        {
            Process p = new Process();
            ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();
            string firmwareExe = Path.Combine(new FileInfo(Application.ExecutablePath).DirectoryName, "FirmwareUpdate.exe");
            string args = string.Format("/device=Tablet /file=\"{0}\"", S19FilePath);
            psi.FileName = firmwareExe;
            psi.Arguments = args;
            p.StartInfo = psi;
            p.Start();
            // If called on the UI thread, the window stops repainting until the updater closes.
            p.WaitForExit();
            p.Dispose();
        }
        public static void UpdateHost(string S19FilePath)
        {
            Process p = new Process();
            ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();
            string firmwareExe = Path.Combine(new FileInfo(Application.ExecutablePath).DirectoryName, "FirmwareUpdate.exe");
            string args = string.Format("/device=Host /file=\"{0}\"", S19FilePath);
            psi.FileName = firmwareExe;
            psi.Arguments = args;
            p.StartInfo = psi;
            p.Start();
            p.WaitForExit();
            p.Dispose();
        }
    }
}
