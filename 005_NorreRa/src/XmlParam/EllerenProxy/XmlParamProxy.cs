/*
 * Keeps proxy settings in the inherited XmlHashTable, keyed by node names taken from ActionDefine,
 * and turns them into a WebProxy. The constructor sets the version and root name, creates an empty
 * table and seeds every key with a default, so the property getters find an entry. Init then sets
 * XmlFilePath from a folder that is either read from the registry or passed in directly.
 * GetProxyInfo reads the use flag, address, port and account settings through the properties,
 * resolves the address with WinNetworkCtrl and builds the proxy. Both methods report failures
 * through a MiwsException log object instead of throwing to the caller.
 */
using NorreRa.ActionInfo;
using NorreRa.ComConst;
using NorreRa.Network.WinNetworkCtrl;
using NorreRa.NtComDll;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.XmlCtrl;
using System;
using System.Collections;
using System.Net;
using System.Text;

namespace NorreRa.XmlParam.EllerenProxy
{
    /// <summary>
    /// Values live in XmlHashTable as strings or boxed values, and flags are stored as the base
    /// class's VALUE_TRUE or VALUE_FALSE objects rather than as bool.
    /// </summary>
    public class XmlParamProxy : AbXmlParam
    {
        /////////////////////////////////////////////////////////////////
        // Xml：ノード名の定数
        /////////////////////////////////////////////////////////////////
        // ルート名
        private static string XML_ROOTNAME;

        // use
        private static string XML_TAG_USE;

        // アドレス
        private static string XML_TAG_ADDRESS;

        // ポート番号
        private static string XML_TAG_PORTNUMBER;

        // 認証使用
        private static string XML_TAG_ACCOUNT;

        // ユーザ名
        private static string XML_TAG_USER;

        // パスワード
        private static string XML_TAG_PASSWORD;

        //
        // モジュールID
        //
        private string clsModuleId;

        /// <summary>
        /// ノード名の初期化
        /// </summary>
        static XmlParamProxy()
        {
            // ルート名
            XML_ROOTNAME = ActionDefine.XML_PROXY;
            //
            // ノード名定義
            //
            XML_TAG_USE = ActionDefine.XML_PROXY_USE;
            // The properties and setDefNode key the table only by these names, and the static
            // constructor runs before the first instance is built, so the names are set before
            // setDefNode adds them.
            XML_TAG_ADDRESS = ActionDefine.XML_PROXY_ADDRESS;
            XML_TAG_PORTNUMBER = ActionDefine.XML_PROXY_PORTNUMBER;
            XML_TAG_ACCOUNT = ActionDefine.XML_PROXY_ACCOUNT;
            XML_TAG_USER = ActionDefine.XML_PROXY_USER;
            XML_TAG_PASSWORD = ActionDefine.XML_PROXY_PASSWORD;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XmlParamProxy()
        {
            // モジュール名
            clsModuleId = ActionDefine.NTWEBC_CLS_PARAM_PROXY;
            /*******************************
             * パラメータ情報(1)取得
             *******************************/
            // バージョン取得
            XmlVersion = ActionDefine.XML_VERSION;
            //
            // XmlRootName のセット
            //
            XmlRootName = XML_ROOTNAME;
            //
            // ハッシュテーブル初期化
            //
            XmlHashTable = new Hashtable();
            // setDefNode uses Hashtable.Add, which throws on a key that is already present, so it
            // needs this empty table and can run only once per instance.
            XmlHashTable.Clear();

            //
            // 初期設定
            //      XmlNodePath へセット
            //
            setDefNode();
        }

        /// <summary>
        /// プロキシ設定ファイルのパスを設定します
        /// </summary>
        /// <returns>成功した場合true</returns>
        public bool Init(string regkey, bool reguse)
        {
            //
            // 初期設定
            //
            // プロキシ設定ファイルのパス
            string pathname;
            // エラーメッセージ
            string resName;

            // One log object per call carries the module ID plus the function name, writes the
            // enter and leave entries, and is itself thrown on registry failure.
            EllerenException clsErrLog = new EllerenException(
                        clsModuleId + ActionDefine.NTWEBC_FUNC_INIT
                        );

            // Only returns true once XmlFilePath is set. Any failure is logged or shown, and
            // false is returned.
            try
            {
                // This is paired with the leave entry in finally, which runs on every exit,
                // including the return true inside try.
                clsErrLog.NtLogOut(1, LcWcErrMsg.MSG_C_ENTER_FUNC);

                // パラメータがtrueの場合、レジストリからプロキシ設定ファイルのパスを取得します
                if (reguse)
                {
                    StringBuilder regstr = new StringBuilder(AbComConst.REG_MAX_KEY_SIZE);
                    // With reguse true, regkey is a subkey under REG_LOCAL_MACHINE whose
                    // REG_KEY_INSTALLDIR entry holds the folder, and with reguse false regkey is
                    // itself the folder; any status other than NT_SUCCESS counts as failure.
                    if (NtComDllCtrl.GetSzEntry(
                        AbComConst.REG_LOCAL_MACHINE,				//	hinkey
                        regkey,			    //	regkey	: サブキー
                        AbComConst.REG_KEY_INSTALLDIR,					//	entry	: 取得項目
                        regstr										//	szRet	: 取得したサブキーのバリュー値（文字型）
                        ) != AbComConst.NT_SUCCESS)
                    {
                        // The message is built from message constants with the entry name and
                        // regkey inserted, so the log shows which subkey could not be read.
                        resName =
                            LcIoMessage.MSG_COMMON_ERR +
                            LcIoMessage.MSG_REG +
                            AbComConst.REG_KEY_INSTALLDIR +
                            LcIoMessage.MSG_GET +
                            LcIoMessage.MSG_FAILED +
                            regkey +
                            LcIoMessage.MSG_PERIOD;
                        clsErrLog.SetParameter(
                            EllerenException.OUT_MODE_ERROUT,
                            resName
                            );
                        // The log object itself is thrown. The EllerenException catch then writes
                        // it out in the mode set here, ERROUT.
                        throw clsErrLog;
                    }
                    //  プロキシ設定ファイルのパス設定
                    pathname = regstr + AbComConst.PATH_DELIMITER + AbComConst.PARAM_PROXY_FILE;
                }
                else
                {
                    // プロキシ設定ファイルのパス設定
                    pathname = regkey + AbComConst.PATH_DELIMITER + AbComConst.PARAM_PROXY_FILE;
                }

                //------------------------------------------------------------------------
                // プロキシ設定ファイルのパスをクラスへ設定
                //------------------------------------------------------------------------
                XmlFilePath = pathname;

                // For example, if the entry holds folder D, XmlFilePath becomes D, PATH_DELIMITER
                // and PARAM_PROXY_FILE joined in that order, with regstr contributing its text
                // through concatenation. Init itself reads no settings; it only sets the path.
                return true;
            }
            // EllerenError 例外処理
            catch (EllerenException clsErr)
            {
                // Writes the message in the mode given to SetParameter before the throw, which is
                // ERROUT for the registry failure.
                clsErr.NtOutwithMode();
            }
            // その他例外処理
            catch (Exception e)
            {
                clsErrLog.SetParameter(e.Message);
                clsErrLog.NtErrOutWithDialog();
            }
            finally
            {
                clsErrLog.NtLogOut(1, LcWcErrMsg.MSG_C_LEAVE_FUNC);
            }
            // This is reached only after one of the catches has output the error, so false means
            // the failure was already reported.
            return false;
        }

        /// <summary>
        /// プロキシの取得
        /// </summary>
        /// <returns>プロキシ情報</returns>
        public WebProxy GetProxyInfo()
        {
            //
            // 戻り値
            //
            WebProxy retVal = null;
            //
            // クラス：ネットワーク制御
            //
            WinNetworkCtrl clsWinNetworkCtrl = null;

            String szRetIpAddress = null;

            int portNumber = 0;

            EllerenException clsErrLog = new EllerenException(
                        clsModuleId + ActionDefine.NTWEBC_FUNC_GETPROXYINFO
                        );

            try
            {
                clsErrLog.NtLogOut(1, LcWcErrMsg.MSG_C_ENTER_FUNC);

                //------------------------------------------------------------------------
                // プロキシ設定ファイルの取得
                //------------------------------------------------------------------------
                // プロキシが未設定の場合
                if (propUse == false)
                {
                    // プロキシが未設定の場合、戻り値をnullとして終了
                    clsErrLog.SetParameter(
                       EllerenException.OUT_MODE_ERROUT,
                     ActionDefine.MSGID_PROXY_NOT_USE
                       );
                    // Throwing the log object routes the not-in-use case through the
                    // EllerenException catch, which outputs MSGID_PROXY_NOT_USE and leaves retVal
                    // null, so callers get null both for a disabled proxy and for a failed one.
                    throw clsErrLog;
                }

                //------------------------------------------------------------------------
                // HTTPプロキシ設定
                //------------------------------------------------------------------------

                // ネットワーククラスを実体化
                clsWinNetworkCtrl = new WinNetworkCtrl();
                // ipアドレスを取得
                szRetIpAddress = clsWinNetworkCtrl.GetIpAdress(propAddress);
                // ipアドレスの取得に失敗した場合
                if (szRetIpAddress == null)
                {
                    //リソースキーを取得します
                    clsErrLog.SetParameter(
                       EllerenException.OUT_MODE_ERROUT,
                     ActionDefine.MSGID_PROXY_FAILED
                       );
                    // A null from GetIpAdress is treated as failure, so MSGID_PROXY_FAILED is
                    // output and null is returned.
                    throw clsErrLog;
                }
                // ポート番号を取得
                portNumber = propPortNumber;
                // WebProxyを作成
                retVal = new WebProxy(szRetIpAddress, portNumber);

                // 認証使用可の場合
                if (propAccount == true)
                {
                    // 認証情報を取得（認証が必要なプロキシの場合）
                    retVal.Credentials = new NetworkCredential(propUser, propPassword);
                }
            }
            // EllerenError 例外処理
            catch (EllerenException clsErr)
            {
                clsErr.NtOutwithMode();
            }
            // その他例外処理
            catch (Exception e)
            {
                clsErrLog.SetParameter(e.Message);
                clsErrLog.NtErrOutWithDialog();
            }
            finally
            {
                clsErrLog.NtLogOut(1, LcWcErrMsg.MSG_C_LEAVE_FUNC);
            }
            // retVal is assigned only once the WebProxy is built, so the not-in-use case, the
            // address failure and any exception raised before that point all return null.
            // Credentials are attached only when propAccount is true.
            return retVal;
        }

        /// <summary>
        /// プロキシ使用可
        /// </summary>
        public bool propUse
        {
            set
            {
                Object objValue;
                // The flag is stored as the VALUE_TRUE or VALUE_FALSE object so that a value set
                // here compares equal in the getter.
                if (value == true)
                {
                    objValue = AbXmlParam.VALUE_TRUE;
                }
                else
                {
                    objValue = AbXmlParam.VALUE_FALSE;
                }
                XmlHashTable[XML_TAG_USE] = objValue;
            }
            get
            {
                Object objValue = null;
                objValue = XmlHashTable[XML_TAG_USE];
                // True only when the stored object equals VALUE_TRUE, so any other value,
                // including a differently written string, reads as false. This relies on the entry
                // being present, which setDefNode provides.
                return objValue.Equals(AbXmlParam.VALUE_TRUE);
            }
        }

        /// <summary>
        /// アドレス
        /// </summary>
        public String propAddress
        {
            set
            {
                XmlHashTable[XML_TAG_ADDRESS] = value;
            }
            get
            {
                return (String)XmlHashTable[XML_TAG_ADDRESS];
            }
        }
        /// <summary>
        /// ポート番号
        /// </summary>
        public int propPortNumber
        {
            set
            {
                XmlHashTable[XML_TAG_PORTNUMBER] = value;
            }
            get
            {
                // Convert.ToInt32 turns a stored string such as "8080" into 8080 and returns the
                // int boxed by the setter unchanged. Null gives 0, and an empty or non-numeric
                // string throws FormatException.
                return Convert.ToInt32(XmlHashTable[XML_TAG_PORTNUMBER]);
            }
        }
        /// <summary>
        /// 認証情報
        /// </summary>
        public bool propAccount
        {
            set
            {
                Object objValue;
                if (value == true)
                {
                    objValue = AbXmlParam.VALUE_TRUE;
                }
                else
                {
                    objValue = AbXmlParam.VALUE_FALSE;
                }
                XmlHashTable[XML_TAG_ACCOUNT] = objValue;
            }
            get
            {
                Object objValue = null;
                objValue = XmlHashTable[XML_TAG_ACCOUNT];
                // Same rule as propUse: only VALUE_TRUE reads as true. GetProxyInfo uses this flag
                // to decide whether credentials are attached.
                return objValue.Equals(AbXmlParam.VALUE_TRUE);
            }
        }
        /// <summary>
        /// ユーザアカウント
        /// </summary>
        public String propUser
        {
            set
            {
                XmlHashTable[XML_TAG_USER] = value;
            }
            get
            {
                // Passed with propPassword to NetworkCredential only when propAccount is true;
                // both start as empty strings.
                return (String)XmlHashTable[XML_TAG_USER];
            }
        }
        /// <summary>
        /// パスワード
        /// </summary>
        public String propPassword
        {
            set
            {
                XmlHashTable[XML_TAG_PASSWORD] = value;
            }
            get
            {
                return (String)XmlHashTable[XML_TAG_PASSWORD];
            }
        }
        /// <summary>
        /// 初期設定
        /// </summary>
        private void setDefNode()
        {
            String szVal_XmlVersion = XmlVersion;
            String szVal_Use = ActionDefine.XML_PROXY_DEF_FLAG;
            String szVal_Address = "";
            String szVal_Port = ActionDefine.XML_PROXY_DEF_PORT;
            String szVal_Account = ActionDefine.XML_PROXY_DEF_FLAG;
            String szVal_User = "";
            String szVal_Password = "";
            // The version is seeded under the base class key XML_ROOTNAME_VERSION next to the
            // proxy nodes. Address, user and password start empty, the use and account flags both
            // start at XML_PROXY_DEF_FLAG and the port at XML_PROXY_DEF_PORT, all as strings.
            XmlHashTable.Add(AbXmlParam.XML_ROOTNAME_VERSION, szVal_XmlVersion);
            XmlHashTable.Add(XML_TAG_USE, szVal_Use);
            XmlHashTable.Add(XML_TAG_ADDRESS, szVal_Address);
            XmlHashTable.Add(XML_TAG_PORTNUMBER, szVal_Port);
            XmlHashTable.Add(XML_TAG_ACCOUNT, szVal_Account);
            XmlHashTable.Add(XML_TAG_USER, szVal_User);
            XmlHashTable.Add(XML_TAG_PASSWORD, szVal_Password);
        }
    }

    
}
