using System;
using System.IO;
using System.Linq;
using System.Reflection;
using NorreRa.Code;
using NorreRa.ComConst;
using NorreRa.Initialize;
using NorreRa.Env.Locale;
using NorreRa.Properties.Resource;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts NorreRa in the test process the way the programs do: an AbAppInitialize subclass as
    /// the log instance, the arguments without HKLM access and with a product-info folder, then
    /// the client initialisation. Each start is on a new machine of the test's own.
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

        /// <summary>The product-info folder of this machine (the printer and cutter records live there).</summary>
        public static string ProductInfo { get; private set; }

        /// <summary>The folder the log start leads to without HKLM access: the parent of the programs' folder.</summary>
        public static string LogFolder
        {
            get { return Path.Combine(Directory.GetParent(Path.GetDirectoryName(typeof(InitData).Assembly.Location)).FullName, "logs"); }
        }

        /// <summary>
        /// Starts NorreRa on a new machine without licence records: its records live in new
        /// folders, its product-info folder holds the product code and the RIP version, and what
        /// an earlier run kept in this process (the licence resources, the programs' own state
        /// and the registered main form) is forgotten, as in a new process.
        /// </summary>
        public static AbAppInitialize Start()
        {
            // The machine of this run: HOME is its home folder.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Environment.GetEnvironmentVariable("HOME")));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", NewFolder());
            ProductInfo = Path.Combine(NewFolder(), "productinfo");
            Directory.CreateDirectory(ProductInfo);
            File.WriteAllText(Path.Combine(ProductInfo, "ProductCode"), "RIPPRODUCT01");
            File.WriteAllText(Path.Combine(ProductInfo, "RipVersion"), "5");
            // The dialogs of the first start are closed too.
            Dialogs.Clear();
            Resume();
            Type resource = typeof(PropResource);
            foreach (FieldInfo cache in resource.Assembly.GetTypes().Where(t => t.Namespace == resource.Namespace)
                .SelectMany(t => t.GetFields(BindingFlags.NonPublic | BindingFlags.Static)).Where(f => f.FieldType.Namespace == resource.Namespace)
                .Concat(new[] {
                    typeof(TelriVik.License.ActionInfoLicense).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static),
                    typeof(AppLauncher.AppSettings).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static),
                    typeof(BelroRa.InstanceMainForm).GetField("wzdMainFormInterrupt", BindingFlags.NonPublic | BindingFlags.Static) }))
            {
                cache.SetValue(null, null);
            }
            InitData.Instance.ModeMiws = null;
            Dialogs.Clear();
            return app;
        }

        /// <summary>
        /// Starts NorreRa on an installed product: the licence records hold the defaults, with the
        /// locale ID coded as the start codes it, and no licence.
        /// </summary>
        public static void Install()
        {
            Start();
            string locale;
            CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, LocaleID.getInstance.ConvertRocaleID(LocaleID.programList.License), out locale);
            PropResource.propCopyCat.propLocaleID = PropResource.propRipPrn.propLocaleID = locale;
            PropResourceIO io = new PropResourceIO();
            Assert.True(io.SavePropCopyCat() && io.SavePropRipPrn(InitData.Instance.RegRLP) && io.SavePropRipCut(InitData.Instance.RegRLP));
        }

        /// <summary>Starts NorreRa, or makes it the log instance again and starts its log, on this machine.</summary>
        private static void Resume()
        {
            bool first = app == null;
            if (first)
            {
                app = new Application();
                app.setModuleName();
            }
            // A program run in this process ends the log and takes over the log instance.
            InitData.Instance.LogOutInstance = app;
            if (!app.ArgNativeInitilize(AbComConst.NT_LOG_ST_LISE, new[] { "/nohklm", "/prodinfo=" + ProductInfo }) || first && !app.InitilizeClientApp())
            {
                throw new InvalidOperationException("NorreRa did not start: " + string.Join(" // ", Dialogs.Shown));
            }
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
