/*
 * Prepares and starts an external program from a batch-style argument string. initializeApp must
 * run first: it splits InitData.Instance.ArgBat into the program name and the remaining arguments,
 * stores them in wk_ExecName and wk_ExecArgs, loads three property sets and records the license
 * result in AppSettings.Instance.CheckLicense. processStart then reads that flag. When
 * checkMiwsMonitor reports true it hands off to BackupUpdateLauncher; otherwise it builds a
 * command line under AppSettings.Instance.RipPath and runs it through RunProcess. Each method
 * except getRlArgKey reports failures through a MiwsException built per call, logs entry and exit,
 * and turns errors into a false return instead of letting them escape.
 */
using TelriVik.Launcher;
using NorreRa;
using NorreRa.Archive;
using NorreRa.Code;
using NorreRa.ComConst;
using NorreRa.Initialize;
using NorreRa.License.Confirm;
using NorreRa.Localize;
using NorreRa.MiwsExcept;
using NorreRa.NtComDll;
using NorreRa.Properties.Resource;
using NorreRa.RegFile;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace AppLauncher {
    partial class LauncherApp : AbAppExecute {
        /// <summary>
        /// Prefix for every log and error context string built in this class; both constructors set
        /// it from the string table.
        /// </summary>
        string FileName = "";
        /// <summary>
        /// Program name and leftover arguments taken from the batch string by initializeApp. Both
        /// stay null until it runs, and wk_ExecArgs also stays null when the string holds only the
        /// program entry.
        /// </summary>
        string wk_ExecName = null;
        string wk_ExecArgs = null;

        /// <summary>
        /// When false, initializeApp skips the real license query and records the license as
        /// present.
        /// </summary>
        bool wk_LicenseCheck = true;

        public LauncherApp () : base() {
            FileName = StringTable.GetText057();
        }

        public LauncherApp (bool pr_licenseCheck) : base() {
            FileName = StringTable.GetText057();
            wk_LicenseCheck = pr_licenseCheck;
        }


        //************************************************
        //      基底クラスのメソッドをオーバーライド
        //************************************************
        override public bool initializeApp () {
            // Returns true only when parsing, all three property setups and the license step
            // finish without an exception. A failed setup throws the shared excep with its own
            // message, and the first catch writes it out.
            bool ret = false;
            PropResourceIO propRio = new PropResourceIO();
            string execName;
            string execArgs;

            MiwsException excep = new MiwsException( FileName + StringTable.GetText012() );   // エラー出力用インスタンス生成

            try {
                excep.NtLogOut( 1 , StringTable.GetText002() );    // (ログファイル出力)

                // analysisArgBat assigns its out values in its finally block, so they arrive even
                // when parsing failed, possibly as null.
                analysisArgBat( InitData.Instance.ArgBat , out execName , out execArgs );
                wk_ExecName = execName;
                wk_ExecArgs = execArgs;

                // The three setups run in order and the first failure stops the rest; the last two
                // take InitData.Instance.RegRLP.
                if ( !propRio.SetupPropCopyCat() ) {
                    excep.SetParameter( MiwsException.OUT_MODE_ERROUT , StringTable.GetText006() );
                    throw excep;
                }
                if ( !propRio.SetupPropRipPrn(InitData.Instance.RegRLP) ) {
                    excep.SetParameter( MiwsException.OUT_MODE_ERROUT , StringTable.GetText055() );
                    throw excep;
                }
                if ( !propRio.SetupPropRipCut(InitData.Instance.RegRLP) ) {
                    excep.SetParameter( MiwsException.OUT_MODE_ERROUT , StringTable.GetText056() );
                    throw excep;
                }

                ConfirmLicense confirm = new ConfirmLicense();
                // The result is stored in the singleton so processStart can read it later; with
                // the check off, the license counts as present.
                if ( wk_LicenseCheck ) {
                    AppSettings.Instance.CheckLicense = confirm.IsLicense();
                } else {
                    AppSettings.Instance.CheckLicense = true;
                }

                ret = true;
            } catch( MiwsException wrexp ) {
                wrexp.NtOutwithMode();
            } catch( Exception exp ) {
                excep.SetParameter( exp.Message );
                excep.NtErrOutWithDialog();
            } finally {
                // The exit log line is written whether setup succeeded or failed.
                excep.NtLogOut( 1 , StringTable.GetText003() );    // (ログファイル出力)
            }
            return ret;
        }

        override public bool processStart () {
            string pa_Exec;
            string pa_Args;
            string pa_dir;
            string rlArgKey = null;
            // pRet holds RunProcess's result, and the method reports success only when it equals
            // 1. The update path leaves it at 0 and so returns false.
            int pRet = 0;
            AbAppExecute webLauncher = null;
            BackupUpdateLauncher updateLauncher = null;
            TracedWebLauncher tracedLauncher = null;
            PropResourceIO propRio;
            RegFileAccess regAccess = null;
            OperatingSystem OSInfo = null;
            ConfirmLicense confirm = null;
            string strSerialKey = null;
            string strCodeKey = null;

/**************************/
MiwsException excep = new MiwsException( FileName + StringTable.GetMethodProcessStart() );   // エラー出力用インスタンス生成
/**************************/

            try {

                excep.NtLogOut( 1 , StringTable.GetText002() );

                OSInfo = Environment.OSVersion;

                // Without a license, WebLauncher runs first and the three property sets are then
                // loaded again. The copy setup reuses initializeApp's message, while the other two
                // setups report different messages.
                if ( !AppSettings.Instance.CheckLicense ) {
                    webLauncher = new WebLauncher();
                    if ( !webLauncher.processStart() ) {
                        excep.SetParameter( MiwsException.OUT_MODE_ERROUT , StringTable.GetText005() );
                        throw excep;
                    }

                    propRio = new PropResourceIO();
                    if ( !propRio.SetupPropCopyCat() ) {
                        excep.SetParameter( MiwsException.OUT_MODE_ERROUT , StringTable.GetText006() );
                        throw excep;
                    }
                    if ( !propRio.SetupPropRipPrn(InitData.Instance.RegRLP) ) {
                        excep.SetParameter( MiwsException.OUT_MODE_ERROUT , StringTable.GetText007() );
                        throw excep;
                    }
                    if ( !propRio.SetupPropRipCut(InitData.Instance.RegRLP) ) {
                        excep.SetParameter( MiwsException.OUT_MODE_ERROUT , StringTable.GetText008() );
                        throw excep;
                    }
                }
                // When checkMiwsMonitor returns true, the program itself is not started;
                // BackupUpdateLauncher is initialized and started instead, and both steps share
                // one error message.
                if ( checkMiwsMonitor()) {
                    updateLauncher = new BackupUpdateLauncher();
                    if ( !updateLauncher.initializeApp() ) {
                        excep.SetParameter( MiwsException.OUT_MODE_ERROUT , StringTable.GetText053() );
                        throw excep;
                    }
                    if ( !updateLauncher.processStart() ) {
                        excep.SetParameter( MiwsException.OUT_MODE_ERROUT , StringTable.GetText053() );
                        throw excep;
                    }
                } else {
                    PreAppExec();       //プロセス起動の前処理

                    // The executable path and the working directory share the same RipPath-based
                    // folder, with the parsed program name appended for the path.
                    pa_Exec = AppSettings.Instance.RipPath + StringTable.GetText011() + wk_ExecName;
                    pa_dir = AppSettings.Instance.RipPath + StringTable.GetText011();
                    getRlArgKey( ref rlArgKey );

                    // The pieces are joined with no separator of their own: parsed leftovers, a
                    // separator text, the formatted ArgRegRLP value, the key from getRlArgKey,
                    // then another separator. string.Concat turns a null wk_ExecArgs into an empty
                    // piece, so the line then starts with the separator.
                    string[] argList = new string[5];
                    argList[0] = wk_ExecArgs;
                    argList[1] = StringTable.GetText039();
                    argList[2] = string.Format( AppSettings.ARG_REG_RIP , InitData.Instance.ArgRegRLP );
                    argList[3] = rlArgKey;
                    argList[4] = StringTable.GetText039();
                    pa_Args = string.Concat( argList );

                    regAccess = new RegFileAccess();
                    // Extra arguments depend on the mode. RIPEXE mode starts TracedWebLauncher,
                    // may add an encoded serial key and picks the admin or users value. The
                    // printer-manager mode always adds the admin value, and every other mode adds
                    // the users value.
                    if ( InitData.Instance.ModeMiws == AbComConst.MODE_RIPEXE ) {
                        tracedLauncher = new TracedWebLauncher();
                        if ( !tracedLauncher.processStart() ) {
                            excep.SetParameter( MiwsException.OUT_MODE_ERROUT , StringTable.GetText054() );
                            throw excep;
                        }

                        confirm = new ConfirmLicense();
                        // The serial key is appended only when the license is confirmed and
                        // CodeCtrl.CodeString succeeds; otherwise the command line carries no
                        // serial argument and processing continues.
                        if ( confirm.IsLicense() ) {
                            strSerialKey = PropResource.propCopyCat.propSerialKey;
                            if ( CodeCtrl.CodeString( false , AbComConst.CODE_FLG3_PARAM , strSerialKey , out strCodeKey ) ) {
                                pa_Args = pa_Args + string.Format( AppSettings.ARG_SERIALKEY , strCodeKey );
                            }
                        }

                        // On OS version 5.1 the admin value is used without asking RegFileAccess;
                        // on other versions the choice depends on IsAdmin.
                        if ( OSInfo.Version.Major == 5 && OSInfo.Version.Minor == 1 ) {
                            pa_Args = pa_Args + string.Format( AppSettings.ARG_AUTH_RLP , AbComConst.RLP_ARG_G_ADMIN );
                        } else if ( regAccess.IsAdmin() ) {
                            pa_Args = pa_Args + string.Format( AppSettings.ARG_AUTH_RLP , AbComConst.RLP_ARG_G_ADMIN );
                        } else {
                            pa_Args = pa_Args + string.Format( AppSettings.ARG_AUTH_RLP , AbComConst.RLP_ARG_G_USERS );
                        }
                    } else if ( InitData.Instance.ModeMiws == AbComConst.MODE_PRINTERMANAGER ) {
                        pa_Args = pa_Args + string.Format( AppSettings.ARG_AUTH_RLP , AbComConst.RLP_ARG_G_ADMIN );
                    } else {
                        pa_Args = pa_Args + string.Format( AppSettings.ARG_AUTH_RLP , AbComConst.RLP_ARG_G_USERS );
                    }

                    pRet = this.RunProcess( pa_Exec , pa_Args , pa_dir , false , true );
                }
           } catch( MiwsException wrexp ) { 
                wrexp.NtOutwithMode();
           } catch( Exception exp ) {
                excep.SetParameter( exp.Message );
                excep.NtErrOutWithDialog();
            } finally {
                // processFinish runs whenever the update launcher was created, even if its
                // initialization or start failed, and it runs before the exit log line.
                if ( updateLauncher != null ) {
                    updateLauncher.processFinish();
                }
                excep.NtLogOut( 1 , StringTable.GetText003() );    // (ログファイル出力)
            }

            if ( pRet != 1 ) {
                return false;
            }
            return true;
        }

        //----------------------------------
        //      メソッド
        //----------------------------------
        private bool analysisArgBat ( string pr_ArgBat , out string pr_ExecName , out string pr_ExecArgs ) {
            // Splits on the separator text, then splits each entry once on the key separator. An
            // entry whose key equals the name key supplies the program name, and all others are
            // kept whole in their original order. Example: with three entries where the second is
            // the name entry, argCnt ends at 2 and execArgs is entry one, separator, entry three.
            // If several entries carry the name key, the last one wins.
            bool ret = false;
            int argCnt = 0;
            string[] args;
            string[] otherArgs;
            string[] keyValue;
            string[] sepArg = new string[1];
            sepArg[0] = StringTable.GetText039();
            string[] sepKey = new string[1];
            sepKey[0] = StringTable.GetText050();
            string execName = null;
            string execArgs = null;

            MiwsException excep = new MiwsException( FileName + StringTable.GetText051() );   // エラー出力用インスタンス生成

            try {
                excep.NtLogOut( 1 , StringTable.GetText002() );    // (ログファイル出力)

                args = pr_ArgBat.Split( sepArg , StringSplitOptions.None );
                // Sized for every entry; a removed exec-name entry leaves the last slot unused.
                otherArgs = new string[args.Length];
                for ( int idx = 0 ; idx < args.Length ; idx++ ) {
                    // The limit of 2 keeps any further key separators inside the value. An entry
                    // with no key separator yields one element; if that element equals the name
                    // key, reading keyValue[1] throws, the general catch shows the error, and the
                    // method returns false with execName as found so far and execArgs null. A null
                    // pr_ArgBat takes the same catch path at Split.
                    keyValue = args[idx].Split( sepKey , 2 , StringSplitOptions.None );
                    if ( keyValue[0] == StringTable.GetText052() ) {
                        execName = keyValue[1];
                    } else {
                        otherArgs[argCnt] = args[idx];
                        argCnt++;
                    }
                }
                if ( argCnt > 0 ) {
                    // Only the filled slots are joined. When no other entries exist, execArgs stays
                    // null.
                    execArgs = string.Join( StringTable.GetText039() , otherArgs , 0 , argCnt );
                }
                ret = true;
            } catch( MiwsException wrexp ) {
                wrexp.NtOutwithMode();
            } catch( Exception exp ) {
                excep.SetParameter( exp.Message );
                excep.NtErrOutWithDialog();
            } finally {
                // The outputs are set in finally so the out parameters are assigned on every path,
                // including after an exception.
                pr_ExecName = execName;
                pr_ExecArgs = execArgs;
                excep.NtLogOut( 1 , StringTable.GetText003() );    // (ログファイル出力)
            }
            return ret;
        }

        /// <summary>
        /// Extracts the archive at pr_ProgramPath into a fixed folder under the user's temp path
        /// and, on success, records the archive path in AppSettings.Instance.DLProgramPath; it
        /// returns false on any failure.
        /// </summary>
        private bool unCompressProgram ( string pr_ProgramPath ) {
            bool ret = false;
            string strArg;
            string unzipPath;

            MiwsException excep = new MiwsException( FileName + StringTable.GetText042() );   // エラー出力用インスタンス生成

            try {
                excep.NtLogOut( 1 , StringTable.GetText002() );    // (ログファイル出力)

                // Any earlier folder is deleted recursively first, so extraction targets a folder
                // that does not yet exist; a delete error goes to the general catch.
                unzipPath = Path.GetTempPath() + AbComConst.UNZIP_TEMP_FOLDER;
                if ( Directory.Exists( unzipPath ) ) {
                    Directory.Delete( unzipPath , true );
                }

                if ( !RLArchive.UnCompress_rlarp( pr_ProgramPath , unzipPath ) ) {
                    strArg = string.Format( StringTable.GetText043() , pr_ProgramPath , unzipPath );
                    excep.SetParameter( MiwsException.OUT_MODE_ERROUT , strArg );
                    throw excep;
                }

                // The path is recorded only after extraction succeeded.
                AppSettings.Instance.DLProgramPath = pr_ProgramPath;
                ret = true;
            } catch( MiwsException wrexp ) {
                wrexp.NtOutwithMode();
            } catch( Exception exp ) {
                excep.SetParameter( exp.Message );
                excep.NtErrOutWithDialog();
            } finally {
                excep.NtLogOut( 1 , StringTable.GetText003() );    // (ログファイル出力)
            }
            return ret;
        }

        private void getRlArgKey ( ref string pr_RlArgKey ) {
            // The native call fills a builder created with capacity 256. The result is the
            // string-table prefix followed by the builder's text, and processStart places it in
            // the command line.
            StringBuilder sbKey = new StringBuilder( 256 );
            NtComDllCtrl.GetRlArgKey( sbKey );
            pr_RlArgKey = string.Concat( StringTable.GetText041() , sbKey );
        }
    }
}
