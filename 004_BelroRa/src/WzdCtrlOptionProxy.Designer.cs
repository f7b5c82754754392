namespace BelroRa
{

    /// <summary>
    /// 数値のみのTextbox
    /// </summary>
    /// <since> Ver.6.1.0 </since>
    public class tbxNumOnly : System.Windows.Forms.TextBox
    {

        /// <summary>
        /// 貼り付けモード
        /// </summary>
        private const System.Windows.Forms.Keys PasteKEY = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V;

        /// <summary>
        /// 最大値桁数記憶用
        /// </summary>
        private int maxDigits;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <since> Ver.6.1.0 </since>
        public tbxNumOnly()
        {
            // 右クリックはなし
            this.ContextMenu = new System.Windows.Forms.ContextMenu();

            // イベント設定
            this.KeyPress += XKeyPress;

            // 桁数初期値
            this.maxDigits = 9;
        }

        /// <summary>
        /// キー押下時の処理
        /// </summary>
        /// <param name="sender"> 送信元の Textbox </param>
        /// <param name="e"> イベント </param>
        /// <since> Ver.6.1.0 </since>
        private void XKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // 0～9以外の入力値チェック
            if ((e.KeyChar < '0' || e.KeyChar > '9'))
            {
                // バックスペース以外は無効にする
                if (e.KeyChar != '\b')
                {
                    e.Handled = true;
                    return;
                }
            }

            // バックスペースクリア以外で、桁数判定
            if (e.KeyChar != '\b' && this.Text.Length >= this.maxDigits)
            {
                // 最大値桁数以降入力を無効にする
                e.Handled = true;
            }
        }

        /// <summary>
        /// 貼り付けチェック
        /// </summary>
        /// <param name="msg"> メッセージ </param>
        /// <param name="keyData"> キー押下情報 </param>
        /// <since> Ver.6.1.0 </since>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // 貼り付けキー(Ctrl+V、Shift+Insert)であればtrue
            if (keyData == PasteKEY || keyData == (System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Insert))
            {
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
    }

    public class WzdCtrlOptionProxy : AbWzdCtrl
    {

        //*******************************
        //   表示モード
        //*******************************
        public enum wzCreateMode
        {
            /// <summary>
            /// デフォルト(ライセンス認証レイアウト)
            /// </summary>
            /// <since> Ver.6.0.5 </since>
            def = 0,

            /// <summary>
            /// 認証ライセンス生成
            /// </summary>
            /// <since> Ver.6.0.5 </since>
            authlicense,

            /// <summary>
            /// 認証解除ライセンス生成
            /// </summary>
            /// <since> Ver.6.0.5 </since>
            canlicense,

            /// <summary>
            /// プログラム配布
            /// </summary>
            /// <since> Ver.6.0.5 </since>
            program,

            /// <summary>
            /// プロファイル配布
            /// </summary>
            /// <since> Ver.6.0.5 </since>
            profile,

            /// <summary>
            /// ファームウェア配布
            /// </summary>
            /// <since> Ver.6.0.5 </since>
            firmware,

        };



        //*******************************
        //   データメンバ
        //*******************************
        private string CLASSNAME;

        //
        private bool fOK;

        // 表示モード
        private int Mode;





        //********************************************
        //
        //   メソッド
        //
        //********************************************
        


        //---------------------------------
        //
        //     コンストラクタ
        //
        //---------------------------------
        #region    コンストラクタ

            //*********************************
            //   ConstructerPublic
            //   処理：コンストラクタ
            //*********************************
            public WzdCtrlOptionProxy()
            {
                this.CLASSNAME = "WzdCtrlOptionProxy";

                this.Next_BackPageNo = 0;
                this.MyselfPageNo = 0;
                this.NotUseBrLicInfo = false;
                this.NotUseUpdInfo = false;
                this.NotUseDefaultDir = false;
                this.NotUseRevInfo = false;
                this.NotUseSelectDir = false;
                this.NotUseSelectFile = false;
                this.WzdLocalFlag = false;
                this.WzdLibOnlyMode = false;
                this.ButtonNextName = NorreRa.Localize.PropLocalize.propLiteral.getString("NEXT");
                this.ButtonBackName = NorreRa.Localize.PropLocalize.propLiteral.getString("BACK");
                this.ButtonCancelName = NorreRa.Localize.PropLocalize.propLiteral.getString("CANCEL");
                this.flgIndependentWindows = false;
                this.fOK = false;

                this.Mode = 0;
            }

            //*********************************
            //   Constructer
            //   処理：コンストラクタ
            //   引数：
            //        int  createMode  表示モード
            //*********************************
            public WzdCtrlOptionProxy(int createMode)
            {
                this.CLASSNAME = "WzdCtrlOptionProxy";

                this.Next_BackPageNo = 0;
                this.MyselfPageNo = 0;
                this.NotUseBrLicInfo = false;
                this.NotUseUpdInfo = false;
                this.NotUseDefaultDir = false;
                this.NotUseRevInfo = false;
                this.NotUseSelectDir = false;
                this.NotUseSelectFile = false;
                this.WzdLocalFlag = false;
                this.WzdLibOnlyMode = false;
                this.ButtonNextName = NorreRa.Localize.PropLocalize.propLiteral.getString("NEXT");
                this.ButtonBackName = NorreRa.Localize.PropLocalize.propLiteral.getString("BACK");
                this.ButtonCancelName = NorreRa.Localize.PropLocalize.propLiteral.getString("CANCEL");
                this.flgIndependentWindows = false;
                this.fOK = false;

                this.Mode = createMode;
            }

        #endregion /* コンストラクタ */






        //---------------------------------
        //
        //     セッター
        //
        //---------------------------------
        #region    セッター


            //*************************************
            //   setPageNo
            //      ページ番号設定
            //*************************************
            //      argu
            //        自ページ番号
            //        次ページ番号
            //*************************************
            public void setPageNo(int myselfNo, int next_backNo)
            {
                this.MyselfPageNo = myselfNo;
                this.Next_BackPageNo = next_backNo;

                return;

            } /* public void setPageNo(int myselfNo) */



        #endregion /* セッター */


        //---------------------------------
        //
        //     処理メソッド
        //
        //---------------------------------
        #region    処理メソッド


            //*************************L
            //  wzdCreatePanel
            //    インスタンスの生成
            //*************************L
            protected override bool createPanelPage()
            {
                //************************
                //  返り値
                //************************
                bool fRet = false;

                WzdPanelPageOptProxy page = null;



                //************************
                //  メンバ取得
                //************************
                NorreRa.MiwsExcept.MiwsException miwsException = new NorreRa.MiwsExcept.MiwsException((this.CLASSNAME + "::" + "wzdCreatePanel"));



                try
                {



                    //************************
                    //  ログ記録
                    //************************
                    miwsException.NtLogOut(1, "START");




                    //************************
                    //  インスタンスの生成
                    //************************
                    base.WzdPagePanel = new WzdPanelPageOptProxy(Mode);




                    //******************************************
                    //  WzdCtrlの情報を設定
                    //******************************************
                    page = (WzdPanelPageOptProxy)base.WzdPagePanel;
                    page.setWzdCtrlInstance(this);




                    //************************
                    //  返り値
                    //************************
                    fRet = true;




                } /* try */
                catch (NorreRa.MiwsExcept.MiwsException miwse)
                {
                    miwse.NtOutwithMode();         /* ログを記録し,モードに応じて処理を行う            */


                } /* catch (NorreRa.MiwsExcept.MiwsException miwse) */
                catch (System.Exception e)
                {
                    miwsException.SetParameter(e.Message);
                    miwsException.NtErrOutWithDialog();    /* ログを記録し,モードに応じて処理を行う            */


                } /* catch (Exception) */
                finally
                {


                    //************************
                    //  ログ記録
                    //************************
                    miwsException.NtLogOut(1, "END");


                } /* finally */



                return (fRet);


            } /* protected bool wzdCreatePanel() */



            //*************************
            //  wzdLocalize
            //    パネル表示用文字列を
            //    取得する.
            //*************************
            protected override bool initPanelPage()
            {
                //************************
                //  返り値
                //************************
                bool fRet = false;

                WzdPanelPageOptProxy page = null;

                //************************
                //  メンバ取得
                //************************
                NorreRa.MiwsExcept.MiwsException miwsException = new NorreRa.MiwsExcept.MiwsException((this.CLASSNAME + "::" + "wzdLocalize"));


                try
                {



                    //************************
                    //  ログ記録
                    //************************
                    miwsException.NtLogOut(1, "START");


                    //********************************
                    //   パネルを取得する
                    //********************************
                    page = (WzdPanelPageOptProxy)base.WzdPagePanel;


                    //********************************
                    //   プロキシ設定の表示設定
                    //********************************
                    page.localizeGrpProxyServer(NorreRa.Localize.PropLocalize.propLiteral.getString("grpProxyServer"));
                    page.localizeRbtnUse(NorreRa.Localize.PropLocalize.propLiteral.getString("rbtnUse"));
                    page.localizeRbtnUnUse(NorreRa.Localize.PropLocalize.propLiteral.getString("rbtnNotUse"));
                    page.localizeLbAddress(NorreRa.Localize.PropLocalize.propLiteral.getString("lbAddress"));
                    page.localizeLbPortNo(NorreRa.Localize.PropLocalize.propLiteral.getString("lbPortNo"));
                    page.localizeCbxAccount(NorreRa.Localize.PropLocalize.propLiteral.getString("cbxAccount"));
                    page.localizeLbUserName(NorreRa.Localize.PropLocalize.propLiteral.getString("lbUserName"));
                    page.localizeLbPasswd(NorreRa.Localize.PropLocalize.propLiteral.getString("lbPassword"));


					    //********************************
					    //   Buttonの表示設定
					    //********************************
					    page.localizeBtnOK(NorreRa.Localize.PropLocalize.propLiteral.getString("gAppBtn_Ok"));
					    page.localizeBtnCancel(NorreRa.Localize.PropLocalize.propLiteral.getString("CANCEL"));


					    //********************************
					    //  返り値
					    //********************************
					    fRet = true;


				    } /* try */
				    catch (NorreRa.MiwsExcept.MiwsException miwse)
				    {
					    miwse.NtOutwithMode();         /* ログを記録し,モードに応じて処理を行う            */


				    } /* catch (NorreRa.MiwsExcept.MiwsException miwse) */
				    catch (System.Exception e)
				    {
					    miwsException.SetParameter(e.Message);
					    miwsException.NtErrOutWithDialog();    /* ログを記録し,モードに応じて処理を行う            */


				    } /* catch (Exception e) */
				    finally
				    {


					    //************************
					    //  ログ記録
					    //************************
					    miwsException.NtLogOut(1, "END");


				    } /* finally */





				    return (fRet);


			    } /* protected override bool wzdLocalize() */







                //*************************
                //  preProcessing
                //      処理前設定
                //*************************
                public override bool preProcessing()
                {
                    //************************
                    //  返り値
                    //************************
                    bool fRet = false;


                    WzdPanelPageOptProxy page = null;


                    //************************
                    //  メンバ取得
                    //************************
                    NorreRa.MiwsExcept.MiwsException miwsException = new NorreRa.MiwsExcept.MiwsException((this.CLASSNAME + "::" + "preProcessing"));


                    try
                    {


                        //************************
                        //  ログ記録
                        //************************
                        miwsException.NtLogOut(1, "START");


                        //********************************
                        //  現在のプロキシ設定を
                        //  パネルに設定する
                        //********************************
                        page = (WzdPanelPageOptProxy)base.WzdPagePanel;

                        page.ProxyUse   = NorreRa.Initialize.InitData.Instance.ParamProxyInstance.propUse;
                        page.AccountUse = NorreRa.Initialize.InitData.Instance.ParamProxyInstance.propAccount;
                        page.IpAddress  = NorreRa.Initialize.InitData.Instance.ParamProxyInstance.propAddress;
                        page.PortNumber = NorreRa.Initialize.InitData.Instance.ParamProxyInstance.propPortNumber;
                        page.UserName   = NorreRa.Initialize.InitData.Instance.ParamProxyInstance.propUser;
                        page.Password   = NorreRa.Initialize.InitData.Instance.ParamProxyInstance.propPassword;


                        //************************
                        //  返り値
                        //************************
                        fRet = true;


                    } /* try */
                    catch (NorreRa.MiwsExcept.MiwsException miwse)
                    {
                        miwse.NtOutwithMode();         /* ログを記録し,モードに応じて処理を行う            */


                    } /* catch (NorreRa.MiwsExcept.MiwsException miwse) */
                    catch (System.Exception e)
                    {
                        miwsException.SetParameter(e.Message);
                        miwsException.NtErrOutWithDialog();    /* ログを記録し,モードに応じて処理を行う            */


                    } /* catch (Exception) */
                    finally
                    {


                        //************************
                        //  ログ記録
                        //************************
                        miwsException.NtLogOut(1, "END");


                    } /* finally */



                    return (fRet);


                } /* public virtual bool preProcessing() */



                //*************************
                //  postProcessing
                //      処理
                //      終了処理
                //*************************
                public override bool postProcessing()
                {
                    //************************
                    //  返り値
                    //************************
                    bool fRet = false;


                    WzdPanelPageOptProxy page = null;
                    NorreRa.XmlParam.AbXmlParam xSetting = null;




                    //************************
                    //  メンバ取得
                    //************************
                    NorreRa.MiwsExcept.MiwsException miwsException = new NorreRa.MiwsExcept.MiwsException((this.CLASSNAME + "::" + "postProcessing"));


                    try
                    {


                        //************************
                        //  ログ記録
                        //************************
                        miwsException.NtLogOut(1, "START");




                        //************************
                        //   OKで終了したら
                        //   現環境を書込む
                        //************************
                        if (fOK == true)
                        {
                            //***************************
                            //  プロキシ設定を更新
                            //***************************
                            page = (WzdPanelPageOptProxy)base.WzdPagePanel;
                            NorreRa.Initialize.InitData.Instance.ParamProxyInstance.propUse        = page.ProxyUse;
                            NorreRa.Initialize.InitData.Instance.ParamProxyInstance.propAccount    = page.AccountUse;
                            NorreRa.Initialize.InitData.Instance.ParamProxyInstance.propAddress    = page.IpAddress;
                            NorreRa.Initialize.InitData.Instance.ParamProxyInstance.propPortNumber = page.PortNumber;
                            NorreRa.Initialize.InitData.Instance.ParamProxyInstance.propUser       = page.UserName;
                            NorreRa.Initialize.InitData.Instance.ParamProxyInstance.propPassword   = page.Password;

                            xSetting = NorreRa.Initialize.InitData.Instance.ParamProxyInstance;
                            NorreRa.Initialize.InitData.Instance.XmlParmIOInstance.SaveXmlParam(xSetting, true);
                        }


                        //************************
                        //  返り値
                        //************************
                        fRet = true;


	} /* try */
	catch (NorreRa.MiwsExcept.MiwsException miwse)
	{
		miwse.NtOutwithMode();         /* ログを記録し,モードに応じて処理を行う            */


	} /* catch (NorreRa.MiwsExcept.MiwsException miwse) */
	catch (System.Exception e)
	{
		miwsException.SetParameter(e.Message);
		miwsException.NtErrOutWithDialog();    /* ログを記録し,モードに応じて処理を行う            */


	} /* catch (Exception e) */
	finally
	{


		//************************
		//  ログ記録
		//************************
		miwsException.NtLogOut(1, "END");


	} /* finally */




	return (fRet);


} /* public virtual bool postProcessing() */




//*************************
//  GenerateEvent
//*************************
//  目的
//    イベント発生
//*************************
//  引数
//    int    eventID   イベントID
//    object sender    発生元オブジェクト
//    *ARGS  e         イベント情報
//*************************
public override void GenerateEvent(int eventID, object sender, System.EventArgs e)
{
	//************************
	//  メンバ取得
	//************************
	NorreRa.MiwsExcept.MiwsException miwsException = new NorreRa.MiwsExcept.MiwsException((this.CLASSNAME + "::" + "GenerateEvent"));




	try
	{



		//************************
		//  ログ記録
		//************************
		miwsException.NtLogOut(1, "START");



		//************************
		//  ID毎に処理を分岐する
		//************************
		if (eventID == WzdPanelPageOptProxy.EVENTID_CLICK_BTN_OK)
		{
			//********************************
			//   OKで終了した
			//********************************
			fOK = true;

			InstanceMainForm.WzdMainFormInterrupt.doNextEvent();

		}


		else if (eventID == WzdPanelPageOptProxy.EVENTID_CLICK_BTN_CANCEL)
		{
			//********************************
			//   Cancelで終了した
			//********************************
			fOK = false;

			InstanceMainForm.WzdMainFormInterrupt.doNextEvent();

		}



	} /* try */
	catch (NorreRa.MiwsExcept.MiwsException miwse)
	{
		miwse.NtOutwithMode();         /* ログを記録し,モードに応じて処理を行う            */


	} /* catch (NorreRa.MiwsExcept.MiwsException miwse) */
	catch (System.Exception ex)
	{
		miwsException.SetParameter(ex.Message);
		miwsException.NtErrOutWithDialog();    /* ログを記録し,モードに応じて処理を行う            */


	} /* catch (Exception ex) */
	finally
	{


		//************************
		//  ログ記録
		//************************
		miwsException.NtLogOut(1, "END");


	} /* finally */




} /* public virtual void GenerateEvent() */



#endregion /* 処理メソッド */




} /* class WzdCtrlOptionProxy : AbWzdCtrl */

} /* namespace BelroRa */
