/*
 * Records whether the license check passed, then starts the main program found under
 * AppSettings.Instance.RipPath. initializeApp must run first, because it stores the result in
 * AppSettings.Instance.CheckLicense and processStart reads that flag. When the flag is false,
 * processStart first runs ArgLauncher and then three property setup steps before starting the main
 * program. Each failure becomes a MiwsException that the method's own catch reports, so both
 * methods return false instead of throwing.
 */
using System;


using NorreRa.Properties.Resource;
using NorreRa.Launcher;
using NorreRa.Initialize;
using NorreRa.License.Confirm;
using NorreRa.ConsoleLog;
using NorreRa.ComConst;
using NorreRa.MiwsExcept;

using TelriVik.Launcher;

namespace AppLauncher
{
	partial class ClientLauncher : AbAppExecute
	{
		string moduleName;
		/// <summary>
		/// The constructor sets this to true and nothing here changes it, so initializeApp stores
		/// the IsLicense result. A false value would record CheckLicense as true without asking
		/// ConfirmLicense.
		/// </summary>
		bool checkLicense;

		public ClientLauncher()
		{
			moduleName = Msg.NTLOG_STR0030;
			this.checkLicense = true;
		}

		public override bool initializeApp()
		{
			int iBcd = 0;

			MiwsException afInitEx = new MiwsException(moduleName + Msg.NTLOG_STR0000_INIT);
            try
            {
                afInitEx.NtLogOut(1, Msg.NTLOG_MSGSTR0011);

                ConfirmLicense confirmLicense = new ConfirmLicense();
                if (checkLicense)
                {
                    AppSettings.Instance.CheckLicense = confirmLicense.IsLicense();
                }
                else
                {
                    AppSettings.Instance.CheckLicense = true;
                }
                // Reached only when nothing above threw, so iBcd equal to 1 means the flag was
                // stored and initializeApp returns true.
                iBcd = 1;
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
			
			if (iBcd == 1)
			{
				return true;
			}
			return false;
		}

		public override bool processStart()
		{
			int l_flgret = 0;
			MiwsException afInitEx = new MiwsException(moduleName + Msg.NTLOG_MSGSTR0020_STAR);
            try
            {
                afInitEx.NtLogOut(1, Msg.NTLOG_MSGSTR0011);

                // Each failing step below sets its own message and throws afInitEx, which the
                // MiwsException catch in this method reports through NtOutwithMode. When that
                // happens the main program is not started, l_flgret stays 0 and processStart
                // returns false.
                if (!AppSettings.Instance.CheckLicense)
                {
                    AbAppExecute argLauncher = new ArgLauncher();
                    if (!argLauncher.processStart())
                    {
                        afInitEx.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText005());
                        throw afInitEx;
                    }

                    PropResourceIO propResource = new PropResourceIO();
                    if (!propResource.SetupPropCopyCat(InitData.Instance.ModeMiws))
                    {
                        afInitEx.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText006());
                        throw afInitEx;
                    }
                    if (!propResource.SetupPropRipPrn(InitData.Instance.RegRLP))
                    {
                        afInitEx.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText007());
                        throw afInitEx;
                    }
                    if (!propResource.SetupPropRipCut(InitData.Instance.RegRLP))
                    {
                        afInitEx.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText008());
                        throw afInitEx;
                    }
                }

                String sMainAppli = AppSettings.Instance.RipPath + StringTable.GetText038();
                String sExpFolder = AppSettings.Instance.RipPath;

                // The argument text is the result of CreateExeCheckArg, a separator text and
                // InitData.Instance.ModeAdvance, joined with no spaces added here.
                String strArgs = CreateExeCheckArg() + StringTable.GetText039() + InitData.Instance.ModeAdvance;

				// RipPath is also passed as the folder argument. Only a return value of 1 makes
				// processStart return true.
				l_flgret = this.RunProcess(sMainAppli, strArgs, sExpFolder, false, true);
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

            if (l_flgret != 1)
            {
                return false;
            }
            return true;
		}

		private int ModPow(int baseValue, int exponent, int modulus)
		{
			ulong result = 1ul;
			for (int i = 0; i < exponent; i++)
			{
				result *= (ulong)baseValue;
				result %= (ulong)(long)modulus;
			}
			return (int)result;
		}
	}
}
