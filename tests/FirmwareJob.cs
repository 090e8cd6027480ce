using System.Windows.Forms;

namespace ActionpointUpdate.Tests
{
    /// <summary>
    /// The firmware job looks for the Firmware folder and FirmwareUpdate.exe beside the running program
    /// (Application.ExecutablePath), so FirmwareTests start this test assembly to run it in a process of
    /// its own: DoFirmwareUpdate on the manifest given, each question answered OK. The exit code is the
    /// number of questions answered.
    /// </summary>
    static class FirmwareJob
    {
        static int Main(string[] args)
        {
            using (DialogAnswerer answerer = new DialogAnswerer("OK"))
            {
                new ConnectUpdateManager(args[0], "1.0.0").DoFirmwareUpdate();
                return answerer.Answered;
            }
        }
    }
}
