/*
 * Prepares the launcher at startup. It derives the module name from the executing assembly, finds
 * the install and RIP folders, and checks and reconciles the resource settings kept in the static
 * PropResource fields. InitData.Instance.AcsHKLM picks where paths come from: local-machine
 * registry values, or the assembly's location plus a products-info file. Every method except the
 * constructor and setModuleName follows one pattern: a MiwsException is built up front, entry and
 * exit are logged through it, and any failure is reported and turned into a false return instead
 * of an escaping exception.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Reflection;				// アセンブリ情報メタデータの取得

using NorreRa.ComConst;
using NorreRa.Initialize;
using NorreRa.MiwsExcept;
using NorreRa.NtComDll;
using NorreRa.Properties.Resource;
using NorreRa.RegFile;

namespace AppLauncher
{
    /// <summary>
    /// MIWS Launcher 起動処理用クラス
	/// （アプリケーションの初期化処理クラス）
    /// </summary>
    internal partial class AppInitializer : AbAppInitialize
    {
		#region クラスの定義

		/// <summary>
        /// 起動プログラム名
        /// </summary>
        private string __strModuleName;

		/// <summary>
		/// レジストリアクセス処理用クラスのオブジェクト
		/// </summary>
		private RegFileAccess _objRegFileAccess;

		#endregion クラスの定義

		#region クラスのメソッドの定義

        /// <summary>
        /// クラスのコンストラクタ
        /// </summary>
		public AppInitializer()
		{
			// 起動プログラム名
            this.__strModuleName = StringTable.GetText098();

			// Shared by ExistsRipVersionEntry, ExistsMiwsSettingEntry and ResourceInitiallize for
			// their registry existence checks and the delete; setupInstallFolderPath uses its own
			// local instance instead.
			_objRegFileAccess = new RegFileAccess();
		}

        /// <summary>
        /// クラスの初期設定（モジュール名の設定）
        /// </summary>
        public override void setModuleName()
        {
            // The module name is taken from the first module of the executing assembly, so it
            // follows the file actually loaded rather than a fixed string.
            Assembly objAssembly = Assembly.GetExecutingAssembly();
            Module[] objModules = objAssembly.GetModules();
            string strModuleName;
            string[] arrTemp;

            // アプリケーションのモジュール名（モジュール名の先頭部分とする）
            strModuleName = objModules[0].Name;
            // Only the text before the first dot is kept: a module named "AppLauncher.exe" splits
            // into "AppLauncher" and "exe" and yields "AppLauncher", while "My.App.exe" yields
            // just "My".
            arrTemp = strModuleName.Split(new char[] { '.' });
            this.i_ModuleName = arrTemp[0];
        }

        /// <summary>
        /// MIWS インストールディレクトリのパス（フルパス）を取得する
        /// </summary>
        /// <returns></returns>
        public bool setupInstallFolderPath()
        {
            // Stays false unless every step of the try block completes, so any logged error makes
            // the method return false.
            bool bRet = false;
            string strSubKey = null;
            StringBuilder sbValue = null;
            string strPath = null;
            RegFileAccess objRegFileAccess = null;

            // Built before the try so the same object can carry an error message, be thrown, and
            // still write the exit log in finally.
            MiwsException oMe = new MiwsException(this.__strModuleName + StringTable.GetText094());
            try
            {
                // Entry log; the finally block writes the matching exit log on every path,
                // including after a thrown error.
                oMe.NtLogOut(1, StringTable.GetText002());

                sbValue = new StringBuilder(AbComConst.REG_MAX_KEY_SIZE);
                // Registry mode reads both folders from local-machine keys; the other branch
                // derives them from the assembly location and a file.
                if (InitData.Instance.AcsHKLM)
                {
                    // A configured subkey wins; when InitData supplies none, the root key plus the
                    // default web key is used instead.
                    strSubKey = InitData.Instance.RegWeb;
                    if (strSubKey == null)
                    {
                        strSubKey = AbComConst.REG_KEY_ROOT + AbComConst.REG_KEY_DEF_WEB;
                    }

                    // The install directory under the chosen subkey is mandatory: any result other
                    // than NT_SUCCESS becomes an error, and the method returns false.
                    if (NtComDllCtrl.GetSzEntry(AbComConst.REG_LOCAL_MACHINE, strSubKey, AbComConst.REG_KEY_INSTALLDIR, sbValue) != AbComConst.NT_SUCCESS)
                    {
                        // レジストリ操作エラー時
                        oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText095() + strSubKey + StringTable.GetText096());
                        // Thrown inside this same try, so it is caught by the MiwsException
                        // handler below, which outputs it according to the mode set just above.
                        throw oMe;
                    }
                    // Only reached after a successful read, so ZenravikClientPath is never set
                    // from a failed lookup.
                    AppSettings.Instance.ZenravikClientPath = sbValue.ToString();

                    // The RIP subkey uses the same fallback rule as the web subkey, with the
                    // default RLP key.
                    strSubKey = InitData.Instance.RegRLP;
                    if (strSubKey == null)
                    {
                        strSubKey = AbComConst.REG_KEY_ROOT + AbComConst.REG_KEY_DEF_RLP;
                    }

                    // A fresh buffer is allocated so text from the first read cannot carry over
                    // into the second value.
                    sbValue = new StringBuilder(AbComConst.REG_MAX_KEY_SIZE);
                    // Unlike the install folder, the RIP folder is optional: a failed read leaves
                    // RipPath null and the method still succeeds.
                    if (NtComDllCtrl.GetSzEntry(AbComConst.REG_LOCAL_MACHINE, strSubKey, AbComConst.REG_KEY_INSTALLDIR, sbValue) != AbComConst.NT_SUCCESS)
                    {
                        AppSettings.Instance.RipPath = null;
                    }
                    else
                    {
                        AppSettings.Instance.RipPath = sbValue.ToString();
                    }
                }
                else
                {
                    // エントリアセンブリのフォルダの親フォルダ
                    strPath = Assembly.GetExecutingAssembly().Location;
                    // The folder above the executable's folder becomes the client path, e.g. an
                    // assembly at C:\App\bin\AppLauncher.exe gives C:\App\bin and then C:\App.
                    strPath = Path.GetDirectoryName(strPath);
                    AppSettings.Instance.ZenravikClientPath = Directory.GetParent(strPath).ToString();

                    string strRipPath = null;
                    // A UTF8Encoding built with false, so it has no byte-order-mark preamble, is
                    // passed to the file read below.
                    Encoding objEncoding = new UTF8Encoding(false);
                    objRegFileAccess = new RegFileAccess();
                    // The RIP path comes from a file under ProductsInfoDirPath; whatever Read1Line
                    // puts into strRipPath, null included, is stored unchecked.
                    objRegFileAccess.Read1Line(InitData.Instance.ProductsInfoDirPath + StringTable.GetText097(), objEncoding, out strRipPath);
                    AppSettings.Instance.RipPath = strRipPath;
                }

                // Reached only when no exception occurred above, so a true result means both path
                // settings were assigned.
                bRet = true;
            }
            catch (MiwsException oExc)
            {
                // MiwsExceptions thrown in this method were already given their output mode and
                // message, so they are simply output here.
                oExc.NtOutwithMode();
            }
            catch (Exception oExc)
            {
                // Any other exception has its message attached to this method's MiwsException and
                // is shown as an error dialog.
                oMe.SetParameter(oExc.Message);
                oMe.NtErrOutWithDialog();
            }
            finally
            {
                // ログ情報の出力
                oMe.NtLogOut(1, StringTable.GetText003());
            }

            return bRet;
        }

        #region レジストリ情報の取得処理
        /// <summary>
        /// レジストリ情報の取得処理
        /// </summary>
        /// <returns></returns>
        public bool RegistryInitialize()
        {
            bool bRet = false;
            bool bAsRip = false;
            bool bAsCopyCat = false;
            bool bAsCut = false;
            bool bAsPrn = false;

            MiwsException oMe = new MiwsException(this.__strModuleName + StringTable.GetText092());
            try
            {
                oMe.NtLogOut(1, StringTable.GetText002());

                // All four probes run before the decision below, each logging and reporting its
                // own failures and returning false instead of throwing.
                bAsRip = this.ExistsRipVersionEntry();
                bAsCopyCat = this.SetupCopyCatResource();
                bAsCut = this.SetupRipCutResource();
                bAsPrn = this.SetupRipPrnResource();

                // The RIP version check runs only when the version entry and all three resources
                // are present; because && short-circuits, CheckRipVersion is never called
                // otherwise, and the method then returns true without checking the version.
                if (bAsRip && bAsCopyCat && bAsCut && bAsPrn && !this.CheckRipVersion())
                {
                    oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText093());
                    // A failed version check is the only condition in this method that makes it
                    // return false on purpose.
                    throw oMe;
                }

                bRet = true;
            }
            catch (MiwsException oExc)
            {
                oExc.NtOutwithMode();
            }
            catch (Exception oExc)
            {
                oMe.SetParameter(oExc.Message);
                oMe.NtErrOutWithDialog();
            }
            finally
            {
                // ログ情報の出力
                oMe.NtLogOut(1, StringTable.GetText003());
            }

            // 初期化終了
            return bRet;
        }
        #endregion

        /// <summary>
        /// RIP のバージョン情報がレジストリに存在するかを確認する
        /// </summary>
        /// <returns></returns>
        private bool ExistsRipVersionEntry()
        {
            string strSubKey;
            bool bRet = false;

            MiwsException oMe = new MiwsException(this.__strModuleName + StringTable.GetText091());
            try
            {
                oMe.NtLogOut(1, StringTable.GetText002());

                // RegRLP is used as it stands here, without the default-key fallback applied in
                // setupInstallFolderPath.
                strSubKey = InitData.Instance.RegRLP;
                // True only when the RIP version value exists under the RLP subkey of the local
                // machine; a lookup that throws leaves the result false.
                if (this._objRegFileAccess.IsExistEntry(AbComConst.RLP_ADMIN_CHECK_USERS
                                                      , AbComConst.REG_LOCAL_MACHINE
                                                      , strSubKey
                                                      , AbComConst.REG_KEY_RIP_VERSION))
                {
                    bRet = true;
                }
            }
            catch (MiwsException oExc)
            {
                oExc.NtOutwithMode();
            }
            catch (Exception oExc)
            {
                oMe.SetParameter(oExc.Message);
                oMe.NtErrOutWithDialog();
            }
            finally
            {
                // ログ情報の出力
                oMe.NtLogOut(1, StringTable.GetText003());
            }

            return bRet;
        }

        #region リソース情報の取得
        /// <summary>
        /// リソース情報の取得
        /// </summary>
        /// <returns></returns>
        public bool ResourceInitiallize()
        {
            bool bRet = false;
            bool bAsSetting = false;
            bool bAsCopyCat = false;
            bool bAsCut = false;
            bool bAsPrn = false;
            string strError = null;

            MiwsException oMe = new MiwsException(this.__strModuleName + StringTable.GetText087());
            try
            {
                oMe.NtLogOut(1, StringTable.GetText002());

                // The three Setup calls come first because CheckResourceUnset and
                // CopyCopyCatResource, used below, read the static PropResource fields.
                if (this.ExistsMiwsSettingEntry())
                {
                    bAsSetting = true;
                }
                if (this.SetupCopyCatResource())
                {
                    bAsCopyCat = true;
                }
                if (this.SetupRipCutResource())
                {
                    bAsCut = true;
                }
                if (this.SetupRipPrnResource())
                {
                    bAsPrn = true;
                }

                // First case: there is no MIWS setting entry, all three resources are set up, and
                // the print and cut data still hold default values. The shared authentication
                // values are then copied from propCopyCat into print and cut. CheckResourceUnset
                // is evaluated last and only when the flags match, so its error output happens
                // only in that situation.
                if (!bAsSetting && bAsCopyCat && bAsCut && bAsPrn && this.CheckResourceUnset())
                {
                    // コピーキャットの認証リソース情報をマルチ印刷とマルチ切抜きへコピーする
                    this.CopyCopyCatResource();
                }

                // Second case: a MIWS setting entry exists but the SetupCopyCatResource step
                // reported false, while cut and print are set up and unset. The values are saved
                // through SavePropCopyCat and the setting entry is then deleted from the registry.
                if (bAsSetting && !bAsCopyCat && bAsCut && bAsPrn && this.CheckResourceUnset())
                {
                    PropResourceIO propResourceIO = new PropResourceIO();
                    // The save comes before the registry delete, so a failed delete below still
                    // leaves the saved values in place.
                    propResourceIO.SavePropCopyCat(InitData.Instance.ModeMiws);

                    // レジストリからの削除を実行する
                    if (this._objRegFileAccess.DelEntry(AbComConst.RLP_ADMIN_CHECK_USERS
                                                      , AbComConst.REG_LOCAL_MACHINE
                                                      , AbComConst.REG_KEY_ROOT
                                                      , AbComConst.REG_KEY_MIWS_SETTING)
                        != AbComConst.NT_SUCCESS)
                    {
                        // レジストリ操作エラー時
                        strError = StringTable.GetText088();
                        // A failed delete is reported and makes the method return false, even
                        // though SavePropCopyCat has already run.
                        oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, strError);
                        throw oMe;
                    }
                }

                // Any flag combination other than the two cases above changes nothing and still
                // returns true.
                bRet = true;
            }
            catch (MiwsException oExc)
            {
                oExc.NtOutwithMode();
            }
            catch (Exception oExc)
            {
                oMe.SetParameter(oExc.Message);
                oMe.NtErrOutWithDialog();
            }
            finally
            {
                // ログ情報の出力
                oMe.NtLogOut(1, StringTable.GetText003());
            }

            // 初期化終了
            return bRet;
        }
        #endregion

        /// <summary>
        /// MIWS 設定がレジストリに存在するかを確認する
        /// </summary>
        /// <returns></returns>
        private bool ExistsMiwsSettingEntry()
        {
            string strSubKey;
            bool bRet = false;

            MiwsException oMe = new MiwsException(this.__strModuleName + StringTable.GetText086());
            try
            {
                oMe.NtLogOut(1, StringTable.GetText002());

                // The MIWS setting value is looked up directly under the root key, not under the
                // web or RLP subkeys.
                strSubKey = AbComConst.REG_KEY_ROOT;
                if (this._objRegFileAccess.IsExistEntry(AbComConst.RLP_ADMIN_CHECK_USERS
                                                      , AbComConst.REG_LOCAL_MACHINE
                                                      , strSubKey
                                                      , AbComConst.REG_KEY_MIWS_SETTING))
                {
                    bRet = true;
                }
            }
            catch (MiwsException oExc)
            {
                oExc.NtOutwithMode();
            }
            catch (Exception oExc)
            {
                oMe.SetParameter(oExc.Message);
                oMe.NtErrOutWithDialog();
            }
            finally
            {
                // ログ情報の出力
                oMe.NtLogOut(1, StringTable.GetText003());
            }

            return bRet;
        }

        /// <summary>
        /// コピーキャットのリソース情報の設定
        /// </summary>
        /// <returns></returns>
        private bool SetupCopyCatResource()
        {
            bool bRet = false;

            MiwsException oMe = new MiwsException(this.__strModuleName + StringTable.GetText085());
            try
            {
                oMe.NtLogOut(1, StringTable.GetText002());

                // オプション環境情報の読み込み
                PropResourceIO propResource = new PropResourceIO();
                // When CheckMiwsEnvInfo fails, no setup is done and false is returned without any
                // error output.
                if (propResource.CheckMiwsEnvInfo())
                {
                    // Setup uses the current MIWS mode from InitData; after this call the
                    // PropResource values are read elsewhere in this class.
                    propResource.SetupPropCopyCat(InitData.Instance.ModeMiws);
                    bRet = true;
                }
                else
                {
                    bRet = false;
                }
            }
            catch (MiwsException oExc)
            {
                oExc.NtOutwithMode();
            }
            catch (Exception oExc)
            {
                oMe.SetParameter(oExc.Message);
                oMe.NtErrOutWithDialog();
            }
            finally
            {
                // ログ情報の出力
                oMe.NtLogOut(1, StringTable.GetText003());
            }

            return bRet;
        }

        /// <summary>
        /// マルチ切抜きのリソース情報の設定
        /// </summary>
        /// <returns></returns>
        private bool SetupRipCutResource()
        {
            string strDllPath;
            string strError;
            bool bRet = false;

            MiwsException oMe = new MiwsException(this.__strModuleName + StringTable.GetText084());
            try
            {
                oMe.NtLogOut(1, StringTable.GetText002());

                PropResourceIO propResourceIO = new PropResourceIO();
                // In registry mode the DLL folder comes from the BINDIR value under RegRLP;
                // otherwise it comes from ProductsInfoDirPath.
                if (InitData.Instance.AcsHKLM)
                {
                    // A missing RLP key is an error that gets reported, unlike a missing DLL file,
                    // which only gives false.
                    if (!NtComDllCtrl.IsExistKey(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP))
                    {
                        // レジストリ操作エラー時
                        strError = StringTable.GetText082() + InitData.Instance.RegRLP + StringTable.GetText018();
                        oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, strError);
                        throw oMe;
                    }

                    // BINDIR must be readable; a failed read is reported with the subkey and value
                    // name in the message.
                    StringBuilder sbBinDir = new StringBuilder(AbComConst.REG_MAX_KEY_SIZE);
                    if (NtComDllCtrl.GetSzEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP, AbComConst.REG_KEY_BINDIR, sbBinDir) != AbComConst.NT_SUCCESS)
                    {
                        // レジストリ操作エラー時
                        strError = StringTable.GetText083() + InitData.Instance.RegRLP + StringTable.GetText039()
                                 + AbComConst.REG_KEY_BINDIR + StringTable.GetText018();
                        oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, strError);
                        throw oMe;
                    }

                    // The DLL path is the folder, the separator text from GetText048, and the four
                    // name parts joined in order.
                    strDllPath = sbBinDir.ToString() + StringTable.GetText048()
                               + AbComConst.ZENRAVIK_CUTDLL_NAME1 + AbComConst.ZENRAVIK_CUTDLL_NAME2
                               + AbComConst.ZENRAVIK_CUTDLL_NAME3 + AbComConst.ZENRAVIK_CUTDLL_NAME4;
                }
                else
                {
                    // Same file name as in registry mode, but rooted at the products-info folder.
                    strDllPath = InitData.Instance.ProductsInfoDirPath + StringTable.GetText048()
                               + AbComConst.ZENRAVIK_CUTDLL_NAME1 + AbComConst.ZENRAVIK_CUTDLL_NAME2
                               + AbComConst.ZENRAVIK_CUTDLL_NAME3 + AbComConst.ZENRAVIK_CUTDLL_NAME4;
                }

                // The existence of the cut DLL decides the result; without the file, nothing is
                // set up and no error is raised.
                if (File.Exists(strDllPath))
                {
                    // The RLP subkey is passed even when registry access is off, so the setup step
                    // receives the same key in both modes.
                    propResourceIO.SetupPropRipCut(InitData.Instance.RegRLP);
                    bRet = true;
                }
                else
                {
                    bRet = false;
                }
            }
            catch (MiwsException oExc)
            {
                oExc.NtOutwithMode();
            }
            catch (Exception oExc)
            {
                oMe.SetParameter(oExc.Message);
                oMe.NtErrOutWithDialog();
            }
            finally
            {
                // ログ情報の出力
                oMe.NtLogOut(1, StringTable.GetText003());
            }

            return bRet;
        }

        /// <summary>
        /// マルチ印刷のリソース情報の設定
        /// </summary>
        /// <returns></returns>
        private bool SetupRipPrnResource()
        {
            string strDllPath;
            string strError;
            bool bRet = false;

            MiwsException oMe = new MiwsException(this.__strModuleName + StringTable.GetText081());
            try
            {
                oMe.NtLogOut(1, StringTable.GetText002());

                PropResourceIO propResourceIO = new PropResourceIO();
                // Same key and BINDIR checks as SetupRipCutResource, but the path built below
                // points at the print DLL.
                if (InitData.Instance.AcsHKLM)
                {
                    if (!NtComDllCtrl.IsExistKey(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP))
                    {
                        // レジストリ操作エラー時
                        strError = StringTable.GetText082() + InitData.Instance.RegRLP + StringTable.GetText018();
                        oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, strError);
                        throw oMe;
                    }

                    StringBuilder sbBinDir = new StringBuilder(AbComConst.REG_MAX_KEY_SIZE);
                    if (NtComDllCtrl.GetSzEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP, AbComConst.REG_KEY_BINDIR, sbBinDir) != AbComConst.NT_SUCCESS)
                    {
                        // レジストリ操作エラー時
                        strError = StringTable.GetText083() + InitData.Instance.RegRLP + StringTable.GetText039()
                                 + AbComConst.REG_KEY_BINDIR + StringTable.GetText018();
                        oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, strError);
                        throw oMe;
                    }

                    // Built from the four print DLL name parts instead of the cut ones.
                    strDllPath = sbBinDir.ToString() + StringTable.GetText048()
                               + AbComConst.ZENRAVIK_PRNDLL_NAME1 + AbComConst.ZENRAVIK_PRNDLL_NAME2
                               + AbComConst.ZENRAVIK_PRNDLL_NAME3 + AbComConst.ZENRAVIK_PRNDLL_NAME4;
                }
                else
                {
                    strDllPath = InitData.Instance.ProductsInfoDirPath + StringTable.GetText048()
                               + AbComConst.ZENRAVIK_PRNDLL_NAME1 + AbComConst.ZENRAVIK_PRNDLL_NAME2
                               + AbComConst.ZENRAVIK_PRNDLL_NAME3 + AbComConst.ZENRAVIK_PRNDLL_NAME4;
                }

                // As with the cut DLL, a missing file gives false without any error output.
                if (File.Exists(strDllPath))
                {
                    propResourceIO.SetupPropRipPrn(InitData.Instance.RegRLP);
                    bRet = true;
                }
                else
                {
                    bRet = false;
                }
            }
            catch (MiwsException oExc)
            {
                oExc.NtOutwithMode();
            }
            catch (Exception oExc)
            {
                oMe.SetParameter(oExc.Message);
                oMe.NtErrOutWithDialog();
            }
            finally
            {
                // ログ情報の出力
                oMe.NtLogOut(1, StringTable.GetText003());
            }

            return bRet;
        }

        /// <summary>
        /// コピーキャットの認証リソース情報をマルチ印刷とマルチ切抜きへコピーして保存する
        /// </summary>
        /// <returns></returns>
        private bool CopyCopyCatResource()
        {
            string strError;
            bool bRet = false;

            MiwsException oMe = new MiwsException(this.__strModuleName + StringTable.GetText078());
            try
            {
                oMe.NtLogOut(1, StringTable.GetText002());

                PropResourceIO propResourceIO = new PropResourceIO();

                // マルチ印刷
                PropResource.propRipPrn.propAuthDate = PropResource.propCopyCat.propAuthDate;
                // Print receives the same copied fields as the line above, so print and the
                // CopyCat step share authentication date, keys, locale, PC ID, product number, RIP
                // version and serial key.
                PropResource.propRipPrn.propCancelKey = PropResource.propCopyCat.propCancelKey;
                // The format version is not copied; each resource takes its own MyFormatVersion,
                // so the saved data keeps its own format.
                PropResource.propRipPrn.propFormatVersion = PropResource.propRipPrn.propMyFormatVersion;
                PropResource.propRipPrn.propLocaleID = PropResource.propCopyCat.propLocaleID;
                PropResource.propRipPrn.propPcID = PropResource.propCopyCat.propPcID;
                PropResource.propRipPrn.propProductNo = PropResource.propCopyCat.propProductNo;
                PropResource.propRipPrn.propRipVersion = PropResource.propCopyCat.propRipVersion;
                PropResource.propRipPrn.propSerialKey = PropResource.propCopyCat.propSerialKey;

                // マルチ切抜き
                PropResource.propRipCut.propCancelKey = PropResource.propCopyCat.propCancelKey;
                // Cut receives only the cancel key from the CopyCat step, plus its own format
                // version.
                PropResource.propRipCut.propFormatVersion = PropResource.propRipCut.propMyFormatVersion;

                // Print is saved first; if that save fails the exception skips the cut save, so
                // cut is never written without print.
                if (!propResourceIO.SavePropRipPrn(InitData.Instance.RegRLP))
                {
                    strError = StringTable.GetText079();
                    oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, strError);
                    throw oMe;
                }

                // Both saves write under RegRLP; a failure here leaves print already saved.
                if (!propResourceIO.SavePropRipCut(InitData.Instance.RegRLP))
                {
                    strError = StringTable.GetText080();
                    oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, strError);
                    throw oMe;
                }

                // True only when both saves succeeded.
                bRet = true;
            }
            catch (MiwsException oExc)
            {
                oExc.NtOutwithMode();
            }
            catch (Exception oExc)
            {
                oMe.SetParameter(oExc.Message);
                oMe.NtErrOutWithDialog();
            }
            finally
            {
                // ログ情報の出力
                oMe.NtLogOut(1, StringTable.GetText003());
            }

            return bRet;
        }

        /// <summary>
        /// マルチ印刷とマルチ切抜きの認証リソース情報が未設定（初期値）であるかを確認する
        /// </summary>
        /// <returns></returns>
        private bool CheckResourceUnset()
        {
            bool bRet = false;

            MiwsException oMe = new MiwsException(this.__strModuleName + StringTable.GetText069());
            try
            {
                oMe.NtLogOut(1, StringTable.GetText002());

                // Each print field must still equal the default in propResourceDef; the first
                // field that differs throws with its own message, and the later checks are
                // skipped.
                if (PropResource.propRipPrn.propAuthDate != PropResource.propResourceDef.propAuthDate)
                {
                    oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText070());
                    throw oMe;
                }

                if (PropResource.propRipPrn.propCancelKey != PropResource.propResourceDef.propCancelKey)
                {
                    oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText071());
                    throw oMe;
                }

                if (PropResource.propRipPrn.propLocaleID != PropResource.propResourceDef.propLocaleID)
                {
                    oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText072());
                    throw oMe;
                }

                if (PropResource.propRipPrn.propPcID != PropResource.propResourceDef.propPcID)
                {
                    oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText073());
                    throw oMe;
                }

                if (PropResource.propRipPrn.propProductNo != PropResource.propResourceDef.propProductNo)
                {
                    oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText074());
                    throw oMe;
                }

                if (PropResource.propRipPrn.propRipVersion != PropResource.propResourceDef.propRipVersion)
                {
                    oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText075());
                    throw oMe;
                }

                // The format version is not compared, so a print resource that differs only in
                // format version still counts as unset.
                if (PropResource.propRipPrn.propSerialKey != PropResource.propResourceDef.propSerialKey)
                {
                    oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText076());
                    throw oMe;
                }

                // キャンセルキーの確認
                if (PropResource.propRipCut.propCancelKey != PropResource.propResourceDef.propCancelKey
                    && PropResource.propRipCut.propCancelKey != PropResource.propCopyCat.propCancelKey)
                {
                    // Cut may hold either the default cancel key or the one already copied from
                    // the CopyCat step. For example, a cut key equal to propCopyCat's passes, so
                    // the check still succeeds after a previous copy has left cut's key matching.
                    oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText077());
                    throw oMe;
                }

                // Reached only when all checks passed; any mismatch ends in the handler below and
                // returns false.
                bRet = true;
            }
            catch (MiwsException oExc)
            {
                // A mismatch is output in error mode, so the "not unset" result is also reported,
                // not only returned as false.
                oExc.NtOutwithMode();
            }
            catch (Exception oExc)
            {
                oMe.SetParameter(oExc.Message);
                oMe.NtErrOutWithDialog();
            }
            finally
            {
                // ログ情報の出力
                oMe.NtLogOut(1, StringTable.GetText003());
            }

            return bRet;
        }

		#endregion

    }
}
