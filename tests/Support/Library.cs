using System;
using System.IO;
using System.Reflection;
using NorreRa.ComConst;
using NorreRa.Initialize;
using NorreRa.NtLogDll;

namespace Tests
{
    /// <summary>
    /// Starts NorreRa once in the test process the way the programs do: an AbAppInitialize
    /// subclass as the log instance, the arguments without HKLM access and with a product-info
    /// folder, then the client initialisation.
    /// </summary>
    public static class Library
    {
        private class Application : AbAppInitialize
        {
            public override void setModuleName()
            {
                i_ModuleName = "Tests";
            }
        }

        private static AbAppInitialize app;

        /// <summary>The product-info folder the start names (the printer and cutter records live there).</summary>
        public static string ProductInfo
        {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "productinfo"); }
        }

        public static AbAppInitialize Start()
        {
            // The licence records of this machine are in its home (a wizard test may have moved them).
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            return Resume();
        }

        /// <summary>Starts NorreRa, or makes it the log instance again, on the records of now.</summary>
        private static AbAppInitialize Resume()
        {
            if (app == null)
            {
                // The machine of this run: HOME is its home folder.
                Directory.SetCurrentDirectory(Path.GetDirectoryName(Environment.GetEnvironmentVariable("HOME")));
                Dialogs.Clear();
                Directory.CreateDirectory(ProductInfo);
                app = new Application();
                app.setModuleName();
                InitData.Instance.LogOutInstance = app;
                if (!app.ArgNativeInitilize(AbComConst.NT_LOG_ST_LISE, new[] { "/nohklm", "/prodinfo=" + ProductInfo }) || !app.InitilizeClientApp())
                {
                    throw new InvalidOperationException("NorreRa did not start: " + string.Join(" // ", Dialogs.Shown));
                }
            }
            // A program run in this process ends the log and takes over the log instance.
            InitData.Instance.LogOutInstance = app;
            if (NtLogDllCtrl.LogFolder == null)
            {
                app.ArgNativeInitilize(AbComConst.NT_LOG_ST_LISE, new[] { "/nohklm", "/prodinfo=" + ProductInfo });
            }
            return app;
        }

        /// <summary>Runs a program's Main in this process, then ends its console log and restarts NorreRa's.</summary>
        public static void RunMain(Assembly exe, string[] args)
        {
            TextWriter console = Console.Out;
            try
            {
                exe.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                // The program's console log stays open until its process ends; here it ends now.
                TextWriter log = Console.Out;
                Console.SetOut(console);
                if (log != console)
                {
                    log.Dispose();
                }
                Resume();
            }
        }

        /// <summary>A new empty folder under the test machine.</summary>
        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Directory.GetCurrentDirectory(), "t" + Guid.NewGuid().ToString("N"))).FullName;
        }
    }
}
