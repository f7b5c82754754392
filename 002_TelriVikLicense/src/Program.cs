/*
 * Runs the license tool as a single instance and picks which wizard to show from the current
 * license state. It takes a named mutex, sets up the log file and client initialization, then asks
 * ConfirmLicense for the state. The product code and version come from the HKLM registry or from
 * files, and the MAC address is read; all three are stored in the ActionInfoLicense singleton for
 * the forms. It then runs the authentication or cancellation wizard. Failures go through
 * MiwsException, which outputs according to its mode, or through a message box. The finally block
 * cleans up and, in confirm-license mode, turns the license state into the exit code.
 */
using System;
using System.Collections.Generic;        // LIs040_012 2012-08-20 Add
using System.Text;
using System.Windows.Forms;
using System.Threading;
using NorreRa.Env.Locale;
using NorreRa.Initialize;
using NorreRa.MiwsExcept;
using NorreRa.ConsoleLog;
using NorreRa.Localize;
using static BelroRa.InstanceMainForm;
using NorreRa.Properties.Resource;
using NorreRa.Network.WinNetworkCtrl;
using NorreRa.NtComDll;	// LIs040_004 2012-07-24 Add for Block of Startup.
using NorreRa.Code;
using NorreRa.License.Confirm;
using NorreRa.RegFile;
using NorreRa.ComConst;
using ComConst = NorreRa.ComConst;

namespace TelriVik.License
{
    static class Program
    {
        /// <summary>
        /// Named mutex shared across processes. It is held from a successful WaitOne until the
        /// finally block, so a second copy started meanwhile fails at WaitOne(0).
        /// </summary>
        static Mutex _mutex = null;
		[STAThread]
		private static void Main(string[] args)
		{
			// Starts as the error state, so a failure before CheckLicenseApp still reaches the
			// exit-code mapping in finally with a defined value, giving exit code 0 in confirm
			// mode.
			int gLicenseState = ComConst.AbComConst.APP_LICENSE_ERROR;
			string moji;
			// Set only after WaitOne succeeds, so finally releases only a mutex this thread owns;
			// ReleaseMutex on an unowned mutex throws ApplicationException.
			bool isMutex = false;
			ConfirmLicense confirmLicense;
			AbAppInitialize objAppInitLicense = null;
			ConsoleSetting objConsoleLic = null;
			WinNetworkCtrl winNetwork = null;			// LIs040_012 2012-08-20 Add
			RegFileAccess objRegFile = null;
			MiwsException objMiwsExcept = new MiwsException("Program(Main)");
            try
            {
				// LIs040_004 2012-07-24 Add. Start.
				// Block a double start up. ===>
				_mutex = new Mutex(false,ComConst.AbComConst.MUTEX_NAME);
				// <===
				if (_mutex.WaitOne(0, false) == false) 
				{
					// A zero timeout means no waiting. This plain Exception lands in the generic
					// catch, which shows its message in a message box.
					throw( new Exception(PropLocalize.propMessage.getString("WCOM:001")) );
				}
				isMutex = true;
				// ===LIS_010 2014_02_14 Add.
				// ==>
				objConsoleLic = new ConsoleSetting();
				// A failed log setup fills "console" into the ECOM:001 template and is reported
				// through the generic catch's message box.
				if( objConsoleLic.SetLogFile(ComConst.AbComConst.NT_LOG_ST_LISE) == false )
				{
					moji = String.Format(PropLocalize.propMessage.getString("ECOM:001"), "console");
					throw(new Exception(moji));
				}
				// <==
				// LIs040_004 2012-07-24 Add. End.

				// Standard Initialize.
				objAppInitLicense = new AppInitializeLicense();
				objAppInitLicense.setModuleName();			// LITTB040210_003 Add

				// Add LIS_010 2014_02_14.
				InitData.Instance.LogOutInstance = objAppInitLicense;
				// The codes "01" and "02" fill the same ECOM:001 template, so the message tells
				// which initialization step failed.
				if( objAppInitLicense.ArgNativeInitilize(ComConst.AbComConst.NT_LOG_ST_LISE,args) == false ){
					moji = String.Format(PropLocalize.propMessage.getString("ECOM:001"),"01");
					throw( new Exception(moji) );
				}

    			objMiwsExcept.NtLogOut(1,"*** License exe start. ***");		//LIs040_008 Add

                // Initialize.
				// === License is only Client mode..
				if( objAppInitLicense.InitilizeClientApp() == false )
				{
					moji = String.Format(PropLocalize.propMessage.getString("ECOM:001"),"02");
					objMiwsExcept.SetParameter(MiwsException.OUT_MODE_ERRDIALG, moji);
					// Thrown with OUT_MODE_ERRDIALG; the MiwsException catch calls NtOutwithMode,
					// which outputs according to that mode.
					throw( objMiwsExcept );
				}

                // License flag acquisition.
				confirmLicense = new ConfirmLicense();
				// The branches below handle the error, authenticating and cancelling states; any
				// other value reaches the end without running a form.
				gLicenseState = confirmLicense.CheckLicenseApp();

				// --- LIS_010 2014_02_14 Start.
				// If the license file has been updated, it will be in license file update mode.
				if( InitData.Instance.ModeMiws != null && InitData.Instance.ModeMiws.CompareTo(ComConst.AbComConst.MODE_CONFIRMLICENSE) == 0)
				{
					moji = "Confirm License[" + gLicenseState.ToString() + "]";
					objMiwsExcept.SetParameter(MiwsException.OUT_MODE_LOGOUT, moji);
					throw( objMiwsExcept );
				}
				// --- LIS_010 2014_02_14 End.

                // Error occurred while acquiring the license flag (Since the application termination processing).
				if ( gLicenseState == ComConst.AbComConst.APP_LICENSE_ERROR )
				{
					moji = PropLocalize.propMessage.getString("ELISE:001");
					objMiwsExcept.SetParameter(MiwsException.OUT_MODE_ERRDIALG, moji);
					throw( objMiwsExcept );
				}

				// 取得言語IDを設定。
				LocaleID.programList type = LocaleID.programList.License;
                // The locale ID is stored in the ActionInfoLicense singleton for the forms that
                // run later.
                ActionInfoLicense.Instance.LocaleID = LocaleID.getInstance.ConvertRocaleID(type);

                                    //LIs040_004 2012-07-24 Add.
                                    //Hotfix Vista No42
                                    //Start.
                if( InitData.Instance.AcsHKLM == true ){
                    //The Product code acquisition.
                    StringBuilder productCode = new StringBuilder(ComConst.AbComConst.REG_MAX_KEY_SIZE);
                    // The StringBuilder capacity REG_MAX_KEY_SIZE is the buffer the native call
                    // writes the value into. Any status other than NT_SUCCESS ends the run with
                    // ELISE:002.
                    if ( NtComDllCtrl.GetSzEntry(ComConst.AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP, "ProductCode", productCode) != ComConst.AbComConst.NT_SUCCESS )
                    {
                        moji = PropLocalize.propMessage.getString("ELISE:002");
                        objMiwsExcept.SetParameter(MiwsException.OUT_MODE_ERRDIALG, moji);
                        throw( objMiwsExcept );
                    }
                    ActionInfoLicense.Instance.regProductCode = productCode.ToString();

                    // Get RIP version.
                    objRegFile = new RegFileAccess();

                    // Start version correspondence in properties of license.exe. 2014-05-08.
                    uint ripVersion = 0;
                    // The DWORD is kept as a decimal string, e.g. a stored 3 becomes "3".
                    if ( objRegFile.GetDWordEntry(
                                ComConst.AbComConst.RLP_ADMIN_CHECK_USERS,
                                ComConst.AbComConst.REG_LOCAL_MACHINE,
                                InitData.Instance.RegRLP,
                                ComConst.AbComConst.REG_KEY_RIP_VERSION,
                                out ripVersion) != ComConst.AbComConst.NT_SUCCESS)
                    {
                        moji = PropLocalize.propMessage.getString("ELISE:003");
                        objMiwsExcept.SetParameter(MiwsException.OUT_MODE_ERRDIALG, moji);
                        throw( objMiwsExcept );
                    }
                    ActionInfoLicense.Instance.regRIPVersion = ripVersion.ToString();
                    // End version correspondence in properties of license.exe. 2014-05-08.
                } else {
                    string iStr = null;
                    objRegFile = new RegFileAccess();
                    UTF8Encoding iUtf8 = new UTF8Encoding(false);
                    // The Product code acquisition.
                    objRegFile.Read1Line(InitData.Instance.ProductsInfoDirPath + @"\" + "ProductCode", iUtf8, out iStr);
                    ActionInfoLicense.Instance.regProductCode = iStr;

                    // The version acquisition
                    objRegFile.Read1Line(InitData.Instance.ProductsInfoDirPath + @"\" + ComConst.AbComConst.REG_KEY_RIP_VERSION, iUtf8, out iStr);
                    ActionInfoLicense.Instance.regRIPVersion = iStr;
                }
                                    //Hotfix Vista No42
                                    //End.

                // Get the physical address (hardware address) of the main NIC.
                winNetwork = new WinNetworkCtrl();                                                              //LIs040_012 2012-08-20 Mod
                // A null or empty MAC address is treated as an error. Only a non-empty value is
                // stored as PcID.
                String pcID = winNetwork.GetMacAddress();
                if(pcID == null || pcID.Length <= 0)
                {
					moji = PropLocalize.propMessage.getString("ELISE:004");
					objMiwsExcept.SetParameter(MiwsException.OUT_MODE_ERRDIALG, moji);
					throw( objMiwsExcept );
                }
                else
                {
                    ActionInfoLicense.Instance.PcID = pcID;
                }
                // Visual styles must be set before the first window is created, so both calls come
                // before Application.Run.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                //Check a state of the license flag, moving it will be presented on the screen.
                if ( gLicenseState == ComConst.AbComConst.APP_LICENSE_AUTHENTICATING )
                {
					// Default screen start.
					Application.Run(new WzdAuthMainForm());

					// The exit code setting.
					if ( ActionInfoLicense.Instance.FinishAppMode == ActionInfoLicense.FINISH_MODE_NORMAL)
                    {
						// Exit code 1 only when the wizard finished normally and the license has
						// expired; every other authenticating outcome gives 0.
						if( ActionInfoLicense.Instance.IsExpires == ActionInfoLicense.EXPIRES_TRUE)
						{
							//有効期限切れ
							Environment.ExitCode = 1;
						}
						else 
						{
							//有効期限続行
							Environment.ExitCode = 0;
						}
					}
					else
					{
						// 編集エラーなど
						Environment.ExitCode = 0;
                    }
				}
				// The states compared here are different constants, so at most one of the two
				// wizards runs.
				if (gLicenseState == ComConst.AbComConst.APP_LICENSE_CANCELLING)
				{
					// キャンセル定義ファイル起動
					Application.Run(new WzdCancelMainForm());

					// 終了コード設定
					Environment.ExitCode = 0;
				}
				// LIs040_008 Add.
				objMiwsExcept.NtLogOut(1,"*** License exe end. ***");
            }
			catch( MiwsException objMiwsExcept2 )
			{
				// The mode set before the throw decides whether the message is logged or shown as
				// a dialog; the exit code is 0 either way.
				objMiwsExcept2.NtOutwithMode();
				Environment.ExitCode = 0;
			}
			catch(Exception ex)
			{
				MessageBox.Show( ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				Environment.ExitCode = 0;
			}
			finally
			{
				if( objAppInitLicense != null ){
					// Runs on every path where the initializer was created, including
					// initialization failures.
					objAppInitLicense.FinalizeClientApp();
				}
				if( isMutex ){
					_mutex.ReleaseMutex();
				}

				// --- LIS_012 2014_02_14 Start.
				// If the license file has been updated, it will be in license file update mode.
				if( InitData.Instance.ModeMiws != null && InitData.Instance.ModeMiws.CompareTo(ComConst.AbComConst.MODE_CONFIRMLICENSE) == 0)
				{
					// Confirm-mode mapping: cancelling gives 1, re-authenticating gives 2,
					// anything else gives 0. This overrides any exit code set earlier.
					if( ComConst.AbComConst.APP_LICENSE_CANCELLING == gLicenseState )
					{
						Environment.ExitCode = 1;
					}
					else 
					{
						if( ComConst.AbComConst.APP_LICENSE_RE_AUTHENTICATING == gLicenseState )
						{
							Environment.ExitCode = 2;
						}
						else 
						{
							Environment.ExitCode = 0;
						}
					}
				}
				// --- LIS_012 2014_02_14 End.
            }
		}
	}
}
