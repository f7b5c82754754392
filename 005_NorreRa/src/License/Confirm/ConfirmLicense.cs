/*
 * Decides the license state by matching three stored cancel keys against keys decoded from the
 * machine's MAC addresses. IsLicense and CheckLicenseApp both first decode the stored
 * authentication mode. Only when that mode equals LICENSE_STATUS_OK do they call SearchRecordApp,
 * which turns each MAC address into an application key through two CodeCtrl.CodeString decodes.
 * IsLicense reduces the result to a yes/no answer, while CheckLicenseApp maps which keys were
 * found, and whether two authorization dates match, to a status constant. The status dialogs in
 * CheckLicenseApp are suppressed when InitData is in confirm-license mode. Every method writes
 * start and end log lines through its own EllerenException instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using System.Windows.Forms;

using NorreRa.ComConst;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.Initialize;
using NorreRa.Network.WinNetworkCtrl;
using NorreRa.Localize;
using NorreRa.Code;
using NorreRa.Properties.Resource;
using NorreRa.NtLogDll;

using EllerenSeal = NorreRa.ActionInfo.u;

namespace NorreRa.License.Confirm
{
    /*
     * ライセンスチェック
     */
    public class ConfirmLicense
    {
        //現在クラス名
        private string clsCur = (string)EllerenSeal.mw();

        //コンストラクタ
        public ConfirmLicense()
        {

        }
        /*
         * ライセンスチェック
         */
        public bool IsLicense()
        {
            // Stays false unless every check below passes; any caught exception also leaves it
            // false.
            bool ret = false; 

            // Carries the class and method prefix for the start, end and error log lines of this
            // call.
            EllerenException exp = new EllerenException(clsCur + (string)EllerenSeal.mu());

            try
            {
                //メソッド開始ログ出力
                exp.NtLogOut(1, (string)EllerenSeal.hq());
                //コード解析処理(認証種孔 参照）
                string authMode;
                // Decodes the stored authentication mode. Convert.ToInt32 throws on non-numeric
                // text, which lands in the general catch, shows an error dialog and returns false.
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propAuthMode, out authMode);
                int authModevalue = Convert.ToInt32(authMode);

                
                //認証済み？
                if (authModevalue == AbComConst.LICENSE_STATUS_OK)
                {
                    string ripPrnKey = PropResource.propRipPrn.propCancelKey;
                    string ripCutKey = PropResource.propRipCut.propCancelKey;
                    string copyCatKey = PropResource.propCopyCat.propCancelKey;

                    //WinNetworkCtrlクラスインスタンス化
                    WinNetworkCtrl winNetworkCtrl = new WinNetworkCtrl();


                    //ＭＡＣアドレスリスト
                    List<string> MacAddressList = winNetworkCtrl.MacAddressList;

                    //アプリケーション情報検索処理
                    List<string> appList = SearchRecordApp(MacAddressList);

                    // All three cancel keys must be in the decoded list, and the copyCat and
                    // ripPrn authorization dates must compare equal. An empty cancel key can never
                    // match, because SearchRecordApp adds only non-empty keys.
                    if (appList.Count > 0)
                    {
                        if (appList.Exists(x => x.Equals(ripPrnKey)))
                        {
                            if (appList.Exists(x => x.Equals(ripCutKey)))
                            {
                                if (appList.Exists(x => x.Equals(copyCatKey))
                                    && PropResource.propCopyCat.propAuthDate.CompareTo(PropResource.propRipPrn.propAuthDate) == 0)
                                {
                                    //OKを返す
                                    ret = true;
                                    string msg = (string)EllerenSeal.mv();
                                    exp.NtLogOut(1, msg);
                                }
                            }
                        }
                    }


                }//認証済みであることを返す状態でなかったばあいはfalse(ライセンスが正しくない)
                



            }
            catch (EllerenException expP)
            {
                // Logged according to the exception's own output mode; ret remains false.
                expP.NtOutwithMode();
            }
            catch (Exception ex)
            {
                // The message of an unexpected exception is attached to exp and shown in an error
                // dialog; ret remains false.
                exp.SetParameter(ex.Message);
                exp.NtErrOutWithDialog();
            }
            finally
            {
                //メソッド終了ログ出力
                exp.NtLogOut(1, (string)EllerenSeal.hr());
            }


            return ret;
        }
        /*
         * ライセンスチェック(チェックした結果の状態値を返す)
         */
        public int CheckLicenseApp()
        {
            string msg;
            // Only the general Exception catch returns this value. Every "throw exp" below lands
            // in the EllerenException catch, which returns AUTHENTICATING or RE_AUTHENTICATING.
            int ret_val = AbComConst.APP_LICENSE_ERROR; 
            string outMsg;

            // Used for logging and also thrown as the control-flow signal in the branches below.
            EllerenException exp = new EllerenException(clsCur + (string)EllerenSeal.mg());

            try
            {
                //メソッド開始ログ出力
                exp.NtLogOut(1, (string)EllerenSeal.hq());
                //コード解析処理(認証種孔 参照）
                string authMode;
                // Same decode as in IsLicense. A non-numeric value reaches the general catch, so
                // the method returns APP_LICENSE_ERROR.
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propAuthMode, out authMode);
                int authModevalue = Convert.ToInt32(authMode);
                //認証済み？
                if (authModevalue == AbComConst.LICENSE_STATUS_OK)
                {
                    string ripPrnKey = PropResource.propRipPrn.propCancelKey;
                    string ripCutKey = PropResource.propRipCut.propCancelKey;
                    string copyCatKey = PropResource.propCopyCat.propCancelKey;

                    //WinNetworkCtrlクラスインスタンス化
                    WinNetworkCtrl winNetworkCtrl = new WinNetworkCtrl();


                    //ＭＡＣアドレスリスト
                    List<string> MacAddressList = winNetworkCtrl.MacAddressList;
                    //アプリケーション情報検索処理
                    List<string> appList = SearchRecordApp(MacAddressList);
                    // No MAC address decoded to a key, so none of the cancel keys can be present.
                    if (appList.Count <= 0)
                    {
                        //存在しないアドレス
                        exp.SetParameter(EllerenException.OUT_MODE_ERROUT, (string)EllerenSeal.mh());
                        throw exp;
                    }
                    // Each of the three flags is true only when its cancel key is non-empty and
                    // appears in the decoded list.
                    bool g_ripPrnCancelFlg = false;
                    if( !string.IsNullOrEmpty(ripPrnKey))
                    {
                        if (appList.Exists(x => x.Equals(ripPrnKey)))
                        {
                            g_ripPrnCancelFlg = true;
                        }
                    }
                    bool g_ripCutCancelFlg = false;
                    if (!string.IsNullOrEmpty(ripCutKey))
                    {
                        if (appList.Exists(x => x.Equals(ripCutKey)))
                        {
                            g_ripCutCancelFlg = true;
                        }
                    }

                    bool g_copyCatCancelFlg = false;
                    if (!string.IsNullOrEmpty(copyCatKey))
                    {
                        if (appList.Exists(x => x.Equals(copyCatKey)))
                        {
                            g_copyCatCancelFlg = true;
                        }
                    }
                    // Equal copyCat and ripPrn authorization dates select the second decision
                    // table below; different dates select the first.
                    bool startupSetting = false;
                    if (PropResource.propCopyCat.propAuthDate.CompareTo(PropResource.propRipPrn.propAuthDate) == 0)
                    {
                        startupSetting = true;
                    }
                    if (startupSetting != true)
                    {

                        // Dates differ and no key was found. It is an error if the ripPrn date
                        // differs from the default resource date; otherwise the status is
                        // cancelling.
                        if( (g_ripPrnCancelFlg != true) && (g_ripCutCancelFlg  != true) && (g_copyCatCancelFlg != true))
                        {
                            if (PropResource.propRipPrn.propAuthDate != PropResource.propResourceDef.propAuthDate)
                            {
                                msg = (string)EllerenSeal.mi();
                                exp.SetParameter(EllerenException.OUT_MODE_ERROUT, msg);
                                throw exp;
                            }
                            msg = (string)EllerenSeal.mj();
                            exp.NtLogOut(1, msg);

                            if (IsConfirmLicenseMode() != true)
                            {
                                // char 10 is a line feed inserted into the localized warning text.
                                outMsg = string.Format(PropLocalize.propMessage.getString((string)EllerenSeal.mk()), ((char)10));
                                MessageBox.Show(outMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            ret_val = AbComConst.APP_LICENSE_CANCELLING;
                        }
                        else if (g_copyCatCancelFlg == true)
                        {
                            if (PropResource.propRipPrn.propAuthDate != PropResource.propResourceDef.propAuthDate)
                            {
                                msg = (string)EllerenSeal.ml();
                                exp.SetParameter(EllerenException.OUT_MODE_ERROUT, msg);
                                throw exp;
                            }
                            msg = (string)EllerenSeal.mm();
                            exp.NtLogOut(1, msg);
                            if (IsConfirmLicenseMode() != true)
                            {
                                outMsg = string.Format(PropLocalize.propMessage.getString((string)EllerenSeal.mn()));
                                MessageBox.Show(outMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                ret_val = AbComConst.APP_LICENSE_AUTHENTICATING;
                            }
                            else
                            {
                                ret_val = AbComConst.APP_LICENSE_RE_AUTHENTICATING;
                            }

                        }
                        else
                        {
                            // Dates differ and only ripPrn and/or ripCut keys were found, which is
                            // treated as an error.
                            msg = (string)EllerenSeal.mo();
                            exp.SetParameter(EllerenException.OUT_MODE_ERROUT, msg);
                            throw exp;
                        }
                    }
                    else
                    {
                        // Dates are equal and copyCat was not found. The status is cancelling only
                        // if neither other key was found either; otherwise it is an error.
                        if (g_copyCatCancelFlg != true)
                        {
                            if ((g_ripPrnCancelFlg != true) && (g_ripCutCancelFlg != true))
                            {
                                msg = (string)EllerenSeal.mp();
                                exp.NtLogOut(1, msg);

                                if (IsConfirmLicenseMode() != true)
                                {
                                    outMsg = string.Format(PropLocalize.propMessage.getString((string)EllerenSeal.mk()), ((char)10));
                                    MessageBox.Show(outMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                ret_val = AbComConst.APP_LICENSE_CANCELLING;

                            }
                            else
                            {
                                msg = (string)EllerenSeal.mq();
                                exp.SetParameter(EllerenException.OUT_MODE_ERROUT, msg);
                                throw exp;
                            }

                        }
                        else if (g_copyCatCancelFlg == true)
                        {
                            // Dates are equal and copyCat was found. Both other keys must also be
                            // present for a cancelling result, and no dialog is shown on this
                            // path.
                            if (g_ripPrnCancelFlg == true && g_ripCutCancelFlg == true)
                            {
                                msg = (string)EllerenSeal.mr();
                                exp.NtLogOut(1, msg);
                                ret_val = AbComConst.APP_LICENSE_CANCELLING;
                            }
                            else
                            {
                                msg = (string)EllerenSeal.ms();
                                exp.SetParameter(EllerenException.OUT_MODE_ERROUT, msg);
                                throw exp;
                            }

                        }

                    }
                }
                else
                {
                    // Without an OK authentication mode no key search is done, and the application
                    // is reported as needing authentication.
                    exp.NtLogOut(1, (string)EllerenSeal.mt());
                    ret_val = AbComConst.APP_LICENSE_AUTHENTICATING;
                }
            }
            catch (EllerenException expP)
            {
                // Reached by every throw exp above. It logs per the output mode set by
                // SetParameter, then chooses the status and dialog depending on confirm-license
                // mode.
                expP.NtOutwithMode();

                if (IsConfirmLicenseMode() != true)
                {
                    outMsg = string.Format(PropLocalize.propMessage.getString((string)EllerenSeal.mn()));
                    MessageBox.Show(outMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    ret_val = AbComConst.APP_LICENSE_AUTHENTICATING;
                }
                else
                {

                    ret_val = AbComConst.APP_LICENSE_RE_AUTHENTICATING;
                }
                


            }
            catch (Exception ex)
            {
                // ret_val is not reassigned here, so it keeps the value it held when the exception
                // occurred.
                exp.SetParameter(ex.Message);
                exp.NtErrOutWithDialog();
            }
            finally
            {
                //メソッド終了ログ出力
                exp.NtLogOut(1, (string)EllerenSeal.hr());
            }

            return ret_val;
        }

        /*
         * アプリケーション情報検索処理
         */
        private List<string> SearchRecordApp(List<string> macAddressList)
        {
            // Its prefix identifies this method in the start and end logs and in wrapped errors.
            EllerenException exp = new EllerenException(clsCur + (string)EllerenSeal.mc());

            // Writes level-3 debug lines through NtLogDllCtrl for each decode step, so failed
            // decodes can be traced per address.
            Action<string> debugLog = message => NtLogDllCtrl.WebClientMsgLogW(3, message, MethodBase.GetCurrentMethod().Name, 0, IntPtr.Zero);

            // Stays null only if the start log call throws. Otherwise the list is returned,
            // possibly holding only the keys collected before an exception.
            List<string> appList = null;

            try
            {
                //メソッド開始ログ出力
                exp.NtLogOut(1, (string)EllerenSeal.hq());
                appList = new List<string>();

                string decodeKey;
                bool result;
                string appKey;
                // Each address is decoded twice: first with CODE_FLG2_KEY, then the result with
                // CODE_FLG3_PARAM. For example, with three addresses where one fails the first
                // step, at most two keys are added. Duplicate keys can occur, but callers only
                // test membership.
                foreach (string macAddress in macAddressList)
                {
                    debugLog(string.Format((string)EllerenSeal.md(), macAddress));
                    result = CodeCtrl.CodeString(true, AbComConst.CODE_FLG2_KEY, macAddress, out decodeKey);
                    debugLog(string.Format((string)EllerenSeal.me(), decodeKey));
                    // The second decode runs only on a successful, non-empty first result.
                    if (result && !string.IsNullOrEmpty(decodeKey))
                    {
                        result = CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, decodeKey, out appKey);
                        debugLog(string.Format((string)EllerenSeal.mf(), appKey));
                        if (result && !string.IsNullOrEmpty(appKey))
                        {
                            appList.Add(appKey);
                        }
                    }
                }
            }
            catch (EllerenException expP)
            {
                // Logged per its output mode; the keys gathered before the exception are still
                // returned.
                expP.NtOutwithMode();
            }
            catch (Exception ex)
            {
                exp.SetParameter(ex.Message);
                exp.NtErrOutWithDialog();
            }
            finally
            {
                //メソッド終了ログ出力
                exp.NtLogOut(1, (string)EllerenSeal.hr());
            }

            return appList;
        }

        /*
         * ライセンス確認モードか？
         */
        private bool IsConfirmLicenseMode()
        {
            bool ret = false;
            // True only when ModeElleren is set and compares equal to MODE_CONFIRMLICENSE.
            // CheckLicenseApp uses this to skip dialogs and to return RE_AUTHENTICATING instead of
            // AUTHENTICATING.
            if (InitData.Instance.ModeElleren != null && InitData.Instance.ModeElleren.CompareTo(AbComConst.MODE_CONFIRMLICENSE) == 0)
            {
                ret = true;
            }
            return ret;
        }
    }
}
