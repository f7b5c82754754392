/*
 * Handles start-up and shutdown of a Windows Forms client and gives it logging helpers. The
 * expected order is ArgNativeInitilize, then InitilizeClientApp, then FinalizeClientApp at exit,
 * because the later steps read the InitData singleton values and use the log that the first step
 * sets up. ArgNativeInitilize parses the arguments into InitData, sets the registry key, starts
 * the log and common native libraries and reads the log level. InitilizeClientApp then loads or
 * creates the hand-over parameter file, sets up property resources, realigns the stored locale ID
 * and runs the LocInitilize hook. The log helpers tag every entry with the string ID stored by
 * ArgNativeInitilize and filter by the level it read.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

using NorreRa.ActionInfo;
using NorreRa.ComConst;
using NorreRa.MiwsExcept;
using NorreRa.NtComDll;
using NorreRa.NtLogDll;
using NorreRa.Properties.Resource;
using NorreRa.RegFile;
using NorreRa.XmlParam;
using NorreRa.XmlParam.EllerenProxy;
using NorreRa.Env.Locale;
using NorreRa.Code;
using NorreRa.Localize;


namespace NorreRa.Initialize
{
	/// <summary>
	/// 初期化クラス
	/// </summary>
	public abstract class AbAppInitialize
	{
		/// <summary>アプリケーション名</summary>
		private string					_appName;
		/// <summary>ログ文字列ID</summary>
		private int						_logStringID;
		/// <summary>ログファイル出力レベル</summary>
		private int						_logLevel;
		/// <summary>Galtenex programsのフォルダパス</summary>
		protected String				_zenravikProgsPath;
		/// <summary>モジュール名（setModuleNameで設定）</summary>
		protected string				i_ModuleName;

		/// <summary>
		/// モジュール名をセットする
		/// </summary>
		public abstract void setModuleName();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AbAppInitialize()
		{
			// Prefix for the log name of every MiwsException this class creates.
			this._appName = AbActionInfo.StrClsLLTLNameWeb;

			// Default threshold for NtLogOut until ArgNativeInitilize replaces it with the level
			// read from the common library.
			this._logLevel = 1;

			// Stays empty unless a derived class sets it; it is the folder passed to GetLogLevel.
			this._zenravikProgsPath = "";

			// 偽装防止
			AppDomain.CurrentDomain.SetPrincipalPolicy(System.Security.Principal.PrincipalPolicy.WindowsPrincipal);
		}


		/// <summary>
		/// クライアントアプリケーションの終了処理
		/// </summary>
		public virtual void FinalizeClientApp()
		{
			/* ログファイルに記録 */
			MiwsException miwsException = new MiwsException(this._appName + StrAppCInil.StrFinalizeClientAppLogNamePre);
			// The log library is finalized after the common library, so this exit entry is written
			// while logging is still running.
			miwsException.NtLogOut(1, AbActionInfo.StrFuncLLTL0014);
					
			/* 共通DLLの最終処理 */
			NtComDllCtrl.NtWebClientCom_Finalize();

			/* ログの最終処理 */
			NtLogDllCtrl.NtWebClientLog_Finalize();
		}

		/// <summary>
		/// 引き取ったArgsの整理
		/// </summary>
		/// <param name="args">Mainから受け取った引数</param>
		/// <returns>エラー発生時のメッセージ画面用文字列</returns>
		/// <remarks>ユーザーが指定した引数で解析不能な場合エラーが発生。</remarks>
		protected virtual string ArgNativeClassify(string[] args)
		{
			String[] strArgv;
			// Splitting with a count of 2 cuts only at the first separator, so any later
			// separators stay inside the value.
			String[] sep = new String[]{AbActionInfo.StrParamAssign};
            String strError = null;
			
			try
			{
				strArgv = new String[2];
				// Arguments are applied in order, so a key given twice keeps its last value; keys
				// matching no case are ignored.
				for (int i = 0; i < args.Length; ++i)
				{
					// RemoveEmptyEntries drops empty parts, so an argument with no separator or
					// nothing after it yields one element and any case that reads strArgv[1]
					// throws; an empty argument yields no elements and strArgv[0] throws. The
					// catch turns either into the returned message.
					strArgv = args[i].Split(sep, 2, System.StringSplitOptions.RemoveEmptyEntries);
					switch (strArgv[0])
					{
						case AbActionInfo.StrIdParamArgBat:
							// Removes every occurrence of StrParamReplacePre from the value.
							InitData.Instance.ArgBat =  strArgv[1].Replace(AbActionInfo.StrParamReplacePre, "");
							break;
						case AbActionInfo.StrIdParamRegRLP:
							InitData.Instance.RegRLP =  strArgv[1];
							break;
						case AbActionInfo.StrIdParamModeMiws:
							InitData.Instance.ModeMiws = strArgv[1];
							break;
						case AbActionInfo.StrIdParamRegName:
							InitData.Instance.RegWeb = strArgv[1];
							break;
						case AbActionInfo.StrIdParamProductInfoDir:
							InitData.Instance.ProductsInfoDirPath = strArgv[1];
							break;
						case AbActionInfo.StrIdParamDisableAcsHKLM:
							// This flag needs no value; its presence moves the log and
							// parameter-file locations from the registry key to the folder above
							// the executable.
							InitData.Instance.AcsHKLM = false;
							break;
						case AbActionInfo.StrIdParamModeAdvance:
							// The key itself is stored as the mode value.
							InitData.Instance.ModeAdvance = AbActionInfo.StrIdParamModeAdvance;
							break;
    				}  // switch
				}  // for
			}   // try
			catch (Exception error)
			{
                // The first failure stops parsing, but arguments applied before it stay in
                // InitData; null is returned only when every argument was handled.
                strError = error.Message;
			}   // catch
            return (strError);
		}  // ArgNativeClassify()

		
		/// <summary>
		/// 引数によるクラスの振り分け
		/// </summary>
		/// <param name="logStringID">パラメータリストを格納したファイル上のID</param>
		/// <param name="arg">Mainから受け取った引数</param>
		/// <returns>引継ぎパラメータ取得の成否</returns>
		/// <remarks>初めて行われるログファイル出力処理は、ログファイル格納Folderは作成されていないので、
		/// ローカライズはできていないので、ログ・ダイアログ用の文字列はローカライズ無し。</remarks>
		public virtual bool ArgNativeInitilize(int logStringID, string[] arg)
		{
			Boolean ret = false;
			String strResult = null;
			String strError = null;
			String logPath = null;
			int logMode = 1;

			try
			{
				// Stored first so every later log call carries this ID.
				this._logStringID = logStringID;

				/* 引数の解析 */
				strResult = ArgNativeClassify(arg);
				// The log is not running yet, so failures up to the log start are reported only
				// through the MessageBox in the catch, with non-localized strings.
				if (strResult != null)
				{
					strError = String.Format(StrAppCInil.StrArgNativeInitArgErr, strResult);
					throw new Exception(strError);
				}

				/* レジストリキーの設定 */
				InitData.Instance.XmlParmIOInstance.setRegKey(InitData.Instance.RegWeb);
				// The key is set before the log starts because in HKLM mode the log location is
				// this same key.
				LocaleID.getInstance.propRegKey = InitData.Instance.RegWeb;

				/* ログの初期化 */
				if (InitData.Instance.AcsHKLM == true)
				{
					logPath = InitData.Instance.RegWeb;
					logMode = 1;
				}
				else
				{
					// Without HKLM access the parent of the executable's folder is used: an
					// assembly in <root>\bin yields <root>.
					logPath = Assembly.GetExecutingAssembly().Location;
					logPath = Path.GetDirectoryName(logPath);
					logPath = Directory.GetParent(logPath).ToString();
					logMode = 0;
				}  // if HKLM

				// Mode 1 is paired with the registry key and mode 0 with the folder path.
				if (NtLogDllCtrl.NtWebClientLog_Initialize(logPath, logMode) == false)
				{
					strError = StrAppCInil.StrArgNativeInitLogErr;
					throw new Exception(strError);
				}

				// Read after the log starts; this becomes the threshold NtLogOut compares against.
				this._logLevel = NtComDllCtrl.GetLogLevel(this._zenravikProgsPath);

				/* 共通DLLの初期化 */
				NtComDllCtrl.NtWebClientCom_Initialize(InitData.Instance.RegWeb);

				ret = true;
			}
			catch (Exception error)
			{
				// Steps after a failure are skipped, so a failed log start also leaves the common
				// library uninitialized; the method then returns false.
				MessageBox.Show(error.Message, StrAppCInil.StrArgNativeInitCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
            return (ret);
		}


		/// <summary>
		/// クライアントアプリケーション初期化
		/// </summary>
		/// <returns>初期化クラスの成否</returns>
		/// <remarks>初めて行われるログファイル出力処理は、ローカライズはできていないので、ログ・ダイアログ用の文字列はローカライズ無し。</remarks>
		public virtual bool InitilizeClientApp()
		{
			Boolean ret = false;

			// One MiwsException serves as the entry and exit logger and as the exception thrown on
			// failure; the finally writes the exit entry on every path.
			MiwsException miwsException = new MiwsException(this._appName + StrAppCInil.StrInitClientAppLogNamePre);

			try
			{
				/* 入口ログを出力 */
				miwsException.NtLogOut(1, AbActionInfo.StrFuncLLTL0000);

				/* 引継ぎパラメータの読み込み */
				if (XmlParamIO() == false)
				{
					// Without the parameter file, property setup and locale handling are not
					// attempted.
					miwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, StrAppCInil.StrInitClientAppCommandXmlErr);
					throw miwsException;
				}

				/* プロパティリソースのセットアップ */
				PropSetup();

				/* ロケールIDの確認 */
				CultureInfo culc = CultureInfo.CurrentUICulture;
				String lang = culc.Name;
				String twoLang = culc.TwoLetterISOLanguageName;
				String localeID = null;
				String codeLocaleID = null;

				// The stored ID is passed through CodeString with false before comparing, and new
				// IDs through CodeString with true before storing.
				CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propLocaleID, out localeID);

				// Trace: with UI culture ja-JP, lang is "ja-JP" and twoLang "ja"; a stored "en"
				// differs from both the default constant and "ja", so it is replaced, while a
				// stored default is left alone.
				if (localeID != StrAppCInil.StrInitClientAppLocaleDefault && localeID != twoLang)
				{
					String newLocaleID = LocaleID.getInstance.ConvertRocaleID(LocaleID.programList.License);
					CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, newLocaleID, out codeLocaleID);
					PropResource.propCopyCat.propLocaleID = codeLocaleID;
					PropResource.propRipPrn.propLocaleID = codeLocaleID;
				}

				// A stored "ja" equals twoLang but not "ja-JP", so it is replaced with the full
				// converted ID. The two conditions exclude each other, so at most one branch runs,
				// and both write the same value to copy-cat and rip-print resources.
				if (localeID == twoLang && localeID != lang)
				{
					String newLocaleID = LocaleID.getInstance.ConvertRocaleID(LocaleID.programList.License);
					CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, newLocaleID, out codeLocaleID);
					PropResource.propCopyCat.propLocaleID = codeLocaleID;
					PropResource.propRipPrn.propLocaleID = codeLocaleID;
				}

				/* ローカライズの初期化 */
				if (LocInitilize() == false)
				{
					miwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, StrAppCInil.StrInitClientAppCommandLocErr);
					throw miwsException;
				}

				// ここまで来れたらOK
				ret = true;
			}
			catch (MiwsException miwsException2)
			{
				// Thrown MiwsExceptions report through the mode set before the throw.
				miwsException2.NtOutwithMode();
			}
			catch (System.Exception error)
			{
				// Any other exception gets its message attached and is shown as an error dialog.
				miwsException.SetParameter(error.Message);
				miwsException.NtErrOutWithDialog();
			}
			finally
			{
				// 出口ログを出力
				miwsException.NtLogOut(1, AbActionInfo.StrFuncLLTL0001);
			}

            return (ret);
		}


		/// <summary>
		/// 初期化クラスのXmlParam関する処理
		/// </summary>
		/// <returns>XmlParamクラスの読み取り・新規登録成否</returns>
		protected virtual Boolean XmlParamIO()
		{
			Boolean ret = false;
			int result = AbComConst.RET_XMLPM_ERROR;
			int xmlParamUpdate = 0;
            XmlParamProxy paramProxyInstance = null;
			AbXmlParam xmlParamInstance = null;

			MiwsException miwsException = new MiwsException(this._appName + StrAppCInil.StrXmlPamIOLogNamePre);

		    try
			{
				/* 入口ログを出力 */
				miwsException.NtLogOut(1, AbActionInfo.StrFuncLLTL0000);

				/* 引継ぎパラメータファイル初期化 */
				paramProxyInstance = InitData.Instance.ParamProxyInstance;

				if (InitData.Instance.AcsHKLM == true)
				{
					// The second argument is true when the file is located through the registry
					// key and false when located through the folder above the executable, derived
					// as for the log path.
					if (paramProxyInstance.Init(InitData.Instance.RegWeb, true) == false)
					{
						miwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, StrAppCInil.StrXmlPamIOCommandInitErr);
						throw miwsException;
 					}
				}
				else
				{
					String tempPath = Assembly.GetExecutingAssembly().Location;
					tempPath = Path.GetDirectoryName(tempPath);
					tempPath = Directory.GetParent(tempPath).ToString();

					if (paramProxyInstance.Init(tempPath, false) == false)
					{
						miwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, StrAppCInil.StrXmlPamIOCommandInitErr);
						throw miwsException;
 					}
				}  // if HKLM

				xmlParamInstance = paramProxyInstance;

				// Passed by ref, so LoadXmlParam may replace the instance that is saved below.
				result = InitData.Instance.XmlParmIOInstance.LoadXmlParam(ref xmlParamInstance, ref xmlParamUpdate, true);

				if (result == AbComConst.RET_XMLPM_ERROR)
				{
					miwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, StrAppCInil.StrXmlPamIOCommandInitErr);
					throw miwsException;
				}  // if (result ==　AbComConst.RET_XMLPM_ERROR)
				else
				{
					// A missing file is not an error: the initialised parameters are saved to
					// create it, and any other non-error result is accepted unchanged.
					if (result == AbComConst.RET_XMLPM_NOTFILE)
					{
						if (InitData.Instance.XmlParmIOInstance.SaveXmlParam(xmlParamInstance, true) == AbComConst.RET_XMLPM_ERROR)
						{
							miwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, StrAppCInil.StrXmlPamIOCommandInitErr);
							throw miwsException;
						}
					}  // if (result ==　AbComConst.RET_XMLPM_NOTFILE)
				}  // if (result ==　AbComConst.RET_XMLPM_ERROR) else

				// ここまで来れたらOK
				ret = true;
			}
			catch (MiwsException miwsException2)
			{
				miwsException2.NtOutwithMode();
			}
			catch (System.Exception error)
			{
				miwsException.SetParameter(error.Message);
				miwsException.NtErrOutWithDialog();
			}
			finally
			{
				// 出口ログを出力
				miwsException.NtLogOut(1, AbActionInfo.StrFuncLLTL0001);
			}

			return (ret);
		}  // XmlParamIO()



		/// <summary>
		/// 初期化クラスのキャットに関する処理
		/// </summary>
		/// <returns>処理の成否</returns>
		protected Boolean PropCopyRipIO()
		{
			Boolean ret = false;
			Boolean update = false;
			string winIni;
			string work;

			MiwsException miwsException = new MiwsException(this._appName + StrAppCInil.StrPropCopyRipIOLogNamePre);

			try
			{
				winIni = String.Format(StrAppCInil.StrZENRAVIKWinIniPathCreate, InitData.Instance.GaltenexProductsPath);
				work = String.Format(StrAppCInil.StrZENRAVIKWorkFilePathCreate, InitData.Instance.GaltenexProductsPath);

				PropResourceIO propResourceIO = new PropResourceIO();
				// The copy-cat resource is rebuilt from the win ini only when CheckWinInfo passes
				// and either the win ini file is absent or both it and the work file exist; win
				// ini present without a work file changes nothing.
				if (propResourceIO.CheckWinInfo() == true)
				{
					if (System.IO.File.Exists(winIni) == true)
					{
						if (System.IO.File.Exists(work) == true)
					    {
							update = true;
						}  // if (File.Exists(work))
					}
					else
					{
						update = true;
					}

					if (update == true)
					{
						propResourceIO.SetupPropCopyCatinWinIni();
						propResourceIO.SavePropCopyCat();
					}  // if (update == true)
				}

				/* 一時ファイル削除 */
				if (File.Exists(work))
				{
					// The work file is deleted whether or not an update ran, so the next call
					// updates again only if it is recreated.
					File.Delete(work);

				}

                // The buffer capacity bounds how much the native registry read can return.
                StringBuilder admUser = new StringBuilder(AbComConst.REG_MAX_KEY_SIZE);
				
				// 引き取ったレジストリから管理者たちを抜き取ってRLPユーザーにセットする
				RegFileAccess cReg = new RegFileAccess();
				// Copies the profile-search value under RegWeb into the RLP admin-check entry; if
				// the read fails nothing is written and the method still returns true.
				if (NtComDllCtrl.GetSzEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegWeb, AbComConst.REG_KEY_PROFILE_SEARCH, admUser) == AbComConst.NT_SUCCESS)
				{
					cReg.SetSzEntry(AbComConst.RLP_ADMIN_CHECK_USERS, AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegWeb, AbComConst.REG_KEY_PROFILE_SEARCH, admUser.ToString());
				}
				
				/* ここまで来たら OK */
				ret = true;
			}
			catch (MiwsException miwsException2)
			{
				miwsException2.NtOutwithMode();
			}
			catch (System.Exception error)
			{
				miwsException.SetParameter(error.Message);
				miwsException.NtErrOutWithDialog();
			}
			finally
			{
				/* 出口ログを出力 */
				miwsException.NtLogOut(1, AbActionInfo.StrFuncLLTL0001);

			}
			return (ret);
		}



		/// <summary>
		/// プロパティリソースで使うプロパティ値名文字列をセットする
		/// </summary>
		protected virtual void PropSetup()
		{
			MiwsException miwsException = new MiwsException(this._appName + StrAppCInil.StrProSetLogNamePre);

			try
			{
				// Failures are caught here, so InitilizeClientApp goes on to the locale check even
				// when a setup step failed; copy-cat uses ModeMiws while rip print and rip cut use
				// RegRLP.
				PropResourceIO propResourceIO = new PropResourceIO();
				/* キャットリソースのセットアップ */
				propResourceIO.SetupPropCopyCat(InitData.Instance.ModeMiws);

				/* RipPrintResourceのセットアップ */
				propResourceIO.SetupPropRipPrn(InitData.Instance.RegRLP);

				// RipCutResourceのセットアップ
				propResourceIO.SetupPropRipCut(InitData.Instance.RegRLP);
			}
			catch (MiwsException miwsException2)
			{
				miwsException2.NtOutwithMode();
			}
			catch (System.Exception error)
			{
				miwsException.SetParameter(error.Message);
				miwsException.NtErrOutWithDialog();
			}
			finally
			{
				// 出口ログを出力
				miwsException.NtLogOut(1, AbActionInfo.StrFuncLLTL0001);
			}
		}


		/// <summary>
		/// ローカライズの初期化
		/// </summary>
		/// <returns>初期化の成否</returns>
		/// <remarks>なにもしない</remarks>
		protected virtual bool LocInitilize()
		{
			return true;
		}


		/// <summary>
		/// LogOutの呼び出し
		/// </summary>
		/// <param name="logLevelNumber">ログレベル</param>
		/// <param name="message">メッセージ</param>
		/// <param name="MethodName">メソッド名</param>
		public void NtLogOut(int logLevelNumber, string message, string MethodName)
		{
            // With _logLevel 1, a level 1 message is written and a level 2 message is dropped.
            if (logLevelNumber <= this._logLevel)
			{
  			  // The string ID set by ArgNativeInitilize is passed as an IntPtr on every call.
  			  NtLogDllCtrl.WebClientMsgLogW(logLevelNumber, message, MethodName, 0, new IntPtr(this._logStringID));
			}
		}


		/// <summary>
		/// ErrOutの呼び出し
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <param name="MethodName">メソッド名</param>
		public void NtErrOut(string message, string MethodName)
		{
			// Error output is written regardless of the log level threshold.
			NtLogDllCtrl.WebClientMsgErrW(0, 0 , message, MethodName, 0, new IntPtr(this._logStringID));
		}


		/// <summary>
		/// ダイアログ付ErrOutの呼び出し
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <param name="MethodName">メソッド名</param>
		/// <param name="buttons">有効にするボタン</param>
		/// <param name="defaultButton">初期選択ボタン</param>
		/// <returns></returns>
		public DialogResult NtErrOutWithDialog(string message, string MethodName, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
		{
			NtLogDllCtrl.WebClientMsgErrW(0, 0 , message, MethodName, 0, new IntPtr(this._logStringID));
			
			// The caption comes from the localized literal table, so it depends on localization
			// being loaded; the user's button choice is returned.
			String caption = PropLocalize.propLiteral.getString(StrAppCInil.StrErrorMessageBox);
			return (MessageBox.Show(message, caption, buttons, MessageBoxIcon.Stop, defaultButton));
		}

		
		/// <summary>
		/// ダイアログ付WarnOutの呼び出し
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <param name="MethodName">メソッド名</param>
		/// <param name="buttons">有効にするボタン</param>
		/// <param name="defaultButton">初期選択ボタン</param>
		/// <returns></returns>
		public DialogResult NtWarnOutWithDialog(string message, string MethodName, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
		{
			// Logged through the same call as NtErrOutWithDialog; only the caption and icon
			// differ.
			NtLogDllCtrl.WebClientMsgErrW(0, 0 , message, MethodName, 0, new IntPtr(this._logStringID));

			String caption = PropLocalize.propLiteral.getString(StrAppCInil.StrWornMessageBox);
			return (MessageBox.Show(message, caption, buttons, MessageBoxIcon.Warning, defaultButton));
		}
	}
}
