/*
 * Starts one external program with a command line built from the shared AppSettings and InitData
 * singletons. The static constructor reads the executable name once, and the instance constructor
 * fixes the log prefix. processStart joins the client path, a separator text and that name, then
 * appends the formatted options and runs the process. Both exception kinds are reported inside the
 * method, so callers see only the boolean result.
 */
using System;


using System.Windows.Forms;

using NorreRa;
using NorreRa.Code;
using NorreRa.License;
using NorreRa.Properties.Resource;
using NorreRa.Launcher;
using NorreRa.Initialize;
using NorreRa.ConsoleLog;
using NorreRa.Localize;
using NorreRa.MiwsExcept;
using NorreRa.ComConst;

using TelriVik.Launcher;
using TelriVik.Launcher.Properties;

namespace AppLauncher
{
	class ArgLauncher :AbAppExecute 
	{
		string moduleName;
		/// <summary>
		/// Shared by every instance and filled once by the static constructor, before any
		/// instance's processStart can read it.
		/// </summary>
		static string appFileName;

		public override bool processStart()
		{
			int l_flgret = 0;
			MiwsException afInitEx = new MiwsException(moduleName + Msg.NTLOG_MSGSTR0020_STAR);
            try
            {
                afInitEx.NtLogOut(1, Msg.NTLOG_MSGSTR0011);

                String sMainAppli = AppSettings.Instance.ZenravikClientPath + StringTable.GetText011() + appFileName;

                String strArgs
                           = String.Format(AppSettings.ARG_REG_RIP, InitData.Instance.ArgRegRLP)
                            + String.Format(AppSettings.ARG_REG_WEB, InitData.Instance.ArgRegWeb)
                                + String.Format(AppSettings.ARG_PRODUCTINFO, InitData.Instance.ProductsInfoDirPath);
                if (!InitData.Instance.AcsHKLM)
                {
                    strArgs = strArgs + AppSettings.ARG_NOTACSHKLM;
                }

                // MODE_SIMPLEPOPEXE is not passed through as it is: the launched program receives
                // MODE_SIMPLEPOP_LICENSE instead, and every other ModeMiws value is formatted
                // unchanged.
                if (InitData.Instance.ModeMiws == AbComConst.MODE_SIMPLEPOPEXE)
                {
                    strArgs = strArgs + String.Format(AppSettings.ARG_MIWS_MODE, AbComConst.MODE_SIMPLEPOP_LICENSE);
                }
                else
                {
                    strArgs = strArgs + String.Format(AppSettings.ARG_MIWS_MODE, InitData.Instance.ModeMiws);
                }

                l_flgret = this.RunProcess(sMainAppli, strArgs, null, true, false);
            }
            catch (MiwsException mwsein)
            {
                mwsein.NtOutwithMode();
            }
            catch (Exception nterr)
            {
                afInitEx.SetParameter(nterr.Message);
                afInitEx.NtErrOutWithDialog();
            }
            finally
            {
                afInitEx.NtLogOut(1, Msg.NTLOG_STR0002_STARTBOX);
            }

            // Only a RunProcess result of 1 counts as success. If anything threw before the call,
            // l_flgret stays 0 and the method returns false.
            if (l_flgret != 1)
            {
                return false;
            }
            return true;
        }

		public ArgLauncher()
		{
			moduleName = "NtUsersLauncher::";
		}

		static ArgLauncher()
		{
			appFileName = StringTable.GetText031();
		}
	}		// end of ArgLauncher

}
