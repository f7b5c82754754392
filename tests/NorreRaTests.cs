using System;
using System.IO;
using NorreRa.ComConst;
using NorreRa.ConsoleLog;
using Xunit;

namespace Tests
{
    public class NorreRaTests
    {
        // Program.Main of both programs starts by sending the console to a log file.
        [Fact]
        public void SetLogFile_SendsConsoleOutputToTheLogFile()
        {
            TextWriter before = Console.Out;
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string cwd = Directory.GetCurrentDirectory();
            try
            {
                Directory.SetCurrentDirectory(dir);
                Assert.True(new ConsoleSetting().SetLogFile(AbComConst.NT_LOG_ST_LANC));
                Console.WriteLine("line one");
                string[] files = Directory.GetFiles(dir);
                Assert.Single(files);
                using (var r = new StreamReader(new FileStream(files[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    Assert.Equal("line one", r.ReadToEnd().Trim());
                }
            }
            finally
            {
                Console.SetOut(before);
                Directory.SetCurrentDirectory(cwd);
            }
        }
    }
}
