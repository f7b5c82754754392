/*
 * Keeps the fields of an undo-information XML file as string entries in the Hashtable ht inherited
 * from AbXmlParam. The constructor sets the file name and root name, then seeds ht with a name
 * entry and twelve null entries, one per key constant. Init then records the file's full path in
 * XmlFilePath, so the order of use is to construct first and call Init second. Each property reads
 * or writes one entry of ht by key, so values stay null until set by a caller.
 */
using System.Collections;
using System;
using NorreRa.MiwsExcept;
using NorreRa.ActionInfo;

/// <summary>
///  UndoInformation.xmlのデータ管理クラス
/// </summary>
namespace NorreRa.XmlParam.Firmware {
	/// <summary>
	/// Stores every field in the inherited Hashtable ht, keyed by the string constants below, with
	/// XmlRootName set to the ROM version key constant.
	/// </summary>
	public class XmlParamUndoInfo : AbXmlParam {
		/// <summary>
		/// These keys are read once from ActionInfoWeb.XmlParamDef.Firmware when the type is first
		/// used, and they are shared by all instances; the properties and _AddHashtableItems
		/// address ht only through them.
		/// </summary>
		private static string XP_UNDOINFO_ROM = ActionInfoWeb.XmlParamDef.Firmware.XPF_UNDOINFO_ROMVER;
		private static string XP_UNDOINFO_ROMSTEP = ActionInfoWeb.XmlParamDef.Firmware.XPF_UNDOINFO_ROMSTEP;
		private static string XP_UNDOINFO_ROMNAME = ActionInfoWeb.XmlParamDef.Firmware.XPF_UNDOINFO_ROMNAME;
		private static string XP_UNDOINFO_PRMNAME = ActionInfoWeb.XmlParamDef.Firmware.XPF_UNDOINFO_PRMNAME;
		private static string XP_UNDOINFO_PRMADECNT = ActionInfoWeb.XmlParamDef.Firmware.XPF_UNDOINFO_PRMADECNT;
		private static string XP_UNDOINFO_PRMTIME = ActionInfoWeb.XmlParamDef.Firmware.XPF_UNDOINFO_PRMTIME;
		private static string XP_UNDOINFO_NEWROM = ActionInfoWeb.XmlParamDef.Firmware.XPF_UNDOINFO_NEWROMVER;
		private static string XP_UNDOINFO_NEWROMUP = ActionInfoWeb.XmlParamDef.Firmware.XPF_UNDOINFO_NEWROMUP;
		private static string XP_UNDOINFO_NEWPRM = ActionInfoWeb.XmlParamDef.Firmware.XPF_UNDOINFO_NEWPRMNAME;
		private static string XP_UNDOINFO_NEWPRMUP = ActionInfoWeb.XmlParamDef.Firmware.XPF_UNDOINFO_NEWPRMDLTIME;
		private static string XP_UNDOINFO_OLDROMSTP = ActionInfoWeb.XmlParamDef.Firmware.XPF_UNDOINFO_OLDROMUS;
		private static string XP_UNDOINFO_OLDPRMSTP = ActionInfoWeb.XmlParamDef.Firmware.XPF_UNDOINFO_OLDPRMUS;
		private static string XP_UNDOINFO_OLDTRMSTP = ActionInfoWeb.XmlParamDef.Firmware.XPF_UNDOINFO_OLDTRMUS;
		/// <summary>
		/// Prefix joined to the Init function-name message to label the log and exception output in
		/// _Init.
		/// </summary>
		private string clFuncName;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public XmlParamUndoInfo()
		{
			clFuncName = ActionInfoWeb.XmlStrInfo.XmlParam;
			filename = ActionInfoWeb.XmlParamDef.DefOthers.XPF_UNDOINFO_XML;
			// The ROM version key is used as the root name only; _AddHashtableItems adds no ht
			// entry under XP_UNDOINFO_ROM.
			XmlRootName = XP_UNDOINFO_ROM;
			ht = new Hashtable();
			// The table must exist before _AddHashtableItems runs, because that method fills it
			// with Add calls; Add throws ArgumentException on a repeated key, so the fourteen key
			// values (XPF_NAME and the twelve constants) must all differ.
			ht.Clear();

			/* Hashtableに項目追加 */
			_AddHashtableItems();
		}

		/// <summary>
		/// UndoInfoファイルのパスを設定する
		/// </summary>
		/// <param name="UndoInfoFileFullPath"></param>
		/// <returns></returns>
		public bool Init(string UndoInfoFileFullPath)
		{
			// Returns true once the path is stored, and false if an exception was caught inside
			// _Init.
			return _Init(UndoInfoFileFullPath);
		}

		#region プロパティ
		/// <summary>
		/// 前回DL情報ファイルのロムバージョンを取得/設定します。
		/// 尚、前回DL情報ファイルのロムとスロットデータは同じ扱いです。
		/// </summary>
		public string Oldver {
			// Each property is tied to the key used in its own getter and setter rather than to a
			// key of matching name, e.g. Oldver uses XP_UNDOINFO_ROMSTEP and Newver uses
			// XP_UNDOINFO_NEWPRMUP; the cast returns null for an unset entry and throws
			// InvalidCastException for a non-string value.
			get { return (string)ht[XP_UNDOINFO_ROMSTEP]; }
			set { ht[XP_UNDOINFO_ROMSTEP] = value; }
		}
		/// <summary>
		/// 前回DL情報ファイルのロムDL時の状態を取得/設定します。
		/// </summary>
		public string OldStepInfo {
			get { return (string)ht[XP_UNDOINFO_ROMNAME]; }
			set { ht[XP_UNDOINFO_ROMNAME] = value; }
		}
		/// <summary>
		/// 前回DL情報ファイルのロムファイル名を取得/設定します。
		/// </summary>
		public string OldROMname {
			get { return (string)ht[XP_UNDOINFO_PRMNAME]; }
			set { ht[XP_UNDOINFO_PRMNAME] = value; }
		}
		/// <summary>
		/// 前回DL情報ファイルの前回DL時のファイル名を取得/設定します。
		/// </summary>
		public string OldPRMname {
			get { return (string)ht[XP_UNDOINFO_PRMADECNT]; }
			set { ht[XP_UNDOINFO_PRMADECNT] = value; }
		}
		/// <summary>
		/// 前回DL情報ファイルの前回DL時のファイル名を取得/設定します。
		/// </summary>
		public string OldPARMname {
			get { return (string)ht[XP_UNDOINFO_PRMTIME]; }
			set { ht[XP_UNDOINFO_PRMTIME] = value; }
		}
		/// <summary>
		/// 前回DL情報ファイルのロム転送(FirmWareUP)日時を取得/設定します。
		/// </summary>
		public string OldSendROMTime {
			get { return (string)ht[XP_UNDOINFO_NEWROM]; }
			set { ht[XP_UNDOINFO_NEWROM] = value; }
		}
		/// <summary>
		/// 前回DL情報ファイルのロム書込み(FirmWareUpDATE)日時を取得/設定します。
		/// </summary>
		public string OldUpdateROMTime {
			get { return (string)ht[XP_UNDOINFO_NEWROMUP]; }
			set { ht[XP_UNDOINFO_NEWROMUP] = value; }
		}
		/// <summary>
		/// 前回DL情報ファイルのパラメータ転送(FirmWareUPPARM)日時を取得/設定します。
		/// </summary>
		public string OldSendPARMTime {
			get { return (string)ht[XP_UNDOINFO_NEWPRM]; }
			set { ht[XP_UNDOINFO_NEWPRM] = value; }
		}
		/// <summary>
		/// DL直後のロムバージョンを取得/設定します。
		/// </summary>
		public string Newver {
			get { return (string)ht[XP_UNDOINFO_NEWPRMUP]; }
			set { ht[XP_UNDOINFO_NEWPRMUP] = value; }
		}
		/// <summary>
		/// DL直後のアップバージョンを取得/設定します。
		/// </summary>
		public string NewUpver {
			get { return (string)ht[XP_UNDOINFO_OLDROMSTP]; }
			set { ht[XP_UNDOINFO_OLDROMSTP] = value; }
		}
		/// <summary>
		/// DL直後のパラメーターファイル名を取得/設定します。
		/// </summary>
		public string NewPRMname {
			get { return (string)ht[XP_UNDOINFO_OLDPRMSTP]; }
			set { ht[XP_UNDOINFO_OLDPRMSTP] = value; }
		}
		/// <summary>
		/// DL直後のパラメータ取得(NewGetPARM)日時を取得/設定します。
		/// </summary>
		public string NewGetPARMTime {
			get { return (string)ht[XP_UNDOINFO_OLDTRMSTP]; }
			set { ht[XP_UNDOINFO_OLDTRMSTP] = value; }
		}
		#endregion
		/// <summary>
		/// UndoInfoファイルのパスを保持する
		/// </summary>
		/// <param name="filePath">UndoInfo.xmlのパスを指定</param>
		/// <returns></returns>
		private bool _Init(string filePath) {
			// Stays false unless the path assignment completes, so any caught exception yields
			// false.
			bool db_result = false;
			MiwsException clException
			= new MiwsException(clFuncName + ActionInfoMsg.MsgLog.FuncNameInit);
			try {
				// The start record here and the end record in finally are written on every call,
				// whether or not an exception occurs.
				clException.NtLogOut(1, ActionInfoMsg.MsgLog.LogStart);
				XmlFilePath = filePath;
				db_result = true;
			} catch (MiwsException ex) {
				// A MiwsException is reported through its own output mode; any other exception is
				// wrapped with its message and shown as an error dialog, and neither is rethrown.
				ex.NtOutwithMode();
			} catch (Exception ex) {
				clException.SetParameter(ex.Message);
				clException.NtErrOutWithDialog();
			} finally {
				clException.NtLogOut(1, ActionInfoMsg.MsgLog.LogEnd);
			}
			return db_result;
		}
		/// <summary>
		/// Hashtableを作成
		/// このクラスでハードコーディングしてるから良くない。
		/// </summary>
		private void _AddHashtableItems() {
			// Relies on the constructor assigning filename before calling this method; if those
			// steps were swapped, the name entry would hold whatever filename held before.
			string name = filename;
			// Every value starts as null, so each property getter returns null until the matching
			// entry is set.
			string oldver = null;
			string oldStepInfo = null;
			string oldRomName = null;
			string oldPrmName = null;
			string oldParmName = null;
			string oldSendRomTime = null;
			string oldUpdateRomTime = null;
			string oldSendParmTime = null;
			string newver = null;
			string newUpver = null;
			string newPrmName = null;
			string newGetParmTime = null;
			// The name entry is keyed by the inherited XPF_NAME and holds the file name, separate
			// from the twelve property keys below.
			ht.Add(XPF_NAME, name);                //   属性
			ht.Add(XP_UNDOINFO_ROMSTEP, oldver);                   //   Key=XP_UNDOINFO_ROMSTEPの値
			ht.Add(XP_UNDOINFO_ROMNAME, oldStepInfo);                   //   Key=XP_UNDOINFO_ROMNAMEの値
			ht.Add(XP_UNDOINFO_PRMNAME, oldRomName);                   //   Key=XP_UNDOINFO_PRMNAMEの値
			ht.Add(XP_UNDOINFO_PRMADECNT, oldPrmName);                   //   Key=XP_UNDOINFO_PRMADECNTの値
			ht.Add(XP_UNDOINFO_PRMTIME, oldParmName);                   //   Key=XP_UNDOINFO_PRMTIMEの値
			ht.Add(XP_UNDOINFO_NEWROM, oldSendRomTime);                   //   Key=XP_UNDOINFO_NEWROMの値
			ht.Add(XP_UNDOINFO_NEWROMUP, oldUpdateRomTime);                   //   Key=XP_UNDOINFO_NEWROMUPの値
			ht.Add(XP_UNDOINFO_NEWPRM, oldSendParmTime);                   //   Key=XP_UNDOINFO_NEWPRMの値
			ht.Add(XP_UNDOINFO_NEWPRMUP, newver);                   //   Key=XP_UNDOINFO_NEWPRMUPの値
			ht.Add(XP_UNDOINFO_OLDROMSTP, newUpver);                   //   Key=XP_UNDOINFO_OLDROMSTPの値
			ht.Add(XP_UNDOINFO_OLDPRMSTP, newPrmName);                   //   Key=XP_UNDOINFO_OLDPRMSTPの値
			ht.Add(XP_UNDOINFO_OLDTRMSTP, newGetParmTime);                   //   Key=XP_UNDOINFO_OLDTRMSTPの値
		}
	}
}
