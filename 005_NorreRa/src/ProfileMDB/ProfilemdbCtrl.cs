/*
 * Reads model, ink, area and color-set data from a database file over OLE DB, and checks whether a
 * profile is installed and whether that file exists. Each query method first calls beforeProc. On
 * its first success, beforeProc builds and caches the connection string, made from a registry
 * folder plus a string from CodeCtrl.CodeString, and a preset setting chosen from the coded locale
 * ID. The Get…Info methods fill the caller's DataSet through an adapter built on that connection
 * string. IsInstalled instead runs on the shared _command, which ConnectDB creates and
 * DisConnectDB releases. Methods with try blocks report errors through a MiwsException and return
 * false rather than throwing.
 */
using System;
using System.Text;
using NorreRa.Code;
using NorreRa.Commad;
using NorreRa.MiwsExcept;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using NorreRa.NtComDll;
using NorreRa.ComConst;
using NorreRa.Initialize;
using NorreRa.Properties.Resource;

namespace NorreRa.ProfileMDB
{
    /// <summary>
    /// ProfileMDBDB操作制御クラス
    /// </summary>
    public partial class ProfilemdbCtrl
    {
        /// <summary>自クラス名</summary>
        private String CLASS_NAME = ActionInfo.u.ky();

        /// <summary>接続文字列</summary>
        private String _connectStr = null;
        /// <summary>リソースファイル名</summary>
        private String _resfilename = null;
        /// <summary>PresetSetting名</summary>
        private String _presetSetting = null;
        /// <summary>DB接続</summary>
        private OleDbConnection _cnn = null;
        /// <summary>DBコマンド</summary>
        private OleDbCommand _command = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProfilemdbCtrl()
        {
            _connectStr = null;
            _resfilename = null;
            _presetSetting = null;
            _cnn = null;
            _command = null;
        }

        /// <summary>
        /// 前処理
        /// </summary>
        /// <returns>true:正常 false:エラー</returns>
        private Boolean beforeProc()
        {
            // Returns true only when both _connectStr and _presetSetting are set. Each is built
            // only while still null, so after one success later calls skip the registry and locale
            // work. If the connection string is built but the preset step throws, the next call
            // retries only the preset.
            Boolean ret = false;
            String errMode = null;
            String strMacAdd = null;
            String regKey = null;
            MiwsException mx = new MiwsException(CLASS_NAME + ActionInfo.u.kq());

            try
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hq());

                if (_connectStr == null)
                {
                    // プロファイルフォルダの取得
                    strMacAdd = getRegProfPath();
                    // getRegProfPath gives null when the registry read fails or yields an empty
                    // value. This becomes an error message naming REG_KEY_PROFILE, and the method
                    // returns false.
                    if (strMacAdd == null)
                    {
                        errMode = ActionInfo.u.kr() + ComConst.AbComConst.REG_KEY_PROFILE + ActionInfo.u.ks();
                        mx.SetParameter(MiwsException.OUT_MODE_ERROUT, errMode);
                        throw mx;
                    }

                    // キー文字列の取得
                    CodeCtrl.CodeString(false, ComConst.AbComConst.CODE_FLG1_NW,
                                               ActionInfo.u.kt(), out regKey);

                    // Connectionを作成
                    _connectStr = ActionInfo.u.ku()
                                   + strMacAdd
                                   + regKey;
                    regKey = null;
                }

                /// PresetSettingの取得
                if (_presetSetting == null)
                {
                    // LocaleID
                    CodeCtrl.CodeString(false, ComConst.AbComConst.CODE_FLG3_PARAM,
                                                PropResource.propCopyCat.propLocaleID, out regKey);

                    // String.CompareTo compares using the current culture. A result of 0 picks
                    // kw() and anything else picks kx(). If CodeString left regKey null, this call
                    // throws and the general catch reports it.
                    if (regKey.CompareTo(ActionInfo.u.kv()) == 0)
                    {
                        _presetSetting = ActionInfo.u.kw();
                    }
                    else {
                        _presetSetting = ActionInfo.u.kx();
                    }
                }
                ret = true;
            }
            catch (MiwsException MiExc)
            {
                // The MiwsException thrown above already carries its mode and message, so it is
                // only output here, and ret stays false.
                MiExc.NtOutwithMode();
            }
            catch (System.Exception exc)
            {
                // Any other exception has its message attached to mx before output, and ret stays
                // false. The same two-catch pattern repeats in the methods below.
                mx.SetParameter(exc.Message);
                mx.NtErrOutWithDialog();
            }
            finally
            {
                // Runs on every exit, including after a caught error, so each call logs once at
                // the start and once here.
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hr());
            }

            return ret;
        }

        /// <summary>
        /// Model情報取得
        /// </summary>
        /// <param name="pdbDataSet">格納するDataSetのポインタ</param>
        /// <returns>True:正常 False:異常</returns>
        public Boolean GetModelInfo(ref DataSet pdbDataSet)
        {
            // Fills the DS_TBLKEY_MODEL table of the caller's DataSet in place; the ref parameter
            // is never reassigned. If beforeProc fails, the DataSet is left untouched.
            Boolean ret = false;
            String errMode = null;
            String strSQL = null;
            MiwsException mx = new MiwsException(CLASS_NAME + ActionInfo.u.ko());

            try
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hq());

                // beforeProc has already reported its own failure. Throwing here with kd() reports
                // it a second time through this method's mx.
                if (!beforeProc())
                {
                    errMode = ActionInfo.u.kd();
                    mx.SetParameter(MiwsException.OUT_MODE_ERROUT, errMode);
                    throw mx;
                }

                // SQL文生成
                strSQL = ActionInfo.u.kp();

                // 検索実行　DataSetへ格納
                OleDbDataAdapter da = new OleDbDataAdapter(strSQL, _connectStr);
                // The adapter gets a connection string rather than _cnn, so Fill opens and closes
                // its own connection and ConnectDB is not needed. If the table already exists,
                // Fill adds the rows to it.
                da.Fill(pdbDataSet, ComConst.AbComConst.DS_TBLKEY_MODEL);

                ret = true;
            }
            catch (MiwsException MiExc)
            {
                MiExc.NtOutwithMode();
            }
            catch (System.Exception exc)
            {
                mx.SetParameter(exc.Message);
                mx.NtErrOutWithDialog();
            }
            finally
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hr());
            }

            return ret;
        }

        /// <summary>
        /// ModelInk情報取得
        /// </summary>
        /// <param name="pdbDataSet">格納するDataSetのポインタ</param>
        /// <returns>True:正常 False:異常</returns>
        public Boolean GetInkInfo(String ModelCode,
                                  String ModelSubCode,
                                  String InternalCode,
                                  ref DataSet pdbDataSet)
        {
            // Fills a table named after the three raw codes joined together. For example,
            // ModelCode "A1", ModelSubCode "02" and InternalCode "X" fill table "A102X", so each
            // triple gets its own table in one DataSet.
            Boolean ret = false;
            String errMode = null;
            String strSQL = null;
            MiwsException mx = new MiwsException(CLASS_NAME + ActionInfo.u.ki());

            try
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hq());

                if (!beforeProc())
                {
                    errMode = ActionInfo.u.kd();
                    mx.SetParameter(MiwsException.OUT_MODE_ERROUT, errMode);
                    throw mx;
                }

                // SQL文生成
                strSQL = ActionInfo.u.kj() + _presetSetting + ActionInfo.u.kk()
                          + escapeSql(ModelCode) + ActionInfo.u.kl() + escapeSql(ModelSubCode) + ActionInfo.u.km()
                          + escapeSql(InternalCode) + ActionInfo.u.kn();
               // Only the codes pass through escapeSql in the SQL above; _presetSetting goes in as
               // beforeProc built it. A null code comes back null from escapeSql, and C#
               // concatenation treats it as empty.
               String iDSName = ModelCode + ModelSubCode + InternalCode;

                // 検索実行　DataSetへ格納
                OleDbDataAdapter da = new OleDbDataAdapter(strSQL, _connectStr);
                da.Fill(pdbDataSet, iDSName);

                ret = true;
            }
            catch (MiwsException MiExc)
            {
                MiExc.NtOutwithMode();
            }
            catch (System.Exception exc)
            {
                mx.SetParameter(exc.Message);
                mx.NtErrOutWithDialog();
            }
            finally
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hr());
            }
            return ret;
        }

        /// <summary>
        /// Area情報取得
        /// </summary>
        /// <param name="pdbDataSet">格納するDataSetのポインタ</param>
        /// <returns>True:正常 False:異常</returns>
        public Boolean GetAreaInfo(ref DataSet pdbDataSet)
        {
            // The SQL is kh() followed directly by _presetSetting, so the locale-chosen preset
            // decides which rows come back into DS_TBLKEY_AREA.
            Boolean ret = false;
            String errMode = null;
            String strSQL = null;
            MiwsException mx = new MiwsException(CLASS_NAME + ActionInfo.u.kg());

            try
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hq());

                if (!beforeProc())
                {
                    errMode = ActionInfo.u.kd();
                    mx.SetParameter(MiwsException.OUT_MODE_ERROUT, errMode);
                    throw mx;
                }

                // SQL文生成
                strSQL = ActionInfo.u.kh() +  _presetSetting;

                // 検索実行　DataSetへ格納
                OleDbDataAdapter da = new OleDbDataAdapter(strSQL, _connectStr);
                da.Fill(pdbDataSet, ComConst.AbComConst.DS_TBLKEY_AREA);

                ret = true;
            }
            catch (MiwsException MiExc)
            {
                MiExc.NtOutwithMode();
            }
            catch (System.Exception exc)
            {
                mx.SetParameter(exc.Message);
                mx.NtErrOutWithDialog();
            }
            finally
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hr());
            }
            return ret;
        }

        /// <summary>
        /// AreaInk情報取得
        /// </summary>
        /// <param name="pdbDataSet">格納するDataSetのポインタ</param>
        /// <returns>True:正常 False:異常</returns>
        public Boolean GetColorsetInfo(ref DataSet pdbDataSet)
        {
            // Follows the same steps as GetAreaInfo with kf() and DS_TBLKEY_COLORSET, then adds a
            // primary key.
            Boolean ret = false;
            String errMode = null;
            String strSQL = null;
            MiwsException mx = new MiwsException(CLASS_NAME + ActionInfo.u.ke());

            try
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hq());

                if (!beforeProc())
                {
                    errMode = ActionInfo.u.kd();
                    mx.SetParameter(MiwsException.OUT_MODE_ERROUT, errMode);
                    throw mx;
                }

                // SQL文生成
                strSQL = ActionInfo.u.kf() + _presetSetting;

                // 検索実行　DataSetへ格納
                OleDbDataAdapter da = new OleDbDataAdapter(strSQL, _connectStr);
                da.Fill(pdbDataSet, ComConst.AbComConst.DS_TBLKEY_COLORSET);

                // Makes the first column the primary key, which needs unique, non-null values
                // there. Otherwise the assignment throws and the method returns false with the
                // rows already loaded. Once the key exists, a later Fill into this table updates
                // rows with matching keys instead of adding them again.
                DataColumn[] keys = new DataColumn[1];
                keys[0] = pdbDataSet.Tables[ComConst.AbComConst.DS_TBLKEY_COLORSET].Columns[0];
                pdbDataSet.Tables[ComConst.AbComConst.DS_TBLKEY_COLORSET].PrimaryKey = keys;

                ret = true;
            }
            catch (MiwsException MiExc)
            {
                MiExc.NtOutwithMode();
            }
            catch (System.Exception exc)
            {
                mx.SetParameter(exc.Message);
                mx.NtErrOutWithDialog();
            }
            finally
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hr());
            }
            return ret;
        }

        /// <summary>
        /// Connect DB
        /// </summary>
        /// <returns>true:正常 false:異常</returns>
        public Boolean ConnectDB()
        {
            // When _cnn is already set, this returns true at once without checking the
            // connection's state. Only DisConnectDB clears _cnn so that a new connection can be
            // opened.
            Boolean ret = false;
            String errMode = null;
            MiwsException mx = new MiwsException(CLASS_NAME + ActionInfo.u.kc());

            try
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hq());

                // 初期チェック
                if (_cnn == null)
                {
                    // The connection string that OleDbConnection opens below is the one beforeProc
                    // caches.
                    if (!beforeProc())
                    {
                        errMode = ActionInfo.u.kd();
                        mx.SetParameter(MiwsException.OUT_MODE_ERROUT, errMode);
                        throw mx;
                    }
                    // Connectionを作成
                    OleDbConnection cnn = new OleDbConnection(_connectStr);
                    // The fields are set only once Open succeeds, so a failed open leaves _cnn null
                    // and the next call tries the setup again.
                    cnn.Open();
                    _cnn = cnn;
                    // One command per connection; IsInstalled reuses it and only replaces its
                    // CommandText.
                    _command = (OleDbCommand)_cnn.CreateCommand();
                }
                ret = true;
            }
            catch (MiwsException MiExc)
            {
                MiExc.NtOutwithMode();
            }
            catch (System.Exception exc)
            {
                mx.SetParameter(exc.Message);
                mx.NtErrOutWithDialog();
            }
            finally
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hr());
            }

            return ret;
        }

        /// <summary>
        /// DisConnect DB
        /// </summary>
        /// <returns>true:正常 false:異常</returns>
        public Boolean DisConnectDB()
        {
            // Clears the command before closing the connection and nulls both fields, so a later
            // ConnectDB builds a fresh pair. With nothing open, it simply returns true.
            Boolean ret = false;
            MiwsException mx = new MiwsException(CLASS_NAME + ActionInfo.u.kb());

            try
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hq());

                /// CommandObject
                if (_command != null)
                {
                    _command = null;
                }

                /// Connectionを閉じる
                if (_cnn != null)
                {
                    // Close on an OleDbConnection can be called more than once without error.
                    _cnn.Close();
                    _cnn = null;
                }

                ret = true;
            }
            catch (MiwsException MiExc)
            {
                MiExc.NtOutwithMode();
            }
            catch (System.Exception exc)
            {
                mx.SetParameter(exc.Message);
                mx.NtErrOutWithDialog();
            }
            finally
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hr());
            }

            return ret;
        }


        /// <summary>
        /// 補正種類名取得
        /// </summary>
        /// <param name="machineCD">プリンタCD</param>
        /// <param name="machineSubCD">プリンタSubCD</param>
        /// <param name="outputsettingcd">補正種類CD</param>
        /// <returns>補正種類名</returns>
        public String GetOutputSettingName(String machineCD, String machineSubCD, String outputsettingcd)
        {
            // Returns readOutputSettingName's result unchanged, with no logging or error handling
            // added here.
            return readOutputSettingName(machineCD, machineSubCD, outputsettingcd);
        }


        /// <summary>
        /// プロファイルインストール済み判定
        /// </summary>
        /// <param name="profilename">プロファイル名</param>
        /// <returns>true:インストール済み false:未インストール・エラー</returns>
        public Boolean IsInstalled(String profilename)
        {
            // Requires a prior successful ConnectDB, because the query runs on _command. If
            // _command is null, the general catch handles the exception and the result is false,
            // the same as for a profile that is not installed. A name such as "it's" reaches the
            // SQL as "it''s".
            Boolean ret = false;

            String strSQL = null;
            MiwsException mx = new MiwsException(CLASS_NAME + ActionInfo.u.js());

            try
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hq());

                // 検索

                strSQL = ActionInfo.u.jt() + escapeSql(profilename) + ActionInfo.u.ju();

                _command.CommandText = strSQL;
                OleDbDataReader result = (OleDbDataReader)_command.ExecuteReader();

                // Only whether a first row exists matters; no column is read.
                if (result.Read())
                {
                    ret = true;
                }
                result.Close();
            }
            catch (MiwsException MiExc)
            {
                MiExc.NtOutwithMode();
            }
            catch (System.Exception exc)
            {
                mx.SetParameter(exc.Message);
                mx.NtErrOutWithDialog();
            }
            finally
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hr());
            }

            return ret;
        }

        /// <summary>
        /// プロファイルフォルダ位置を取得
        /// </summary>
        /// <returns>フォルダ位置、取得エラーの場合はnull</returns>
        private String getRegProfPath()
        {
            // Reads REG_KEY_PROFILE under REG_LOCAL_MACHINE at InitData's RegRLP into a buffer of
            // REG_MAX_KEY_SIZE, then appends jr() and PROFILE_MDB_NAME to the value. A non-success
            // code or an empty value gives null.
            String ret = null;
            StringBuilder strRegName = new StringBuilder(ComConst.AbComConst.REG_MAX_KEY_SIZE);
            int nResult = NtComDllCtrl.GetSzEntry(ComConst.AbComConst.REG_LOCAL_MACHINE,
                                                  InitData.Instance.RegRLP,
                                                  ComConst.AbComConst.REG_KEY_PROFILE,
                                                  strRegName);

            if (nResult == ComConst.AbComConst.NT_SUCCESS && strRegName != null)
            {
                if (strRegName.ToString() != "")
                {
                    ret = strRegName + ActionInfo.u.jr() + ComConst.AbComConst.PROFILE_MDB_NAME;
                }
            }
            return ret;
        }

        /// <summary>
        /// SQL文字列リテラル用エスケープ
        /// </summary>
        /// <param name="value">対象文字列</param>
        /// <returns>エスケープ後の文字列</returns>
        private static String escapeSql(String value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, turning
            // "it's" into "it''s". Null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// IsMDBExist
        /// MDBファイルが存在するかを判定
        /// </summary>
        /// <returns>true:正常 false:エラー</returns>
        public Boolean IsMDBExist()
        {
            // Reads the registry again on every call rather than using _connectStr, and has no
            // logging or try block. File.Exists returns false instead of throwing for a path it
            // cannot check.
            Boolean ret = false;
            String strMacAdd = null;
            strMacAdd = getRegProfPath();
            if (strMacAdd != null && System.IO.File.Exists(strMacAdd))
            {
                ret = true;
            }
            return ret;
        }    
    }
}
