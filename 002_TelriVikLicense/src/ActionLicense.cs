/*
 * Static helpers that track the trial dates stored in PropResource.propCopyCat, compare them with
 * today and record the outcome in ActionInfoLicense.Instance.IsExpires. setExpires stamps an
 * encoded expiry when none is stored yet, checkExpires compares usage and expiry dates against
 * today, and setUsageDate records today as the usage date unless checkExpires flagged EXPIRES_ERR.
 * Each method logs start and end, handles its own exceptions, and returns true only when its body
 * finished without throwing. GetLocalMediaCnt reads a DWORD from the local-machine registry and
 * returns null when the read reports -1.
 */
using System;

using NorreRa.ComConst;
using NorreRa.Localize;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.Properties.Resource;
using NorreRa.Code;
using System.Windows.Forms;
using NorreRa.NtComDll;
using NorreRa.Initialize;

namespace TelriVik.License
{
	class ActionLicense
	{
		public ActionLicense()
		{
		}

		/// <summary>
		/// DateCheck
		/// </summary>
		/// <returns></returns>
		static public bool checkExpires(String AuthMode, String ExpityDate, String UsageDate, DateTime dtNow)
		{
			bool flgRet = false;
			String strNow = null;

			EllerenException ellerenException = new EllerenException("ActionLicense(checkExpires)");

			try
			{
				ellerenException.NtLogOut(1, "Start--->");

				// yyyyMMdd puts year, month and day in descending weight, so a later day always
				// gives a larger integer and the int.Parse comparisons below order dates
				// correctly; UsageDate and ExpityDate must therefore be plain digit strings.
				strNow = dtNow.ToString("yyyyMMdd");

				// In OK or DEMO mode nothing is evaluated: IsExpires keeps its previous value and
				// the method still returns true.
				if (AuthMode != AbComConst.LICENSE_STATUS_OK.ToString() && 
					AuthMode != AbComConst.LICENSE_STATUS_DEMO.ToString())
				{
					// A stored expiry equal to the default means setExpires has not stamped one
					// yet, and that case is treated as EXPIRES_TRUE.
					if (PropResource.propCopyCat.propExpityDate != PropResource.propResourceDef.propExpityDate)
					{
						// A usage date later than today means the clock reads earlier than a
						// previous run; EXPIRES_ERR also stops setUsageDate from overwriting the
						// stored usage date.
						if (int.Parse(UsageDate) > int.Parse(strNow))
						{
							MessageBox.Show(PropLocalize.propMessage.getString("WLISE:003"));
							ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_ERR;
						}
						else if (int.Parse(ExpityDate) > int.Parse(strNow))
						{
							ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_TRUE;
						}
						else
						{
							ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_FALSE;
						}
					}
					else
					{
						ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_TRUE;
					}
				}

				// A non-numeric date makes int.Parse throw; the general catch shows it in a dialog
				// and the method returns false.
				flgRet = true;
			}
			catch (EllerenException mrsEx)
			{
				mrsEx.NtOutwithMode();
			}
			catch (Exception ex)
			{
				ellerenException.SetParameter(ex.Message);
				ellerenException.NtErrOutWithDialog();
			}
			finally
			{
				ellerenException.NtLogOut(1, "End <---");
			}

			return flgRet;
		}

		public static bool setExpires(String AuthMode, DateTime dtNow)
		{
			bool flgRet = false;
			String strExpityDate = null;
			String strExpityDateEnc = null;
			DateTime DT;

			EllerenException ellerenException = new EllerenException("ActionLicense(setExpires)");

			try
			{
				ellerenException.NtLogOut(1, "Start--->");

				// The expiry is stamped only while none is stored, so repeated calls during a
				// running trial do not move it forward.
				if (AuthMode != AbComConst.LICENSE_STATUS_OK.ToString() &&
					PropResource.propCopyCat.propExpityDate == PropResource.propResourceDef.propExpityDate)
				{
					if (InitData.Instance.ModeElleren != AbComConst.MODE_SIMPLEPOP_LICENSE && 
						InitData.Instance.ModeElleren != AbComConst.MODE_CAMLINK2_LICENSE)
					{
						// The two listed modes get a 30-day term; every other mode gets 60 days.
						DT = dtNow.AddDays(60d);
					}
					else
					{
						DT = dtNow.AddDays(30d);
					}

					strExpityDate = DT.ToString("yyyyMMdd");

					// Stored in encoded form with CODE_FLG3_PARAM, the same encoding setUsageDate
					// uses for the usage date.
					CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, strExpityDate, out strExpityDateEnc);
					PropResource.propCopyCat.propExpityDate = strExpityDateEnc;
				}

				flgRet = true;
			}
			catch (EllerenException mrsEx)
			{
				mrsEx.NtOutwithMode();
			}
			catch (Exception ex)
			{
				ellerenException.SetParameter(ex.Message);
				ellerenException.NtErrOutWithDialog();
			}
			finally
			{
				ellerenException.NtLogOut(1, "End <---");
			}

			return flgRet;
		}

		public static bool setUsageDate(String AuthMode, DateTime dtNow)
		{
			bool flgRet = false;
			String strExpityDate = null;
			String strExpityDateEnc = null;

			EllerenException ellerenException = new EllerenException("ActionLicense(setUsageDate)");

			try
			{
				ellerenException.NtLogOut(1, "Start--->");

				//正規処理
				if (AuthMode == AbComConst.LICENSE_STATUS_OK.ToString() &&
					PropResource.propCopyCat.propExpityDate == PropResource.propResourceDef.propExpityDate)
				{
					//ライセンス期限を強制リセット
					PropResource.propCopyCat.propUsageDate = PropResource.propResourceDef.propUsageDate;
				}
				//期限後起動でなければ書き込む。
				else if (ActionInfoLicense.Instance.IsExpires != ActionInfoLicense.EXPIRES_ERR)
				{
					//使用日を現在の日付にセットする。
					strExpityDate = dtNow.ToString("yyyyMMdd");

					CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, strExpityDate, out strExpityDateEnc);
					PropResource.propCopyCat.propUsageDate = strExpityDateEnc;
				}

				flgRet = true;
			}
			catch (EllerenException mrsEx)
			{
				mrsEx.NtOutwithMode();
			}
			catch (Exception ex)
			{
				ellerenException.SetParameter(ex.Message);
				ellerenException.NtErrOutWithDialog();
			}
			finally
			{
				ellerenException.NtLogOut(1, "End <---");
			}

			return flgRet;
		}

		public static uint? GetLocalMediaCnt()
		{
			uint NullData = 0;
			uint? iRtn = null;

			// NullData doubles as the output buffer; a result of -1 leaves iRtn null, so a failed
			// read stays distinct from a stored 0.
			int ret = NtComDllCtrl.GetDWordEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP, AbComConst.REG_KEY_MEDIACNT, ref NullData);

			if (ret != -1)
			{
				iRtn = NullData;
			}

			return iRtn;
		}




	}
}
