/*
 * Controls the user-information page of the license wizard. createPanelPage builds the panel.
 * initPanelPage fills in a stored serial key, optional defaults from an IFHandleUserInfo handler,
 * and localized captions. Privacy agree and disagree events turn the Next button on and off. When
 * Next is pressed, postProcessing runs checkUserInfo, which copies the inputs into
 * ActionInfoLicense, checks the serial key through the native DLL, and lets the handler validate
 * and reformat the values. It sets page 11 as the next page on success, or this page (10) to stay.
 * Every method logs start and end through a MiwsException and turns failures into a false return.
 */
using System;
using NorreRa.Properties.Resource;
using NorreRa.NtComDll;
using NorreRa.Network.WinNetworkCtrl;
using NorreRa.ComConst;
using ComConst = NorreRa.ComConst;
using NorreRa.MiwsExcept;
using NorreRa.Localize;
using static BelroRa.InstanceMainForm;
using NorreRa.Code;			// LIs040_012 2012-08-29 Add.

using System.Text.RegularExpressions;			//LIs040_012 2012-08-20 Add
using System.Text;						//LIs040_012 2012-08-20 Add

namespace TelriVik.License
{
	internal class WzdCtrlUserInfo : BelroRa.AbWzdCtrl
	{
							    		//LIs040_012 2012-08-20 Mod-->
		private IFHandleUserInfo i_userinfo = null;
	                                            //<--LIs040_012 2012-08-20 Mod.
		private string i_className = "WzdCtrlUserInfo";

		/// <summary> 
		/// コンストラクタ 
		/// </summary> 
		//LIs040_012 2012-08-20 Mod-->
		public WzdCtrlUserInfo(IFHandleUserInfo handleuserinfo)
		{
			// Page number 10 is also used by checkUserInfo as the next-page target when input is
			// rejected, which keeps the user on this page.
			this.wzdPnlPangeNextNo		= 2;
			this.wzdPnlPageNo			= 10;
			this.isBackground			= false;
			this.isLastPanel			= false;
			// Next starts disabled; only the privacy-agree event in GenerateEvent enables it.
			this.isNextButton			= false;									// LIX040_012 2012-08-20 Add
			this.isBackButton			= true;
			this.isCancelButton			= true;
			this.isNextBtnVisible		= true;
			this.isBackBtnVisible		= true;
			this.isCancelBtnVisible		= true;
			this.nameNextButton			= NorreRa.Localize.PropLocalize.propLiteral.getString("btnNext");
			this.nameBackButton			= NorreRa.Localize.PropLocalize.propLiteral.getString("btnBack");
			this.nameCancelButton		= NorreRa.Localize.PropLocalize.propLiteral.getString("btnCancel");

			//2012-07-10. LIs040_006. Start.
			this.isDisplayBackCtrl		= true;
			//2012-07-10. LIs040_006. End.
			i_userinfo = handleuserinfo;
		}
		//<--LIs040_012 2012-08-20 Mod.

		/// <summary>
		/// メインフォームに表示するパネルコントロールを生成する抽象メソッド
		/// </summary>
		/// <returns></returns>
		protected override bool createPanelPage()
		{
			//メソッド完了
			bool returnValue = false;

			//アプリケーション例外オブジェクトを生成する
			MiwsException objMiwsExcept = new MiwsException(i_className + "(createPanelPage)");
			// objUserControl must be created here, because initPanelPage and checkUserInfo cast it
			// to WzdPanelPageUserInfo.
			try
			{
				objMiwsExcept.NtLogOut(1,"Start--->");

				//userInfoパネルコントロールクラスのオブジェクトを生成する
				this.objUserControl = new WzdPanelPageUserInfo();

				//メソッド完了
				returnValue = true;
			}
			catch (MiwsException objMiwsExcept2)
			{
				objMiwsExcept2.NtOutwithMode();
			}
			catch( System.Exception ex )
			{
				// Other exceptions are wrapped into the MiwsException and shown as an error
				// dialog; the method then returns false.
				objMiwsExcept.SetParameter(ex.Message);
				objMiwsExcept.NtErrOutWithDialog();
			}
			finally
			{
				objMiwsExcept.NtLogOut(1,"End <---");
			}
			return returnValue;
		}

		/// <summary>
		/// メインフォームに表示するパネルコントロールを初期化する抽象メソッド
		/// </summary>
		/// <returns></returns>
		protected override bool initPanelPage()
		{
			//メソッド完了
			bool returnValue = false;
			string strInput;			// LIS_012 2014_02_17 Add.
			string[] arrInputSerialkey;	// LIS_012 2014_02_17 Add.
			WzdPanelPageUserInfo objPnlUserInfo = null;

			//アプリケーション例外オブジェクトを生成する
			MiwsException objMiwsExcept = new MiwsException(i_className + "(initPanelPage)");
			try
			{
				objMiwsExcept.NtLogOut(1,"Start--->");

				//パネルコントロールを取得する
				((WzdPanelPageUserInfo)this.objUserControl).setWzdCtrlInstance(this);

				// ---LIS_012 2014_02_17 Start.試用のOKボタンが有効になっていない場合の対処。
				if(PropResource.propCopyCat.propSerialKey != PropResource.propResourceDef.propSerialKey)
				// ---LIS_012 2014_02_17 End.
				{
					// ---LIS_012 2014_02_17 Start.
					CodeCtrl.CodeString(false, ComConst.AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propSerialKey, out strInput);
					// Runs only when the stored serial key differs from the resource default.
					// CodeCtrl.CodeString converts it with CODE_FLG3_PARAM, and the result is
					// split on hyphens into the panel's key fields, e.g. "AAAA-BBBB-CCCC" gives
					// three entries.
					arrInputSerialkey = strInput.Split('-');
					((WzdPanelPageUserInfo)objUserControl).setInputSerialkey(arrInputSerialkey);
					// ---LIS_012 2014_02_17 End.
				}

				// Without a handler the user fields keep the panel's own defaults. With one,
				// Create fills a UserInfoParam whose values are copied into the inputs.
				if( i_userinfo != null )
				{
					UserInfoParam objUserInfoParam = new UserInfoParam();
					i_userinfo.Create(objUserInfoParam);

					((WzdPanelPageUserInfo)objUserControl).setInputUserID(objUserInfoParam.UserId);
					((WzdPanelPageUserInfo)objUserControl).setInputCompanyName(objUserInfoParam.CompanyName);
					((WzdPanelPageUserInfo)objUserControl).setInputDivisionName(objUserInfoParam.DivisionName);
					((WzdPanelPageUserInfo)objUserControl).setInputAddress(objUserInfoParam.Address);
					((WzdPanelPageUserInfo)objUserControl).serInputPrinterPlotter(objUserInfoParam.PrinterProtter);
				}

				objPnlUserInfo = (WzdPanelPageUserInfo)objUserControl;
				//ラベルのテキストを変更する
				objPnlUserInfo.localizeLbUserInfoCaption(NorreRa.Localize.PropLocalize.propLiteral.getString("AUTH_UserInfoCaption"));
				objPnlUserInfo.localizeLbSerialkey(NorreRa.Localize.PropLocalize.propLiteral.getString("AUTH_Serialkey"));
				// The user ID label joins two literals, e.g. "User ID(Mail address)", because the
				// user ID is also stored as the mail address.
				objPnlUserInfo.localizeLbUserid(NorreRa.Localize.PropLocalize.propLiteral.getString("AUTH_UserID")+
					"("+NorreRa.Localize.PropLocalize.propLiteral.getString("AUTH_MailAddress")+")");
				objPnlUserInfo.localizeLbCompanyname(NorreRa.Localize.PropLocalize.propLiteral.getString("AUTH_CompanyName"));
				objPnlUserInfo.localizeLbDivisionname(NorreRa.Localize.PropLocalize.propLiteral.getString("AUTH_DivisionName"));
				objPnlUserInfo.localizeLbAddress(NorreRa.Localize.PropLocalize.propLiteral.getString("AUTH_Address"));
				objPnlUserInfo.localizeLbPrinterPlotter(NorreRa.Localize.PropLocalize.propLiteral.getString("AUTH_PrnPlotter"));
				// The AUTH_PrnPlotterRep template gets the short name as {0} and the major version
				// as {1}.
				objPnlUserInfo.localizeLbPrinterPlotterRep(String.Format(NorreRa.Localize.PropLocalize.propLiteral.getString("AUTH_PrnPlotterRep"),
					NorreRa.Localize.PropLocalize.propLiteral.getString("RLPShortName"),
					NorreRa.Localize.PropLocalize.propLiteral.getString("RLPMajorVersion")));
				//チェックボックスのテキストを変更する
				objPnlUserInfo.localizeChkbxPrivacy(NorreRa.Localize.PropLocalize.propLiteral.getString("AUTH_Privacy"));
				objPnlUserInfo.localizeLnklbPrivacy(NorreRa.Localize.PropLocalize.propLiteral.getString("AUTH_PrivacyLink"));
				//メソッド完了
				returnValue = true;
			}
			catch (MiwsException objMiwsExcept2)
			{
				objMiwsExcept2.NtOutwithMode();
			}
			catch( System.Exception ex )
			{
				objMiwsExcept.SetParameter(ex.Message);
				objMiwsExcept.NtErrOutWithDialog();
			}
			finally
			{
				objMiwsExcept.NtLogOut(1,"End <---");
			}
			return returnValue;
		}

		/// <summary> 
		/// イベントが起動した場合の処理
		/// </summary>
		/// <param name="eventID">イベントを発生させたブロックのID</param>
		/// <param name="sender">イベントを発生させたオブジェクト</param>
		/// <param name="e">イベント情報</param>
		public override void GenerateEvent(int eventID, object sender, System.EventArgs e)
		{
			// Only the three privacy event IDs are handled; any other ID is ignored.
			if ( eventID == WzdPanelPageUserInfo.EVENTID_VIEW_PRIVACY )
			{
				this.viewPrivacy();
			}
			else if ( eventID == WzdPanelPageUserInfo.EVENTID_AGREE_PRIVACY )
			{
				// Agreeing enables Next and disagreeing disables it, so the page can only be left
				// forward after agreeing.
				this.updateMainFormNextBtn(true);
			}
			else if ( eventID == WzdPanelPageUserInfo.EVENTID_DISAGREE_PRIVACY )
			{
				this.updateMainFormNextBtn(false);
			}
		}

		/// <summary>
		/// 次ボタンを押して異なるパネルページに移動する場合に呼び出される、パネルページ切り替え前処理関数
		/// </summary>
		/// <returns>true:パネルページ切り替え</returns>
		public override bool postProcessing()
		{
			bool returnValue = false;

			// true lets the wizard switch to propNextPanelPageNo; false keeps the current page.
			returnValue = this.checkUserInfo();
			return returnValue;
		}

		/// <summary>
		/// 入力された情報の正当性チェックを行う
		/// </summary>
		/// <returns></returns>
		private bool checkUserInfo()
		{
			bool returnValue = true;
			string serialkey		= "";
			string userId			= "";
			string companyName		= "";
			string divisionName		= "";
			string address			= "";
			string printerprotter	= "";
			int iCheckSerialkey		= 0;
			string errmsg;

			MiwsException objMiwsExcept = new MiwsException(i_className + "(checkUserInfo)");
			try
			{
				objMiwsExcept.NtLogOut(1,"Start--->");

				//入力内容を取得する
				serialkey		= ((WzdPanelPageUserInfo)this.objUserControl).getInputSerialkey();
				// Each input is written to the ActionInfoLicense singleton before validation. The
				// user ID is stored as both propUserID and propMailAddress.
				ActionInfoLicense.Instance.Serialkey = serialkey;
				userId			= ((WzdPanelPageUserInfo)this.objUserControl).getInputUserID();
				ActionInfoLicense.Instance.propUserID = userId;
				ActionInfoLicense.Instance.propMailAddress = userId;
				companyName		= ((WzdPanelPageUserInfo)this.objUserControl).getInputCompanyName();
				ActionInfoLicense.Instance.propCompanyName = companyName;
				divisionName	= ((WzdPanelPageUserInfo)this.objUserControl).getInputDivisionName();
				ActionInfoLicense.Instance.propDivisionName = divisionName;
				address			= ((WzdPanelPageUserInfo)this.objUserControl).getInputAddress();
				ActionInfoLicense.Instance.propAddress = address;
				printerprotter	= ((WzdPanelPageUserInfo)this.objUserControl).getInputPrinterPlotter();
				ActionInfoLicense.Instance.propPrnPlotter = printerprotter;

				// Default result is a normal finish with page 11 next. The rejection paths below
				// overwrite both values.
				ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_NORMAL;
				this.propNextPanelPageNo = 11;

				//シリアルキーの妥当性チェック
				if ( NtComDllCtrl.CheckSerialkey(serialkey, ref iCheckSerialkey) == ComConst.AbComConst.NT_FAILED )
				{
					ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
					errmsg = String.Format("Error Check serialkey. [{0}]", serialkey);
					objMiwsExcept.SetParameter(MiwsException.OUT_MODE_ERROUT, errmsg);
					throw( objMiwsExcept );
				}
				if( iCheckSerialkey == 0 )
				{
					ActionInfoLicense.Instance.Serialkey = "";
					ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_RESETTING;
					this.propNextPanelPageNo = this.wzdPnlPageNo;
					objMiwsExcept.SetParameter(MiwsException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WLISE:008"));
					throw(objMiwsExcept);
				}

				// If IsCorrect fails, resetting mode and page 10 are set but returnValue stays
				// true, so the wizard switches to this same page. If it passes, Format may rewrite
				// the values, and all of them are copied back into the singleton.
				if( i_userinfo != null )
				{
					UserInfoParam objUserInfoParam = new UserInfoParam();
					objUserInfoParam.SerialKey = ActionInfoLicense.Instance.Serialkey;
					objUserInfoParam.Address = ActionInfoLicense.Instance.propAddress;
					objUserInfoParam.CompanyName = ActionInfoLicense.Instance.propCompanyName;
					objUserInfoParam.DivisionName = ActionInfoLicense.Instance.propDivisionName;
					objUserInfoParam.MailAddress = ActionInfoLicense.Instance.propMailAddress;
					objUserInfoParam.PrinterProtter = ActionInfoLicense.Instance.propPrnPlotter;
					objUserInfoParam.UserId = ActionInfoLicense.Instance.propUserID;
					
					if ( !i_userinfo.IsCorrect(objUserInfoParam) )
					{
						ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_RESETTING;
						this.propNextPanelPageNo = this.wzdPnlPageNo;
					}
					else 
					{
						i_userinfo.Format(objUserInfoParam);
						ActionInfoLicense.Instance.Serialkey = objUserInfoParam.SerialKey; 
						ActionInfoLicense.Instance.propAddress = objUserInfoParam.Address; 
						ActionInfoLicense.Instance.propCompanyName = objUserInfoParam.CompanyName;
						ActionInfoLicense.Instance.propDivisionName = objUserInfoParam.DivisionName;
						ActionInfoLicense.Instance.propMailAddress = objUserInfoParam.MailAddress;
						ActionInfoLicense.Instance.propPrnPlotter = objUserInfoParam.PrinterProtter;	
						ActionInfoLicense.Instance.propUserID = objUserInfoParam.UserId; 
					}
				}
			}
			catch (MiwsException objMiwsExcept2)
			{
				// Both catches return false. This path keeps the FinishPanelPageMode set before
				// the throw (error or resetting); the generic path below forces error mode.
				objMiwsExcept2.NtOutwithMode();
				returnValue = false;
			}
			catch( System.Exception ex )
			{
				ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
				objMiwsExcept.SetParameter(ex.Message);
				objMiwsExcept.NtErrOutWithDialog();
				returnValue = false;
			}
			finally
			{
				objMiwsExcept.NtLogOut(1,"End <---");
			}
			return returnValue;			
		}
		
		/// <summary>
		/// プライバシーポリシーを表示する処理
		/// </summary>
		/// <returns></returns>
		private bool viewPrivacy()
		{
			bool returnValue = true;

			MiwsException objMiwsExcept = new MiwsException(i_className + "(viewPrivacy)");
			try
			{
				// Without a network connection a warning dialog is shown and the privacy URL is
				// not opened.
				if ( WinNetworkCtrl.IsNetworkAvailable() == false )						//LIs040_012 change static.
				{
					objMiwsExcept.SetParameter(MiwsException.OUT_MODE_WARNDIALG,PropLocalize.propMessage.getString("WCOM:003"));
					throw( objMiwsExcept );
				}

				//プライバシーポリシーを表示する
				System.Diagnostics.Process.Start(PropLocalize.propLiteral.getString("URL_ZENRAVIKPrivacy"));
			}
			catch (MiwsException objMiwsExcept2)
			{
				objMiwsExcept2.NtOutwithMode();
				returnValue = false;
			}
			catch( System.Exception ex )
			{
				ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
				objMiwsExcept.SetParameter(ex.Message);
				objMiwsExcept.NtErrOutWithDialog();
				returnValue = false;
			}
			finally
			{
				objMiwsExcept.NtLogOut(1,"End <---");
			}
			return returnValue;			
		}
		
		/// <summary>
		/// wizardの下にある「次へ」ボタンの有効、無効を変更するメソッド
		/// </summary>
		/// <param name="IsEnable">有効無効の判定値（true or false）</param>
		/// <returns></returns>
		private bool updateMainFormNextBtn(bool IsEnable)
		{
			bool returnValue = true;

			MiwsException objMiwsExcept = new MiwsException(i_className + "(updateMainFormNextBtn)");
			try
			{
				// Sets the inherited Next flag and then asks the main window to refresh, so the
				// button state changes only after UpdateMainWindow.
				isNextButton = IsEnable;
				WzdMainFormInterrupt.UpdateMainWindow();
			}
			catch (MiwsException objMiwsExcept2)
			{
				objMiwsExcept2.NtOutwithMode();
				returnValue = false;
			}
			catch( System.Exception ex )
			{
				ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
				objMiwsExcept.SetParameter(ex.Message);
				objMiwsExcept.NtErrOutWithDialog();
				returnValue = false;
			}
			finally
			{
				objMiwsExcept.NtLogOut(1,"End <---");
			}
			return returnValue;
		}

		/// <summary>
		/// 半角英数文字列の妥当性確認
		/// </summary>
		/// <param name="str">確認する文字列</param>
		/// <returns>確認結果</returns>
		private bool checkRegex_HalfAlphanumeric(String str)
		{
			Regex rgx = null;
			char[] arrStr = null;
			bool returnValue = true;
			int charLen = 0;
			int byteLen = 0;

			MiwsException objMiwsExcept = new MiwsException(i_className + "(checkRegex_HalfAlphanumeric)");
			try
			{
				// Each character must be one UTF-8 byte (so ASCII), not a space, and match
				// [0-9a-zA-Z]. The first failure breaks with false: "ab1" gives true, while "a-b"
				// fails at '-'. An empty string skips the loop and returns true. A null string
				// throws, and the generic catch returns false and sets error mode.
				rgx = new Regex("^[0-9a-zA-Z]+$");

				arrStr = new char[str.Length];
				arrStr = str.ToCharArray();

				for( int i=0; i < str.Length; i++)
				{
					charLen = arrStr[i].ToString().Length;
					// A character whose UTF-8 encoding needs more than one byte, such as a
					// full-width letter, makes byteLen greater than charLen and fails the check.
					byteLen = Encoding.GetEncoding("utf-8").GetByteCount(arrStr[i].ToString());

					if( charLen == byteLen && arrStr[i] != ' ' )
					{
						if( rgx.IsMatch(arrStr[i].ToString()) )
						{
							returnValue = true;
						}
						else
						{
							returnValue = false;
							break;
						}
					}
					else
					{
						returnValue = false;
						break;
					}
				}
			}
			catch (MiwsException objMiwsExcept2)
			{
				objMiwsExcept2.NtOutwithMode();
				returnValue = false;
			}
			catch( System.Exception ex )
			{
				ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
				objMiwsExcept.SetParameter(ex.Message);
				objMiwsExcept.NtErrOutWithDialog();
				returnValue = false;
			}
			finally
			{
				objMiwsExcept.NtLogOut(1,"End <---");
			}
			return returnValue;
		}		
	}
}
