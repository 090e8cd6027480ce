// Device stand-in for the firmware flasher FirmwareUpdate.exe: no device is written. It reads the
// S-record file given as /file="<path>.S19" and appends a line naming the /device=, the file and the
// number of records to FirmwareUpdate.log beside itself.
using System;
using System.IO;
using System.Linq;

namespace FirmwareUpdate
{
    static class Program
    {
        static int Main(string[] args)
        {
            string device = Argument(args, "/device=");
            string file = Argument(args, "/file=");
            if (file == null || !File.Exists(file))
            {
                Console.Error.WriteLine("Firmware file not found: " + file);
                return 1;
            }
            int records = File.ReadLines(file).Count(line => line.StartsWith("S"));
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FirmwareUpdate.log");
            File.AppendAllText(log, string.Format("device={0} file={1} records={2}{3}", device, file, records, Environment.NewLine));
            return 0;
        }

        static string Argument(string[] args, string name)
        {
            string arg = args.FirstOrDefault(a => a.StartsWith(name, StringComparison.OrdinalIgnoreCase));
            return arg == null ? null : arg.Substring(name.Length).Trim('"');
        }
    }
}
