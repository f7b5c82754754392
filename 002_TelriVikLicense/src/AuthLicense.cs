/*
 * Client side of online license checking and activation. CheckLicense asks the web service what
 * kind of license a serial key has, decodes each reply field with CODE_FLG1_NW, maps result codes
 * to ActionInfoLicense flags, and stores fields re-encoded with CODE_FLG3_PARAM in PropResource.
 * It also fills param's LicenseState, SerialkeyExpityDate and BootFlag. Auth activates the key for
 * a PC and records either an OK or an ERR auth mode; it reads param.SerialkeyExpityDate, which
 * CheckLicense fills. Both methods throw when no network is available, return silently on a null
 * param, and pass every failure on to the caller.
 */
using System.Windows.Forms;
using System;

using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.Initialize;
using NorreRa.ComConst;
using NorreRa.Network.WinNetworkCtrl;
using NorreRa.Localize;
using NorreRa.NtComDll;
using NorreRa.Properties.Resource;
using NorreRa.Code;

namespace TelriVik.License
{
/// <summary>
/// Besides the class name that tags log entries it keeps no state; all results go to param,
/// ActionInfoLicense.Instance and PropResource.
/// </summary>
public class AuthLicense: IFAuthLicense
{
	/***********************************/
	/***  private variable           ***/
	/***********************************/
	private string					i_className = "AuthLicense";


	/***********************************/
	/***  public member function     ***/
	/***********************************/

	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="none">none</param>
	/// <returns>none</returns>
	public AuthLicense()
	{

	}

	public void CheckLicense(LicenseParam param)
	{
		string sRet;
		string bootFlgEnc = null;
		string resultEnc = null;
		string messageEnc = null;
		string authFlg = null;
		// Defaults to "0", so a reply without a boot flag takes the error-code path below.
		string bootFlg_nw = "0";
		string errResult = null;
		string errMessage = null;
		string serialOpt = null;
		string expityDateOpt = null;
		string productNo_nw = null;
		string productNoDec = null;
		EllerenException ellerenException = new EllerenException(i_className + "(CheckLicense)");

		try
		{
			ellerenException.NtLogOut(1, "Start--->");

			// The network is checked before param, so a null param still throws when offline.
			if (!WinNetworkCtrl.IsNetworkAvailable())
			{
				ellerenException.SetParameter(EllerenException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WCOM:003"));
				throw ellerenException;
			}

			if (param == null)
			{
				return;
			}

			//Expity
			param.SerialkeyExpityDate = null;

			//ブートフラグ
			param.BootFlag = "0";

			//Web通信処理
			ComWebMethod  webMethod = new ComWebMethod();
			miws.miws objElleren = webMethod.GetEllerenInstance();

			String enc_SerialKey = null;
			CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, param.SerialKey, out enc_SerialKey);

			String enc_Locale = null;
			CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, param.Locale, out enc_Locale);




			// The return value is the encoded auth flag, and every out value is encoded too; a
			// field that comes back null is skipped during decoding and stays null.
			sRet = objElleren.getLicenseKind(enc_SerialKey, enc_Locale, out productNo_nw, out expityDateOpt, out bootFlgEnc, out resultEnc, out messageEnc);

			//解読
			if (bootFlgEnc != null)
			{
				CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, bootFlgEnc, out bootFlg_nw);
			}

			if (productNo_nw != null)
			{
				CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, productNo_nw, out productNoDec);
			}

			if (expityDateOpt != null)
			{
				CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, expityDateOpt, out serialOpt);
			}

			if (resultEnc != null)
			{
				CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, resultEnc, out errResult);
			}

			if (messageEnc != null)
			{
				CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, messageEnc, out errMessage);
			}

			if (sRet != null)
			{
				CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, sRet, out authFlg);
			}
			
			//レスポンスで返ってきたプロダクト番号とシリアルキーの商品コードが異なる場合
			if (productNo_nw != null && param.ProductCode != productNoDec)
			{
				ActionInfoLicense.Instance.IsReInputSerialkey = true;
				ellerenException.SetParameter(EllerenException.OUT_MODE_WARNDIALG,PropLocalize.propMessage.getString("WLISE:010"));
				throw ellerenException;
			}

			// Boot flag "0" routes by error code. B001 forces authFlg to "1" and only warns. B005
			// keeps the service's authFlg. A006 and A001 throw. Any other code, with an extra
			// warning for B004, forces authFlg "1", EXPIRES_TRUE and re-entry of the key.
			if (bootFlg_nw == "0")
			{
				// sRet is reused here only to build the log line written after the branches.
				sRet = errMessage + "[" + errResult + "]";
				
				if (errResult == "B001")
				{
					//ライセンス有効期限切れ戻り
					authFlg = "1";
					ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_TRUE;

					ellerenException.SetParameter(EllerenException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WLISE:005"));
					ellerenException.NtOutwithMode();
				}
				// シリアルキー利用数内（未認証PC類上限到達）
				else if (errResult == "B005")
				{
					ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_FALSE;
					ActionInfoLicense.Instance.IsReInputSerialkey = true;
				}
				//シリアルキーが不適正
				else if (errResult == "A006" || errResult == "A001")
				{
					ActionInfoLicense.Instance.IsReInputSerialkey = true;
					ellerenException.SetParameter(EllerenException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WLISE:011"));
					throw ellerenException;
				}
				else
				{
					// PC利用数上限オーバー時用
					if (errResult == "B004") 
					{
						ellerenException.SetParameter(EllerenException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WLISE:008"));
						ellerenException.NtOutwithMode();
					}

					authFlg = "1";
					ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_TRUE;
					ActionInfoLicense.Instance.IsReInputSerialkey = true;
				}
					ellerenException.NtLogOut(1, sRet);

			}
			else
			{
				// Any boot flag other than "0" counts as not expired.
				ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_TRUE;
			}
				
			//RipVer
			String opRipVersion = null;

			// A null or empty encoding skips the write, leaving the previously stored version in
			// both property sets.
			CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, param.ProductVersion, out opRipVersion);
			if ((opRipVersion != null) && (opRipVersion != ""))
			{
				PropResource.propCopyCat.propRipVersion = opRipVersion;
				PropResource.propRipPrn.propRipVersion = opRipVersion;
			}

			//ProductNo
			CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, productNoDec, out productNo_nw);
			if ((productNo_nw != null) && (productNo_nw != ""))
			{
				PropResource.propCopyCat.propProductNo = productNo_nw;
				PropResource.propRipPrn.propProductNo = productNo_nw;
			}

			//シリアルキー
			String opSerialKey = null;
			CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, param.SerialKey, out opSerialKey);

			if ((opSerialKey != null) && (opSerialKey != ""))
			{
				PropResource.propCopyCat.propSerialKey = opSerialKey;
				PropResource.propRipPrn.propSerialKey = opSerialKey;
			}

			//Locale
			String  opLocale = null;
			CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, param.Locale, out opLocale);

			if ((opLocale != null) && (opLocale != ""))
			{
				PropResource.propCopyCat.propLocaleID = opLocale;
				PropResource.propRipPrn.propLocaleID = opLocale;
			}

			//PcId
			String opPcId = null;
			CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, param.PcID, out opPcId);

			if ((opPcId != null) && (opPcId != ""))
			{
				PropResource.propCopyCat.propPcID = opPcId;
				PropResource.propRipPrn.propPcID = opPcId;
			}

			String   opAuthMode = "0";

			//モードセットはここ。
			if (authFlg == "0")
			{
				opAuthMode = AbComConst.LICENSE_STATUS_DEMO.ToString();
			}
			else
			{
				opAuthMode = AbComConst.LICENSE_STATUS_NONE.ToString();
			}

			CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, opAuthMode, out sRet);
			PropResource.propCopyCat.propAuthMode = sRet;

			param.LicenseState = opAuthMode;

			if (serialOpt != null)
			{
				param.SerialkeyExpityDate = serialOpt;
			}

			// param.BootFlag was set to "0" at the start, so an earlier exception leaves it at
			// "0".
			param.BootFlag = bootFlg_nw;

		}
		catch (EllerenException  e)
		{
			// Both catch blocks pass the exception on; finally still logs the end entry.
			throw e;
		}
		catch (Exception e)
		{
			throw e;
		}
		finally
		{
			ellerenException.NtLogOut(1, "End <---");
		}
	}

	/// <summary>
	/// Sends the encoded serial key, PC id and locale to athLicense, then records the outcome in
	/// PropResource; in MPM mode it also syncs the user id and media count between the service and
	/// the registry.
	/// </summary>
	public void Auth(LicenseParam param)
	{
		string sRet = null;
		string createDate = null;
		string miccode = null;
		string result = null;
		string errResult = null;
		string cancelKeyDec = null;
		string createDateDec = null;
		string miccodeDec = null;
		EllerenException ellerenException = new EllerenException(i_className + "(AuthLicense)");

		try
		{
			ellerenException.NtLogOut(1, "Start--->");

			//ネットワーク通信確認
			if (!WinNetworkCtrl.IsNetworkAvailable())
			{
				ellerenException.SetParameter(EllerenException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WCOM:003"));
				throw ellerenException;
			}

			if (param == null)
			{
				return;
			}

			String enc_SerialKey = null;
			CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, param.SerialKey, out enc_SerialKey);

			String enc_PcId = null;
			CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, param.PcID, out enc_PcId);

			String enc_Locale = null;
			CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, param.Locale, out enc_Locale);

			//Web通信処理
			ComWebMethod  webMethod = new ComWebMethod();
			miws.miws objElleren = webMethod.GetEllerenInstance();

			// The return value is the encoded cancel key; createDate, miccode and errResult are
			// also encoded.
			sRet = objElleren.athLicense(enc_SerialKey, enc_PcId, enc_Locale, out createDate, out miccode, out errResult);

			//解読
			if (createDate != null)
			{
				CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, createDate, out createDateDec);
			}

			if (miccode != null)
			{
				CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, miccode, out miccodeDec);
			}

			if (errResult != null)
			{
				CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, errResult, out result);
			}

			if (sRet != null)
			{
				CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, sRet, out cancelKeyDec);
			}

			if (InitData.Instance.ModeElleren == AbComConst.MODE_MPM_LICENSE)
			{
				int mediacntWeb = 0;
				// These calls overwrite miccode and errResult, but miccodeDec was decoded before
				// this point, so the failure handling below still sees the athLicense code.
				int mediacnt = objElleren.getMediaCountAndBrokenCount(enc_SerialKey, out mediacntWeb, out miccode, out errResult);

				String userid = objElleren.searchUserIdFromSerial(enc_SerialKey, out miccode, out errResult);


				int userintld;
				if (string.IsNullOrEmpty(userid) != true)
				{
					// The user id is numeric and offset by the service's media count, then padded
					// to at least five digits: for example 120 + 3 gives "00123". A non-numeric id
					// makes Convert.ToInt32 throw.
					userintld = Convert.ToInt32(userid);
					userintld = userintld + mediacntWeb;

					String userintld_enc = null;

					CodeCtrl.CodeString(true, AbComConst.CODE_FLG2_KEY, userintld.ToString("00000"), out userintld_enc);


					//ユーザIDを自装置に保存する。
					if (NtComDllCtrl.SetSzEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP, AbComConst.REG_KEY_USERID, userintld_enc) != AbComConst.NT_SUCCESS)
					{
						sRet = PropLocalize.propMessage.getString("ELISE:002");

						ellerenException.SetParameter(EllerenException.OUT_MODE_ERRDIALG, sRet);
						throw ellerenException;
					}

				}

				int mediacntWebOld = 0;

				// A failed registry read returns null, which is treated as 0 below.
				uint? uilngMediaCntWinReg = ActionLicense.GetLocalMediaCnt();

				//uint?で宣言することでnull型にして値が入っていない状態、0として扱うことができる。
				if (uilngMediaCntWinReg != null)
				{
					mediacntWebOld = (int)uilngMediaCntWinReg;
				}

				// The larger count wins: if the service reports at least the registry value, the
				// registry is updated; otherwise the registry value is sent to the service. For
				// example, service 5 and registry 7 sends 7 and leaves the registry at 7.
				if (mediacnt >= mediacntWebOld)
				{
					if (NtComDllCtrl.SetDWordEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP, AbComConst.REG_KEY_MEDIACNT, (uint)mediacnt) != AbComConst.NT_SUCCESS)
					{
						sRet = PropLocalize.propMessage.getString("ELISE:002");

						ellerenException.SetParameter(EllerenException.OUT_MODE_ERRDIALG, sRet);
						throw ellerenException;
					}
				}
				else
				{
					//カウントをwebに保存する
					String strMId_enc = null;
					CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, uilngMediaCntWinReg.ToString(), out strMId_enc);
					objElleren.setMediaCount(enc_SerialKey, strMId_enc, out miccode, out errResult);

				}
			}



			//認証NGの場合
			if (cancelKeyDec == null || createDateDec == null)
			{
				String errMessage = null;

				if (miccodeDec == "B001")
				{
					errMessage = PropLocalize.propMessage.getString("WLISE:005");
				}
				else if (miccodeDec == "B007")
				{
					errMessage = PropLocalize.propMessage.getString("WLISE:006");
				}
				else
				{
					errMessage = PropLocalize.propMessage.getString("WLISE:007");
				}
				ellerenException.SetParameter(EllerenException.OUT_MODE_WARNDIALG, errMessage);
				ellerenException.NtOutwithMode();

				String opAuthMode = null;

				//ライセンス認証エラー
				CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, AbComConst.LICENSE_STATUS_ERR.ToString(), out opAuthMode);
				PropResource.propCopyCat.propAuthMode = opAuthMode;
					

				//解除用期限
				if (param.SerialkeyExpityDate != null)
				{
					String authDate = "";

					//期限
					CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, "00010101", out authDate);

					PropResource.propCopyCat.propExpityDate = authDate;
				}

			}
			else //認証OKの場合
			{

				// Success path: it stores OK mode, the auth date and the cancel key, and the
				// cancel key is also written to propRipCut.
				String opAuthMode = null;
				CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, AbComConst.LICENSE_STATUS_OK.ToString(), out opAuthMode);

				if (opAuthMode != null && opAuthMode != "")
				{
					PropResource.propCopyCat.propAuthMode = opAuthMode;
				}

				//期限
				String opAuthDate = null;
				CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, createDateDec, out opAuthDate);

				if (opAuthDate != null && opAuthDate != "")
				{
					PropResource.propCopyCat.propAuthDate = opAuthDate;
					PropResource.propRipPrn.propAuthDate = opAuthDate;
				}

				String opCancelKey = null;
				CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, cancelKeyDec, out opCancelKey);

				if (opCancelKey != null && opCancelKey != "")
				{
					PropResource.propCopyCat.propCancelKey = opCancelKey;
					PropResource.propRipPrn.propCancelKey = opCancelKey;
					PropResource.propRipCut.propCancelKey = opCancelKey;
				}

				//解除用期限
				if (param.SerialkeyExpityDate != null)
				{
					String expity = "";
					//期限
					CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, param.SerialkeyExpityDate, out expity);

					PropResource.propCopyCat.propExpityDate = expity;

				}
				else
				{
					PropResource.propCopyCat.propExpityDate = PropResource.propResourceDef.propExpityDate;
				}

				//使用日を強制リセット
				PropResource.propCopyCat.propUsageDate = PropResource.propResourceDef.propUsageDate;

				ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_TRUE;
			}
		}
		catch (EllerenException e)
		{
			throw e;
		}
		catch (Exception e)
		{
			throw e;
		}
		finally
		{
			ellerenException.NtLogOut(1, "End <---");
		}
	}
}
}
