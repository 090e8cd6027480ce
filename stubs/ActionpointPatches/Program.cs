// Stand-in for the patch runner ActionpointPatches.exe: it patches nothing, it appends a line to
// ActionpointPatches.log in its folder so that a run shows it was started.
using System;
using System.IO;

namespace ActionpointPatches
{
    static class Program
    {
        static void Main()
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ActionpointPatches.log");
            File.AppendAllText(log, "ActionpointPatches ran " + DateTime.Now.ToString("s") + Environment.NewLine);
        }
    }
}
