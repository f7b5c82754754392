/*
 * Keeps one set of user registration details in a local XML file under the common application data
 * folder, and moves it between that file, a caller's UserInfoParam and a registration web service.
 * LoadLicense and SaveLicense are the only code that touches the file, and both get its location
 * from CreateLicenseFilepath. Format puts the "None" placeholder into empty fields, and Create
 * turns that placeholder back into empty strings after loading, so a value saved after Format
 * comes back as empty rather than as "None". Regist codes every field, calls the service, and
 * writes the file only when the service returns nothing. Failures inside these methods are caught
 * and reported through the logging exception type instead of being thrown back to the caller.
 */
using System;
using System.Linq;
using System.Text;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.ComConst;
using NorreRa.Localize;
using NorreRa.Code;
using System.IO;
using System.Xml;

namespace TelriVik.License
{
    /// <summary>
    /// ユーザー情報を操作
    /// 
    /// ローカルのXmlから取得・設定する
    /// </summary>
    public class HandleAnyUserInfo : IFHandleUserInfo
    {
        #region フィールド

        /// <summary>
        /// Prefix for the context name given to each logging exception, so that log lines show
        /// which method of this class wrote them.
        /// </summary>
        private String i_className = "HandleAnyUserInfo";
        
        /// <summary>
        /// Placeholder that Format writes into empty fields and Create maps back to an empty
        /// string. A field whose real value is the text "None" also comes back from Create as
        /// empty.
        /// </summary>
        private readonly String USERBLANKDATA = "None";

        /// <summary>
        /// Element names of the license XML. SaveLicense writes them under the root element named
        /// by XML_TAG_LISENSEINFO, and LoadLicense matches them by exact, case-sensitive name, so
        /// renaming one here changes the file format for both writing and reading.
        /// </summary>
        private readonly String XML_TAG_LISENSEINFO = "LicenceInfo";
        private readonly String XML_TAG_SERIALKEY = "SerialKey";
        private readonly String XML_TAG_USERID = "UserId";
        private readonly String XML_TAG_COMPANYNAME = "CompanyName";
        private readonly String XML_TAG_DIVISIONNAME = "DivisionName";
        private readonly String XML_TAG_ADDRESS = "Address";
        private readonly String XML_TAG_PRNPROTTER = "PrinterProtter";

        /// <summary>
        /// File name that CreateLicenseFilepath appends to the resolved folder.
        /// </summary>
        private readonly String LicenseFileName = "LicenseInfo.xml";
        
        #endregion

        /// <summary>
        /// Licenseごとに異なるユーザー情報を取得
        /// </summary>
        /// <param name="param"></param>
        public void Create(UserInfoParam param)
        {
            // Created before the try so that the same object serves the logging in finally and
            // carries the message when a non-logging exception is caught.
            EllerenException ellerenEx = new EllerenException(i_className + "(Create)");
            try{
                ellerenEx.NtLogOut(1, "Start--->");
                // A null target means there is nothing to fill. The return still runs through
                // finally, so the End log line is written.
                if(param == null){
                    return;
                }

                // Loads into a fresh object rather than into param. Fields that are absent from
                // the file therefore end up with UserInfoParam's own defaults and overwrite
                // whatever the caller had set, because all seven fields are copied below.
                UserInfoParam userinfoparam = new UserInfoParam();
                LoadLicense(userinfoparam);

                // Undoes the Format placeholder one field at a time. SerialKey is included even
                // though Format never sets it, so a serial key stored literally as "None" is also
                // cleared.
                if(userinfoparam.SerialKey == USERBLANKDATA){
                    userinfoparam.SerialKey = "";
                }
                if(userinfoparam.MailAddress == USERBLANKDATA){
                    userinfoparam.MailAddress = "";
                }
                if(userinfoparam.UserId == USERBLANKDATA){
                    userinfoparam.UserId = "";
                }
                if(userinfoparam.CompanyName == USERBLANKDATA){
                    userinfoparam.CompanyName = "";
                }
                if(userinfoparam.DivisionName == USERBLANKDATA){
                    userinfoparam.DivisionName = "";
                }
                if(userinfoparam.Address == USERBLANKDATA){
                    userinfoparam.Address = "";
                }
                if(userinfoparam.PrinterProtter == USERBLANKDATA){
                    userinfoparam.PrinterProtter = "";
                }

                // After these copies the caller's param mirrors the file, with placeholders
                // removed. MailAddress equals UserId here because LoadLicense fills both from the
                // same element.
                param.SerialKey         = userinfoparam.SerialKey;
                param.MailAddress       = userinfoparam.MailAddress;
                param.UserId            = userinfoparam.UserId;
                param.CompanyName       = userinfoparam.CompanyName;
                param.DivisionName      = userinfoparam.DivisionName;
                param.Address           = userinfoparam.Address;
                param.PrinterProtter    = userinfoparam.PrinterProtter;
            }
            catch (EllerenException miwsex){
                // A logging exception carries its own output mode and is shown as configured. Any
                // other exception is wrapped with its message and shown as an error dialog.
                miwsex.NtOutwithMode();
            }catch (Exception ex) {
                ellerenEx.SetParameter(ex.Message);
                ellerenEx.NtErrOutWithDialog();
            }finally {
                ellerenEx.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        /// ユーザー情報が正当かチェック
        /// 
        /// ライセンスの場合はメールアドレスが入力されている時のみチェック
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool IsCorrect(UserInfoParam param)
        {
            EllerenException ellerenEx    = new EllerenException(i_className + "(IsCorrect)");
            String errorWarningMsg  = "";
            bool isSucess           = false;
            try{
                // A null param counts as incorrect: the method returns false without showing any
                // message.
                if (param == null){
                    return isSucess;
                }

                //メールアドレス
                if (!string.IsNullOrEmpty(param.MailAddress)){
                    // An empty address passes. Only a non-empty one must pass the "@" check.
                    if (!isValidMailAddress(param.MailAddress)){
                        errorWarningMsg = string.Format(((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:014"));
                        ellerenEx.SetParameter(EllerenException.OUT_MODE_WARNDIALG, errorWarningMsg);
                        // Throwing into this method's own catch shows WLISE:014 in warning-dialog
                        // mode and leaves isSucess false, so the caller receives false.
                        throw ellerenEx;
                    }
                }

                // Reached only when no check has thrown.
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
        /// 未入力の項目を空データ文字列で埋めたユーザー情報を作成。
        /// 
        /// すでに入力されていたらそのまま
        /// </summary>
        /// <param name="param"></param>
        public void Format(UserInfoParam param){
            EllerenException ellerenEx = new EllerenException(i_className + "(Format)");

            try{
                if (param == null){
                    return;
                }
                // Each field is replaced only when it is null or empty. For example, CompanyName
                // "" becomes "None" while CompanyName "ABC" stays "ABC". SerialKey is not touched,
                // so an empty serial key is saved as an empty element.
                if (string.IsNullOrEmpty(param.Address)){
                    param.Address = USERBLANKDATA;
                }
                if (string.IsNullOrEmpty(param.CompanyName)){
                    param.CompanyName = USERBLANKDATA;
                }
                if (string.IsNullOrEmpty(param.DivisionName)){
                    param.DivisionName = USERBLANKDATA;
                }
                if (string.IsNullOrEmpty(param.MailAddress)){
                    param.MailAddress = USERBLANKDATA;
                }
                if (string.IsNullOrEmpty(param.PrinterProtter)){
                    param.PrinterProtter = USERBLANKDATA;
                }
                if (string.IsNullOrEmpty(param.UserId)){
                    param.UserId = USERBLANKDATA;
                }
            }
            catch (EllerenException miwsex){
                miwsex.NtOutwithMode();
            }
            catch (Exception ex){
                ellerenEx.SetParameter(ex.Message);
                ellerenEx.NtErrOutWithDialog();
            }
            finally{
                ellerenEx.NtLogOut(1, "End <---");
            }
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
                // Both arguments are needed: the user fields come from userinfoparam and the
                // locale comes from licenseparam.
                if (userinfoparam == null || licenseparam == null){
                    return;
                }

                //WebMethodへ渡すための暗号化をおこなう
                //ロケール
                CodeCtrl cc = new CodeCtrl();
                String locale;
                // The locale gets a single CODE_FLG1_NW pass, whereas each user field below gets
                // two passes.
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, licenseparam.Locale, out locale);

                //シリアル
                String serialkeyxml;
                // Each user field is coded first with CODE_FLG3_PARAM, and that result is coded
                // again with CODE_FLG1_NW. The service receives the second result, so reordering
                // or dropping a pass changes what it gets.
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
                // The boot flag is the fixed text "true" and gets one CODE_FLG1_NW pass.
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, licensebootflagxml, out licensebootflag);

                //Web通信
                String EllerenReturn       = null;
                String ktReturnCode     = null;
                String ktReturnCodeWk   = null;
                String ktOutWk          = null;

                ComWebMethod cwm        = new ComWebMethod();
                // The proxy comes from ComWebMethod. athUserInfo takes the nine coded values in
                // this order and reports back through both its return value and the out parameter.
                miws.miws webservice    = cwm.GetEllerenInstance();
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

                // The call counts as successful only when both results are null. If either one is
                // set, both are decoded with CODE_FLG1_NW, and the decoded return value chooses
                // the message.
                if (EllerenReturn != null || ktReturnCode != null)
                {
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, ktReturnCode, out ktReturnCodeWk);
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, EllerenReturn, out ktOutWk);

                    String warningMsg;
                    // A decoded return value of "A013" selects WLISE:013, and any other decoded
                    // value selects WLISE:007.
                    if(ktOutWk == "A013"){
                        warningMsg = ((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:013");
                    }else{
                        warningMsg = ((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:007");
                    }

                    ellerenEx.SetParameter(EllerenException.OUT_MODE_ERROUT, warningMsg);
                    // Thrown into the catch below, which shows the message in error-output mode.
                    // SaveLicense is skipped, so the file keeps its previous contents.
                    throw ellerenEx;
                }

                // Reached only after both service results came back null, so the file is written
                // only on that path.
                SaveLicense(userinfoparam);
            }
            catch (EllerenException miwsex){
                miwsex.NtOutwithMode();
            }catch (Exception ex) {
                // Any other exception is reported in the same error-output mode as a service
                // rejection, and the file is not written.
                ellerenEx.SetParameter(EllerenException.OUT_MODE_ERROUT, ex.Message);
                ellerenEx.NtOutwithMode();
            }finally {
                ellerenEx.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        /// ローカルXMLへ保存
        /// 
        /// ライセンスの場合はSaveLicenseで登録する
        /// </summary>
        /// <param name="param"></param>
        public void Save(UserInfoParam param){
            // A null param is ignored. Otherwise the whole file is rewritten from param's current
            // values.
            if (param == null) {
                return;
            }
            SaveLicense(param);
        }

        /// <summary>
        /// 空の値でライセンスを保存する。
        /// </summary>
        public void SaveEmpty(){
            // Overwrites the file with the field values of a freshly constructed UserInfoParam,
            // which replaces everything stored before.
            SaveLicense(new UserInfoParam());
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
                // The only rule is that the text contains "@": "a@" passes and "user.example.com"
                // fails. A null argument throws inside the try, is reported as an error dialog,
                // and gives false.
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

        /// <summary>
        /// ローカルXMLから取得
        /// </summary>
        /// <param name="param"></param>
        private void LoadLicense(UserInfoParam param){

            EllerenException miwsex = new EllerenException(i_className + "(Load)");
            
            try{
                miwsex.NtLogOut(1, "Start--->");
                if (param == null){
                    return;
                }
                
                string licensefilepath = CreateLicenseFilepath();
                // When the file does not exist, param is left unchanged and no error is reported.
                if (File.Exists(licensefilepath)){
                    //xmlからライセンス情報を取得する
                    using (XmlReader xr = XmlReader.Create(licensefilepath)) {

                        while (xr.Read()) {
                            if (xr.NodeType == XmlNodeType.Element) {
                                // Only elements inside the root element's subtree are examined,
                                // and any other element names in it are ignored. Each match takes
                                // the element's text through ReadString.
                                if (xr.Name == XML_TAG_LISENSEINFO){
                                    XmlReader xmlreader = xr.ReadSubtree();
                                    while (xmlreader.Read()) {
                                        if (xmlreader.Name == XML_TAG_SERIALKEY){
                                            param.SerialKey = xr.ReadString();
                                        }

                                        // The file has no separate mail element, so the UserId
                                        // element fills both MailAddress and UserId.
                                        if (xmlreader.Name == XML_TAG_USERID){
                                            param.MailAddress = xr.ReadString();
                                            param.UserId = param.MailAddress;
                                        }
                                
                                        if (xmlreader.Name == XML_TAG_COMPANYNAME){
                                            param.CompanyName = xr.ReadString();
                                        }
                                        if (xmlreader.Name == XML_TAG_DIVISIONNAME){
                                            param.DivisionName = xr.ReadString();
                                        }
                                        if (xmlreader.Name == XML_TAG_ADDRESS){
                                            param.Address = xr.ReadString();
                                        }
                                        if (xmlreader.Name == XML_TAG_PRNPROTTER){
                                            param.PrinterProtter = xr.ReadString();
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }catch (EllerenException ellerenEx){
                ellerenEx.NtOutwithMode();
            }catch (Exception ex) {
                miwsex.SetParameter(ex.Message);
                miwsex.NtOutwithMode();
            }finally {
                miwsex.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        /// ローカルXMLへ登録
        /// </summary>
        /// <param name="param"></param>
        private void SaveLicense(UserInfoParam param){
            EllerenException miwsex = new EllerenException(i_className + "(Load)");
            try{
                miwsex.NtLogOut(1, "Start--->");
                if (param == null){
                    return;
                }

                string licensefilepath = CreateLicenseFilepath();
                // XmlTextWriter creates or truncates the file, so the previous contents are
                // replaced in full. If the target folder does not exist, the resulting exception
                // is caught below and shown through the logging exception.
                using (XmlTextWriter xw = new XmlTextWriter(licensefilepath, System.Text.Encoding.UTF8)) {
                    xw.Formatting = Formatting.Indented;
                    // Writes the XML declaration with standalone="yes".
                    xw.WriteStartDocument (true);

                    // Writes six elements under one root. MailAddress is not written; LoadLicense
                    // restores it from UserId.
                    xw.WriteStartElement(XML_TAG_LISENSEINFO);
                    xw.WriteElementString(XML_TAG_ADDRESS, param.Address);
                    xw.WriteElementString(XML_TAG_COMPANYNAME, param.CompanyName);
                    xw.WriteElementString(XML_TAG_DIVISIONNAME, param.DivisionName);
                    xw.WriteElementString(XML_TAG_PRNPROTTER, param.PrinterProtter);
                    xw.WriteElementString(XML_TAG_SERIALKEY, param.SerialKey);
                    xw.WriteElementString(XML_TAG_USERID, param.UserId);
                    xw.WriteEndElement();

                    xw.WriteEndDocument();
                }
            }catch (EllerenException ellerenEx){
                ellerenEx.NtOutwithMode();
            }catch (Exception ex) {
                miwsex.SetParameter(ex.Message);
                miwsex.NtOutwithMode();
            }finally {
                miwsex.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        /// ライセンスファイルパスを返す.
        /// 
        /// \Mimaki\を突っ込んだ値、なければ\Galtenex\を消して突っ込んだ値
        /// </summary>
        /// <returns></returns>
        private String CreateLicenseFilepath(){
            
            // The first candidate is CommonApplicationData, then a fixed subfolder, then
            // InitData's ArgRegRLP, and finally LicenseFileName appended on return.
            string licensefilepath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            licensefilepath += "\\Galtenex\\" + NorreRa.Initialize.InitData.Instance.ArgRegRLP;
            // If that folder is missing, every occurrence of the fixed subfolder name is removed
            // from ArgRegRLP and the path is rebuilt. The rebuilt path is returned without
            // checking that it exists. For example, writing the subfolder name as F, an ArgRegRLP
            // of "F\App" first gives "...\F\F\App"; if that is absent, the fallback gives
            // "...\F\\App".
            if (!Directory.Exists(licensefilepath))
            {
                // Mimakiがすでに含まれていた場合は置き換える
                string chageAppName = NorreRa.Initialize.InitData.Instance.ArgRegRLP;
                chageAppName = chageAppName.Replace("Galtenex", "");
                licensefilepath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\Galtenex\\" + chageAppName;
            }

            return licensefilepath + "\\" + LicenseFileName;
        }
    }
}
