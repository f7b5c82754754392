/*
 * Keeps the same user details as coded values in the shared resource properties of
 * PropResource.propCopyCat instead of in a file, and checks them under stricter rules. Create
 * decodes each stored value with CODE_FLG3_PARAM unless it still equals its default, and
 * SaveLicense codes the caller's values back into the same properties with that flag, so the two
 * make a round trip. IsCorrect requires every field, Format does nothing, and Regist sends the
 * details to the registration web service. When the service returns anything, Regist records an
 * error authentication mode, and it saves the details in either case. Unlike HandleAnyUserInfo,
 * Regist passes exceptions on to its caller.
 */
using System;
using NorreRa.ComConst;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.Localize;
using NorreRa.Code;
using NorreRa.Properties.Resource;

namespace TelriVik.License
{
    /// <summary>
    /// ユーザー情報を操作
    /// 
    /// ローカルのResourceから取得・設定する
    /// </summary>
    public class HandleRequireUserInfo : IFHandleUserInfo
    {
        /// <summary>
        /// Prefix for the context name of each logging exception created in this class.
        /// </summary>
        private String i_className = "HandleRequireUserInfo";

        /// <summary>
        /// Licenseごとに異なるユーザー情報を取得
        /// </summary>
        /// <param name="param"></param>
        public void Create(UserInfoParam param)
        {
            EllerenException ellerenEx = new EllerenException(i_className + "(Create)");
            try{
                ellerenEx.NtLogOut(1, "Start--->");
                // A null target is ignored, and the End log line is still written in finally.
                if(param == null){
                    return;
                }

                // Every field starts empty, so a field whose stored value is still its default
                // comes back as "".
                String lc_serialkey         = "";
                String lc_userid            = "";
                String lc_companyname       = "";
                String lc_divisionname      = "";
                String lc_address           = "";
                String lc_prnplotter        = "";

                // The serial key is compared with the resource defaults object, while the other
                // fields are compared with AbComConst.INI_USERINFO. Only values that differ are
                // decoded. For example, an untouched company name equals INI_USERINFO, so
                // lc_companyname stays "".
                if(((AbPropResouece)PropResource.propCopyCat).propSerialKey != PropResource.propResourceDef.propSerialKey){
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, ((AbPropResouece)PropResource.propCopyCat).propSerialKey, out lc_serialkey);
                }
                if(PropResource.propCopyCat.propUserid != AbComConst.INI_USERINFO){
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propUserid, out lc_userid);
                }
                if(PropResource.propCopyCat.propComapanyName != AbComConst.INI_USERINFO){
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propComapanyName, out lc_companyname);
                }
                if(PropResource.propCopyCat.propDivisionName != AbComConst.INI_USERINFO){
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propDivisionName, out lc_divisionname);
                }
                if(PropResource.propCopyCat.propAddress != AbComConst.INI_USERINFO){
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propAddress, out lc_address);
                }
                if(PropResource.propCopyCat.propPrnPlotter != AbComConst.INI_USERINFO){
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propPrnPlotter, out lc_prnplotter);
                }

                // MailAddress is not assigned here, so the caller's existing value is kept. The
                // mail address that SaveLicense stores is not read back by Create.
                param.SerialKey         = lc_serialkey;
                param.UserId            = lc_userid;
                param.CompanyName       = lc_companyname;
                param.DivisionName      = lc_divisionname;
                param.Address           = lc_address;
                param.PrinterProtter    = lc_prnplotter;
            }catch (EllerenException miwsex){
                miwsex.NtOutwithMode();
            }catch (Exception ex) {
                // Unexpected exceptions are shown in an error dialog and swallowed, and param may
                // then be left unfilled.
                ellerenEx.SetParameter(ex.Message);
                ellerenEx.NtErrOutWithDialog();
            }finally {
                ellerenEx.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        /// ユーザー情報が正当かチェック.
        /// 
        /// 請求の場合は全項目が必須。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool IsCorrect(UserInfoParam param)
        {
            EllerenException ellerenEx = new EllerenException(i_className + "(IsCorrect)");
            String errorWarningMsg = "";
            bool isSucess = false;
            try{
                // A null param counts as incorrect and returns false without a message.
                if (param == null){
                    return isSucess;
                }

                //ユーザーID
                if (string.IsNullOrEmpty(param.UserId) || string.IsNullOrEmpty(param.MailAddress)){
                    // UserId and MailAddress share one check and one label, so a missing mail
                    // address is reported under the user-ID label. The checks run in this order
                    // and stop at the first failure, so each call shows at most one message. For
                    // example, if DivisionName and Address are both empty, only the division is
                    // reported.
                    errorWarningMsg = string.Format(((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:012"),
                        ((AbStrLocalizer)PropLocalize.propLiteral).getString("AUTH_UserID"));
                    ellerenEx.SetParameter(EllerenException.OUT_MODE_WARNDIALG, errorWarningMsg);
                    // Thrown into this method's own catch, which shows the warning dialog and
                    // returns false.
                    throw ellerenEx;
                }

                //企業名
                if (string.IsNullOrEmpty(param.CompanyName)){
                    errorWarningMsg = string.Format(((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:012"),
                        ((AbStrLocalizer)PropLocalize.propLiteral).getString("AUTH_CompanyName"));
                    ellerenEx.SetParameter(EllerenException.OUT_MODE_WARNDIALG, errorWarningMsg);
                    throw ellerenEx;
                }

                //部署
                if (string.IsNullOrEmpty(param.DivisionName)){
                    errorWarningMsg = string.Format(((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:012"),
                        ((AbStrLocalizer)PropLocalize.propLiteral).getString("AUTH_DivisionName"));
                    ellerenEx.SetParameter(EllerenException.OUT_MODE_WARNDIALG, errorWarningMsg);
                    throw ellerenEx;
                }

                //住所
                if (string.IsNullOrEmpty(param.Address)){
                    errorWarningMsg = string.Format(((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:012"),
                        ((AbStrLocalizer)PropLocalize.propLiteral).getString("AUTH_Address"));
                    ellerenEx.SetParameter(EllerenException.OUT_MODE_WARNDIALG, errorWarningMsg);
                    throw ellerenEx;
                }

                //印刷機
                if (string.IsNullOrEmpty(param.PrinterProtter)){
                    errorWarningMsg = string.Format(((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:012"),
                        ((AbStrLocalizer)PropLocalize.propLiteral).getString("AUTH_PrnPlotter"));
                    ellerenEx.SetParameter(EllerenException.OUT_MODE_WARNDIALG, errorWarningMsg);
                    throw ellerenEx;
                }

                //メールアドレス
                if (!isValidMailAddress(param.MailAddress)){
                    // The "@" check comes last, when MailAddress is already known to be non-empty.
                    errorWarningMsg = string.Format(((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:014"));
                    ellerenEx.SetParameter(EllerenException.OUT_MODE_WARNDIALG, errorWarningMsg);
                    throw ellerenEx;
                }

                // Reached only when every check has passed.
                isSucess = true;
            }
            catch (EllerenException miwsex){
                miwsex.NtOutwithMode();
            }catch (Exception ex) {
                ellerenEx.SetParameter(ex.Message);
                ellerenEx.NtErrOutWithDialog();
            }finally {
                ellerenEx.NtLogOut(1, "End <---");
            }

            return isSucess;
        }

        /// <summary>
        /// フォーマットの処理が拡張で定義される
        /// 
        /// 請求の場合は何もしない
        /// </summary>
        /// <param name="param"></param>
        public void Format(UserInfoParam param){

        }

        /// <summary>
        /// WebServiceへ登録
        /// 
        /// 処理終了後、WebServiceで取得した情報を登録する
        /// </summary>
        /// <param name="userinfoparam"></param>
        /// <param name="licenseparam"></param>
        public void Regist(UserInfoParam userinfoparam, LicenseParam licenseparam){
            EllerenException ellerenEx = new EllerenException(i_className + "(Regist)");
            try{
                ellerenEx.NtLogOut(1, "Start--->");
                // Both arguments are needed, because the locale comes from licenseparam.
                if (userinfoparam == null || licenseparam == null){
                    return;
                }

                //WebMethodへ渡すための暗号化をおこなう
                //ロケール
                String locale;
                // The coding matches HandleAnyUserInfo.Regist. The locale and the boot flag get
                // one CODE_FLG1_NW pass, and each user field gets a CODE_FLG3_PARAM pass followed
                // by a CODE_FLG1_NW pass on its result.
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, licenseparam.Locale, out locale);

                //シリアル
                String serialkeyxml;
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, userinfoparam.SerialKey, out serialkeyxml);
                String serialkey;
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, serialkeyxml, out serialkey);

                //ユーザーID
                String userIdxml;
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, userinfoparam.UserId, out userIdxml);
                String userId;
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, userIdxml, out userId);

                //メールアドレス
                String mailxml;
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, userinfoparam.MailAddress, out mailxml);
                String mail;
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, mailxml, out mail);

                //企業名
                String companyxml;
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, userinfoparam.CompanyName, out companyxml);
                String company;
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, companyxml, out company);

                //部署名
                String divisionxml;
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, userinfoparam.DivisionName, out divisionxml);
                String division;
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, divisionxml, out division);

                //住所
                String addressxml;
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, userinfoparam.Address, out addressxml);
                String address;
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, addressxml, out address);

                //印刷機
                String prnplotterxml;
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, userinfoparam.PrinterProtter, out prnplotterxml);
                String prnplotter;
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, prnplotterxml, out prnplotter);

                //起動フラグ【booter専用】
                String licensebootflagxml = "true";

                String licensebootflag;
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, licensebootflagxml, out licensebootflag);

                //Web通信
                String EllerenReturn       = null;
                String ktReturnCode     = null;
                String ktReturnCodeWk   = null;
                String ktOutWk          = null;

                ComWebMethod cwm = new ComWebMethod();
                // The proxy comes from ComWebMethod, and athUserInfo takes the nine coded values
                // in this order.
                miws.miws webservice = cwm.GetEllerenInstance();
                EllerenReturn = webservice.athUserInfo(
                        locale,
                        serialkey,
                        userId,
                        mail,
                        company,
                        division,
                        address,
                        prnplotter,
                        licensebootflag,
                        out ktReturnCode
                    );

                // A non-null result in either the return value or the out parameter counts as
                // failure.
                if (EllerenReturn != null || ktReturnCode != null)
                {
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, ktReturnCode, out ktReturnCodeWk);
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, EllerenReturn, out ktOutWk);

                    String warningMsg = null;
                    // A decoded return value of "A013" selects WLISE:013, and any other decoded
                    // value selects WLISE:007.
                    if(ktOutWk == "A013"){
                        warningMsg = ((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:013");
                    }else{
                        warningMsg = ((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:007");
                    }

                    // The warning is shown at once in warning-dialog mode instead of being thrown,
                    // so execution continues to the status update and the save.
                    ellerenEx.SetParameter(EllerenException.OUT_MODE_WARNDIALG, warningMsg);
                    ellerenEx.NtOutwithMode();

                    String wkcode = null;
                    // The error status constant is turned into text, coded with CODE_FLG3_PARAM
                    // like the other stored values, and written to propAuthMode.
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM,
                        AbComConst.LICENSE_STATUS_ERR.ToString(), out wkcode);
                    PropResource.propCopyCat.propAuthMode = wkcode;
                }

                // Runs after a success and after a service failure alike, so the entered details
                // are stored even when the service returned a code.
                SaveLicense(userinfoparam);
            }
            catch (EllerenException miwsex){
                // Logging exceptions go to the caller unchanged. Any other exception is first
                // shown in an error dialog and then thrown as the logging exception, so callers of
                // Regist must handle both cases.
                throw miwsex;
            }catch (Exception ex) {
                ellerenEx.SetParameter(ex.Message);
                ellerenEx.NtErrOutWithDialog();
                throw ellerenEx;
            }finally {
                ellerenEx.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        /// ローカルResourceへ保存
        /// 
        /// 請求の場合はSaveLicenseで登録する
        /// </summary>
        /// <param name="param"></param>
        public void Save(UserInfoParam param){
            // A null param is ignored. Otherwise the values are coded into the shared resource
            // properties.
            if (param == null) {
                return;
            }
            SaveLicense(param);
        }

        /// <summary>
        /// ローカルへライセンス情報を保存
        /// </summary>
        /// <param name="param"></param>
        private void SaveLicense(UserInfoParam param){
            // This method has no try/catch. A failure in CodeString reaches Save's caller
            // directly, or Regist's handlers when the call comes from Regist.
            if (param == null) {
                return;
            }

            //ユーザーID
            string userId;
            // Each field is coded with CODE_FLG3_PARAM, the same flag that Create decodes with,
            // and written to its property. SerialKey is not stored here, and MailAddress is stored
            // even though Create does not read it.
            CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, param.UserId, out userId);
            PropResource.propCopyCat.propUserid = userId;

            //メールアドレス
            string mailaddress;
            CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, param.MailAddress, out mailaddress);
            PropResource.propCopyCat.propMailAddress = mailaddress;

            //企業名
            string company;
            CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, param.CompanyName, out company);
            PropResource.propCopyCat.propComapanyName = company;

            //部署
            string division;
            CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, param.DivisionName, out division);
            PropResource.propCopyCat.propDivisionName = division;

            //住所
            string address;
            CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, param.Address, out address);
            PropResource.propCopyCat.propAddress = address;

            //印刷機
            string prnplotter;
            CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, param.PrinterProtter, out prnplotter);
            PropResource.propCopyCat.propPrnPlotter = prnplotter;
        }

        /// <summary>
        /// メールアドレスの形式をチェック
        /// </summary>
        /// <param name="mailaddress"></param>
        /// <returns></returns>
        private bool isValidMailAddress(String mailaddress){

            bool is_valid = false;
            EllerenException miwsex = new EllerenException(i_className + "(isValidMailAddress)");

            try{
                // As in HandleAnyUserInfo, containing "@" is enough. A null argument is caught,
                // reported as an error dialog, and gives false.
                is_valid = mailaddress.Contains("@");

            }
            catch (EllerenException ellerenEx){
                ellerenEx.NtOutwithMode();
                
            }catch (Exception ex) {
                miwsex.SetParameter(ex.Message);
                miwsex.NtErrOutWithDialog();

            }finally {
                miwsex.NtLogOut(1, "End <---");
            }

            return is_valid;
        }

    }
}
