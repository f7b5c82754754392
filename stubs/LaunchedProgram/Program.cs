// STAND-IN for the programs that AppLauncher starts (the RIP setup, MPM, SimplePop, the download,
// profile-download, notify-settings and update tools and the info helper), which are not in this
// repository. It appends how it was started, the path it was started as and its arguments, as one
// line to the record file, and exits with the code it is told to.
//   record file: LAUNCHED_RECORD, or launched.txt in the temp folder
//   exit code:   LAUNCHED_EXIT, or 0
using System;
using System.IO;
using System.Linq;

class Program
{
    static int Main(string[] args)
    {
        string record = Environment.GetEnvironmentVariable("LAUNCHED_RECORD")
            ?? Path.Combine(Path.GetTempPath(), "launched.txt");
        string[] started = Environment.GetCommandLineArgs();
        string line = started[0] + " " + string.Join(" ", args.Select(a => "[" + a + "]")) + Environment.NewLine;
        // Programs started together write one after another: the lock file is made only when
        // it does not exist yet.
        string lockFile = record + ".lock";
        for (int tries = 0; ; tries++)
        {
            try
            {
                using (new FileStream(lockFile, FileMode.CreateNew))
                {
                    File.AppendAllText(record, line);
                }
                File.Delete(lockFile);
                break;
            }
            catch (IOException) when (tries < 100)
            {
                System.Threading.Thread.Sleep(20);
            }
        }
        int code;
        return int.TryParse(Environment.GetEnvironmentVariable("LAUNCHED_EXIT"), out code) ? code : 0;
    }
}
