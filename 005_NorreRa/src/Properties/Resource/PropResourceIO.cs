/*
 * Reads and writes license management records through NtComDll.NtComDllCtrl and keeps them in the
 * static objects PropResource.propCopyCat, propRipPrn and propRipCut. Each public method wraps one
 * NtComDllCtrl call, or a delegation to an overload, in the same pattern: it logs entry, derives a
 * key pair with Code.CodeCtrl.CreateCodeNumber, calls the function and compares its return with
 * NT_SUCCESS. It then copies buffers into the shared properties (Setup methods) or copies the
 * properties out to the call (Save methods). A Save therefore writes whatever an earlier Setup, or
 * other code, left in those properties. Failures inside the try block are reported through a
 * MiwsException and come back as false, not as an exception; the printer and cutting methods first
 * resolve a directory from HKLM or from InitData.
 */
using System;
using System.Text;

namespace NorreRa.Properties.Resource
{
	/// <summary>
	/// Holds no license data itself: every value moves between NtComDllCtrl and the static
	/// PropResource objects, and the only instance state is the context prefix in en.
	/// </summary>
	public class PropResourceIO
	{
		/// <summary>
		/// Context prefix for every MiwsException built here; each method appends its own
		/// ActionInfo.ActConst action constant, so a logged error carries both the class and the
		/// operation.
		/// </summary>
		private string en;
		public PropResourceIO()
		{
			// Set once here and never changed afterwards, so all methods of one instance share the
			// same prefix.
			en = ActionInfo.ActConst.CLS_PROPRESOURCEIO;
		}
		/// <summary>
		/// Returns true only when IsWinInfo reports NT_SUCCESS for the derived key pair. A
		/// non-success return is not treated as an error: it gives false with no throw and no error
		/// output. Only exceptions raised by the calls themselves reach the catch blocks.
		/// </summary>
		public bool CheckWinInfo()
		{
			MiwsExcept.MiwsException exceptObj = new MiwsExcept.MiwsException(en + ActionInfo.ActConst.JP_CHECWIN);
    		// Seeds G and H are passed by ref to CreateCodeNumber below, so the values that reach
    		// IsWinInfo are what that call leaves in them. Every propCopyCat-related method uses
    		// this same seed pair with create mode NT_SEC_KEY_CREATE_WIN.
    		int winKeyA = ComConst.AbComConst.NT_SEC_KEY_CODE_G;
    		int winKeyB = ComConst.AbComConst.NT_SEC_KEY_CODE_H;
			int size = ComConst.AbComConst.RES_MAX_SIZE;
			bool resultb = false;
			
			try{
				// Logged inside the try so the finally block pairs it with an OUT entry even when
				// a call throws.
				exceptObj.NtLogOut(1, ActionInfo.ActConst.IN);
				// 解錠キーコード生成.
				Code.CodeCtrl.CreateCodeNumber(ComConst.AbComConst.NT_SEC_KEY_CREATE_WIN, ref winKeyA, ref winKeyB);
				// ライセンスキーチェック.
				if(NtComDll.NtComDllCtrl.IsWinInfo(winKeyA, winKeyB) != ComConst.AbComConst.NT_SUCCESS ){
					// 異常時は処理は終了する.
					resultb = false;
				}
				else{
					resultb = true;
				}
			}
			catch(MiwsExcept.MiwsException exceptionMiws){
				// Receives any MiwsException raised by CreateCodeNumber or IsWinInfo and lets that
				// object produce its output in whatever mode it carries; resultb stays false.
				exceptionMiws.NtOutwithMode();
			}
			catch(Exception exception){
				// Any other exception is wrapped into this method's own exceptObj, so its message
				// is reported under this class and operation context before the error dialog is
				// shown.
				exceptObj.SetParameter(exception.Message);
				exceptObj.NtErrOutWithDialog();
			}
			finally{
				// Runs on success, on a false result and after either catch, so every IN entry
				// written above gets a matching OUT entry.
				exceptObj.NtLogOut(1, ActionInfo.ActConst.OUT);
			}
			// False means either a non-success check result or an exception; callers cannot tell
			// the two apart from the return value.
			return resultb;
		}
		/// <summary>
		/// Same flow as CheckWinInfo with IsMiwsEnvInfo and its own context constant; it uses the
		/// same WIN seeds and create mode, so both checks run with the same derived key pair.
		/// </summary>
		public bool CheckMiwsEnvInfo()
		{
			MiwsExcept.MiwsException exceptObj = new MiwsExcept.MiwsException(en + ActionInfo.ActConst.JP_CHECMIWSENV);
    		int winKeyA = ComConst.AbComConst.NT_SEC_KEY_CODE_G;
    		int winKeyB = ComConst.AbComConst.NT_SEC_KEY_CODE_H;
    		int size = ComConst.AbComConst.RES_MAX_SIZE;
			bool resultb = false;
			
			try{
				exceptObj.NtLogOut(1, ActionInfo.ActConst.IN);
				// 解錠キーコード生成.
				Code.CodeCtrl.CreateCodeNumber(ComConst.AbComConst.NT_SEC_KEY_CREATE_WIN, ref winKeyA, ref winKeyB);
				// ライセンスキーチェック.
				if(NtComDll.NtComDllCtrl.IsMiwsEnvInfo(winKeyA, winKeyB) != ComConst.AbComConst.NT_SUCCESS ){
					// 異常時は処理は終了する.
					resultb = false;
				}
				else{
					resultb = true;
				}
			}
			catch(MiwsExcept.MiwsException exceptionMiws){
				exceptionMiws.NtOutwithMode();
			}
			catch(Exception exception){
				exceptObj.SetParameter(exception.Message);
				exceptObj.NtErrOutWithDialog();
			}
			finally{
				exceptObj.NtLogOut(1, ActionInfo.ActConst.OUT);
			}
			return resultb;
		}
		/// <summary>
		/// Picks between two record layouts by mode. For MODE_SIMPLEPOPEXE, MODE_SIMPLEPOP_LICENSE
		/// or MODE_SIMPLEPOP_UNINST_LICENSE it reads the 17-field record that includes user
		/// details. For any other value it returns the result of the parameterless overload, which
		/// reads only the 11 license fields. Example: modemiws equal to MODE_SIMPLEPOP_LICENSE
		/// leads to GetMiwsEnvUserInfo; any other string leads to SetupPropCopyCat().
		/// </summary>
		public bool SetupPropCopyCat(string modemiws)
		{
			// Uses the same JP_GETMIWSENV context as the parameterless overload, so errors from
			// either layout are reported under one operation name.
			MiwsExcept.MiwsException exceptObj = new MiwsExcept.MiwsException(en + ActionInfo.ActConst.JP_GETMIWSENV);
    		int winKeyA = ComConst.AbComConst.NT_SEC_KEY_CODE_G;
    		int winKeyB = ComConst.AbComConst.NT_SEC_KEY_CODE_H;
    		int size = ComConst.AbComConst.RES_MAX_SIZE;
			bool resultb = false;
			
			try{
				// The same three modes are tested in SavePropCopyCat(string); calling both with
				// the same mode reads and writes the same field set.
				if((modemiws == ComConst.AbComConst.MODE_SIMPLEPOPEXE) || (modemiws == ComConst.AbComConst.MODE_SIMPLEPOP_LICENSE) || (modemiws == ComConst.AbComConst.MODE_SIMPLEPOP_UNINST_LICENSE)){
					// コマンド呼び出し時は情報部から設定を行う.
					exceptObj.NtLogOut(1, ActionInfo.ActConst.IN);
					// 解錠キーコード生成.
					Code.CodeCtrl.CreateCodeNumber(ComConst.AbComConst.NT_SEC_KEY_CREATE_WIN, ref winKeyA, ref winKeyB);
					// ①ライセンス管理情報部
    				StringBuilder winAuthMode = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_DEF);
					// The ten license buffers use RES_SIZE_USER_DEF capacity, while the user
					// fields below use QUARTER, HALF or MAX sizes, so each buffer's capacity
					// follows its field.
					StringBuilder winExpityDate = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_DEF);
					StringBuilder winProductNo = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_DEF);
					StringBuilder winRipVersion = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_DEF);
					StringBuilder winAuthDate = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_DEF);
					StringBuilder winSerialKey = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_DEF);
					StringBuilder winPcID = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_DEF);
					StringBuilder winCancelKey = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_DEF);
					StringBuilder winLocaleID = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_DEF);
					StringBuilder winUsageDate = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_DEF);
					// User detail buffers (ID, mail, company, division, address, plotter) exist
					// only in this branch; the parameterless overload never reads these fields.
					StringBuilder winUserid = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_QUARTER);
					StringBuilder winMailAddress = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_QUARTER);
					StringBuilder winCompanyName = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_HALF);
					StringBuilder winDivisionName = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_QUARTER);
					StringBuilder winAddress = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_MAX);
					StringBuilder winPrnPlotter = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_HALF);
					StringBuilder winFormatVersion = new StringBuilder(ComConst.AbComConst.RES_SIZE_USER_DEF);
					// The 17 buffers are passed in a fixed order after the key pair, and each
					// assignment below reads the buffer in that position, so adding or reordering
					// a field means changing this call, the buffer list and the assignments
					// together.
					if(NtComDll.NtComDllCtrl.GetMiwsEnvUserInfo(winKeyA, winKeyB, winAuthMode, winExpityDate, winProductNo,winRipVersion, winAuthDate, winSerialKey, winPcID, winCancelKey,winLocaleID, winUsageDate, winUserid, winMailAddress, winCompanyName,winDivisionName, winAddress, winPrnPlotter, winFormatVersion) != ComConst.AbComConst.NT_SUCCESS ){
		                // Windows 情報の取得失敗.
						exceptObj.SetParameter(MiwsExcept.MiwsException.OUT_MODE_ERROUT, ActionInfo.ActConst.RP_ININ);
						// Thrown inside this try, so it lands in the MiwsException catch below,
						// which outputs it with the OUT_MODE_ERROUT mode and RP_ININ code set just
						// before.
						throw exceptObj;
    				}
					// 取得したユーザー情報をプロパティをセットする.
					PropResource.propCopyCat.propAuthMode = winAuthMode.ToString();							// ライセンス登録モード
					PropResource.propCopyCat.propExpityDate = winExpityDate.ToString();						// ライセンス登録有効期限
					PropResource.propCopyCat.propProductNo = winProductNo.ToString();							// 登録商品情報機種番号
					PropResource.propCopyCat.propRipVersion = winRipVersion.ToString();						// ＲＩＰ機能バージョン
					PropResource.propCopyCat.propAuthDate = winAuthDate.ToString();							// ライセンス登録年月日
					PropResource.propCopyCat.propSerialKey = winSerialKey.ToString();							// ライセンス登録キー情報[シリアルコード]
					PropResource.propCopyCat.propPcID = winPcID.ToString();									// ＰＣ識別コード
					PropResource.propCopyCat.propCancelKey = winCancelKey.ToString();							// ライセンス登録取消キー情報
					PropResource.propCopyCat.propLocaleID = winLocaleID.ToString();							// ライセンス管理詳細情報
					PropResource.propCopyCat.propUsageDate = winUsageDate.ToString();							// 有償ライセンス使用時の日付情報
					PropResource.propCopyCat.propUserid = winUserid.ToString();								// ユーザー自由入力ＩＤ
					PropResource.propCopyCat.propMailAddress = winMailAddress.ToString();						// ユーザーe-mailアドレス
					// The property name is spelled propComapanyName; it is read under the same
					// name in SavePropCopyCat(string).
					PropResource.propCopyCat.propComapanyName = winCompanyName.ToString();					// ユーザー会社名
					PropResource.propCopyCat.propDivisionName = winDivisionName.ToString();					// ユーザー部署名
					PropResource.propCopyCat.propAddress = winAddress.ToString();								// ユーザー住所
					PropResource.propCopyCat.propPrnPlotter = winPrnPlotter.ToString();						// プリンタプロッター名
					PropResource.propCopyCat.propFormatVersion = winFormatVersion.ToString();					// ライセンス管理情報部フォーマットバージョン
					// True only after all 17 properties have been assigned.
					resultb = true;
				}
				else{
					// No IN entry is written on this path; the overload writes its own IN and OUT
					// entries, and this method's finally block then writes one more OUT.
					resultb = SetupPropCopyCat();
				}
			}
			catch(MiwsExcept.MiwsException exceptionMiws){
				exceptionMiws.NtOutwithMode();
			}
			catch(Exception exception){
				exceptObj.SetParameter(exception.Message);
				exceptObj.NtErrOutWithDialog();
			}
			finally{
				// Reached on both branches, including the delegated one.
				exceptObj.NtLogOut(1, ActionInfo.ActConst.OUT);
			}
			return resultb;
		}
		/// <summary>
		/// Reads the 11-field license record via GetMiwsEnvInfo into propCopyCat. The user detail
		/// properties (propUserid through propPrnPlotter) are not touched, so they keep whatever an
		/// earlier call stored.
		/// </summary>
		public bool SetupPropCopyCat()
		{
			MiwsExcept.MiwsException exceptObj = new MiwsExcept.MiwsException(en + ActionInfo.ActConst.JP_GETMIWSENV);
    		int winKeyA = ComConst.AbComConst.NT_SEC_KEY_CODE_G;
    		int winKeyB = ComConst.AbComConst.NT_SEC_KEY_CODE_H;
    		int size = ComConst.AbComConst.RES_MAX_SIZE;
			bool resultb = false;
			
			try{
				exceptObj.NtLogOut(1, ActionInfo.ActConst.IN);
				// ①ライセンス管理情報
				// 解錠キーコード生成.
				Code.CodeCtrl.CreateCodeNumber(ComConst.AbComConst.NT_SEC_KEY_CREATE_WIN, ref winKeyA, ref winKeyB);
				// 値受け変数
    			StringBuilder winAuthMode = new StringBuilder(size);
				// Every buffer in this method is allocated with RES_MAX_SIZE capacity; the results
				// are read back with ToString only after NT_SUCCESS.
				StringBuilder winExpityDate = new StringBuilder(size);
				StringBuilder winProductNo = new StringBuilder(size);
				StringBuilder winRipVersion = new StringBuilder(size);
				StringBuilder winAuthDate = new StringBuilder(size);
				StringBuilder winSerialKey = new StringBuilder(size);
				StringBuilder winPcID = new StringBuilder(size);
				StringBuilder winCancelKey = new StringBuilder(size);
				StringBuilder winLocaleID = new StringBuilder(size);
				StringBuilder winUsageDate = new StringBuilder(size);
				StringBuilder winFormatVersion = new StringBuilder(size);
				// Eleven output buffers after the key pair, in the same order as the assignments
				// that follow.
				if(NtComDll.NtComDllCtrl.GetMiwsEnvInfo(winKeyA, winKeyB, winAuthMode, winExpityDate, winProductNo,winRipVersion, winAuthDate, winSerialKey, winPcID, winCancelKey,winLocaleID, winUsageDate, winFormatVersion) != ComConst.AbComConst.NT_SUCCESS ){
		            // Win 情報の取得失敗.
					exceptObj.SetParameter(MiwsExcept.MiwsException.OUT_MODE_ERROUT, ActionInfo.ActConst.RP_ININ);
					// Caught by this method's own MiwsException handler, which reports it with
					// error code RP_ININ; resultb stays false.
					throw exceptObj;
    			}
				// 取得した管理情報をプロパティをセットする.
				PropResource.propCopyCat.propAuthMode = winAuthMode.ToString();						// ライセンス登録モード
				PropResource.propCopyCat.propExpityDate = winExpityDate.ToString();					// ライセンス登録有効期限
				PropResource.propCopyCat.propProductNo = winProductNo.ToString();						// 登録商品情報機種番号
				PropResource.propCopyCat.propRipVersion = winRipVersion.ToString();					// ＲＩＰ機能バージョン
				PropResource.propCopyCat.propAuthDate = winAuthDate.ToString();						// ライセンス登録年月日
				PropResource.propCopyCat.propSerialKey = winSerialKey.ToString();						// ライセンス登録キー情報[シリアルコード]
				PropResource.propCopyCat.propPcID = winPcID.ToString();								// ＰＣ識別コード
				PropResource.propCopyCat.propCancelKey = winCancelKey.ToString();						// ライセンス登録取消キー情報
				PropResource.propCopyCat.propLocaleID = winLocaleID.ToString();						// ライセンス管理詳細情報
				// Writes the raw locale ID value into the log at level 1, between the property
				// assignments.
				exceptObj.NtLogOut(1, winLocaleID.ToString());
				PropResource.propCopyCat.propUsageDate = winUsageDate.ToString();						// 有償ライセンス使用時の日付情報
				PropResource.propCopyCat.propFormatVersion = winFormatVersion.ToString();				// ライセンス管理情報部フォーマットバージョン
				// Set last, so true means every one of the 11 properties was overwritten from the
				// record just read.
				resultb = true;
			}
			catch(MiwsExcept.MiwsException exceptionMiws){
				exceptionMiws.NtOutwithMode();
			}
			catch(Exception exception){
				exceptObj.SetParameter(exception.Message);
				exceptObj.NtErrOutWithDialog();
			}
			finally{
				exceptObj.NtLogOut(1, ActionInfo.ActConst.OUT);
			}
			return resultb;
		}
		/// <summary>
		/// Reads the RIP printer license record into propRipPrn. It uses seeds C and D with create
		/// mode NT_SEC_KEY_CREATE_PRN, so its key pair differs from the propCopyCat methods. regkey
		/// serves both as the registry key for the install directory and as an argument to
		/// GetPrnInfo.
		/// </summary>
		public bool SetupPropRipPrn(string regkey)
		{
			MiwsExcept.MiwsException exceptObj = new MiwsExcept.MiwsException(en + ActionInfo.ActConst.JP_GETPRN);
    		int winKeyA = ComConst.AbComConst.NT_SEC_KEY_CODE_C;
    		int winKeyB = ComConst.AbComConst.NT_SEC_KEY_CODE_D;
    		int size = ComConst.AbComConst.RES_MAX_SIZE;
			bool resultb = false;
			// Stays null only until one of the two branches below assigns it; it is passed to
			// GetPrnInfo as the directory to use.
			string path = null;
			
			try{
				exceptObj.NtLogOut(1, ActionInfo.ActConst.IN);
				// Chooses where the directory comes from: the BINDIR value under regkey in HKLM
				// when AcsHKLM is set, otherwise the products info directory held by InitData.
				if(Initialize.InitData.Instance.AcsHKLM){
					// ＨＫＬＭ参照 プログラムのインストール先をレジストリから取得する.
	    			StringBuilder winSzValBinDir = new StringBuilder(ComConst.AbComConst.REG_MAX_KEY_SIZE);
					// The registry lookup runs before key generation, so a missing or unreadable
					// BINDIR value aborts the method before any license call is made.
					if(NtComDll.NtComDllCtrl.GetSzEntry(ComConst.AbComConst.REG_LOCAL_MACHINE, regkey, ComConst.AbComConst.REG_KEY_BINDIR,winSzValBinDir) != ComConst.AbComConst.NT_SUCCESS ){
						// インストール先取得失敗.
						exceptObj.SetParameter(MiwsExcept.MiwsException.OUT_MODE_ERROUT, ActionInfo.ActConst.RG_GETBINDIR);
						// Reported with RG_GETBINDIR, so a registry failure can be told apart from
						// a failed printer record read.
						throw exceptObj;   
					}
					// Used as the directory argument to GetPrnInfo.
					path = winSzValBinDir.ToString();
				}else{
					// No registry access on this path, so regkey reaches only GetPrnInfo.
					path = Initialize.InitData.Instance.ProductsInfoDirPath;
				}
				// 解錠キーコード生成.
				Code.CodeCtrl.CreateCodeNumber(ComConst.AbComConst.NT_SEC_KEY_CREATE_PRN, ref winKeyA, ref winKeyB);
				// ④ＲＩＰプリンタライセンス管理情報
    			StringBuilder winProductNo = new StringBuilder(size);
				StringBuilder winRipVersion = new StringBuilder(size);
				StringBuilder winAuthDate = new StringBuilder(size);
				StringBuilder winSerialKey = new StringBuilder(size);
				StringBuilder winPcID = new StringBuilder(size);
				StringBuilder winCancelKey = new StringBuilder(size);
				StringBuilder winLocaleID = new StringBuilder(size);
				StringBuilder winFormatVersion = new StringBuilder(size);
				// Unlike the cutting call, GetPrnInfo receives both regkey and the resolved path,
				// with its eight output buffers in between.
				if(NtComDll.NtComDllCtrl.GetPrnInfo(winKeyA, winKeyB, regkey, winProductNo,winRipVersion, winAuthDate, winSerialKey, winPcID, winCancelKey,winLocaleID, winFormatVersion, path) != ComConst.AbComConst.NT_SUCCESS ){
					// Win RIPプリンタ情報の取得失敗.
					exceptObj.SetParameter(MiwsExcept.MiwsException.OUT_MODE_ERROUT, ActionInfo.ActConst.RG_GETPRNINFO);
					// Reported with RG_GETPRNINFO; propRipPrn keeps its earlier values.
					throw exceptObj;
    			}
				// 取得した管理情報をプロパティをセットする.
				PropResource.propRipPrn.propProductNo = winProductNo.ToString();						// 登録商品情報機種番号
				PropResource.propRipPrn.propRipVersion = winRipVersion.ToString();					// ＲＩＰ機能バージョン
				PropResource.propRipPrn.propAuthDate = winAuthDate.ToString();						// ライセンス登録年月日
				PropResource.propRipPrn.propSerialKey = winSerialKey.ToString();						// ライセンス登録キー情報[シリアルコード]
				PropResource.propRipPrn.propPcID = winPcID.ToString();								// ＰＣ識別コード
				PropResource.propRipPrn.propCancelKey = winCancelKey.ToString();						// ライセンス登録取消キー情報
				PropResource.propRipPrn.propLocaleID = winLocaleID.ToString();						// ライセンス管理詳細情報
				PropResource.propRipPrn.propFormatVersion = winFormatVersion.ToString();				// ライセンス管理情報フォーマットバージョン
				// True only after all eight printer properties have been assigned.
				resultb = true;
			}
			catch(MiwsExcept.MiwsException exceptionMiws){
				exceptionMiws.NtOutwithMode();
			}
			catch(Exception exception){
				exceptObj.SetParameter(exception.Message);
				exceptObj.NtErrOutWithDialog();
			}
			finally{
				exceptObj.NtLogOut(1, ActionInfo.ActConst.OUT);
			}
			return resultb;
		}
		/// <summary>
		/// Reads the RIP cutting record into propRipCut using seeds E and F with create mode
		/// NT_SEC_KEY_CREATE_CUT. Path resolution matches SetupPropRipPrn.
		/// </summary>
		public bool SetupPropRipCut(string regkey)
		{
			MiwsExcept.MiwsException exceptObj = new MiwsExcept.MiwsException(en + ActionInfo.ActConst.JP_GETCUT);
    		int winKeyA = ComConst.AbComConst.NT_SEC_KEY_CODE_E;
    		int winKeyB = ComConst.AbComConst.NT_SEC_KEY_CODE_F;
    		int size = ComConst.AbComConst.RES_MAX_SIZE;
			bool resultb = false;
			string path = null;
			
			try{
				exceptObj.NtLogOut(1, ActionInfo.ActConst.IN);
				// Same directory choice as the printer methods: HKLM BINDIR under regkey when
				// AcsHKLM is set, else InitData's products info directory.
				if(Initialize.InitData.Instance.AcsHKLM){
					// ＨＫＬＭ参照 プログラムのインストール先をレジストリから取得する.
	    			StringBuilder winSzValBinDir = new StringBuilder(ComConst.AbComConst.REG_MAX_KEY_SIZE);
					if(NtComDll.NtComDllCtrl.GetSzEntry(ComConst.AbComConst.REG_LOCAL_MACHINE, regkey, ComConst.AbComConst.REG_KEY_BINDIR,winSzValBinDir) != ComConst.AbComConst.NT_SUCCESS ){
						// インストール先取得失敗.
						exceptObj.SetParameter(MiwsExcept.MiwsException.OUT_MODE_ERROUT, ActionInfo.ActConst.RG_GETBINDIR);
						// Raised before key generation, so no cutting record call is made without
						// a directory.
						throw exceptObj;   
					}
					path = winSzValBinDir.ToString();
				}else{
					// On this path regkey is not used at all, because GetCutInfo does not take it.
					path = Initialize.InitData.Instance.ProductsInfoDirPath;
				}
				// 解錠キーコード生成.
				Code.CodeCtrl.CreateCodeNumber(ComConst.AbComConst.NT_SEC_KEY_CREATE_CUT, ref winKeyA, ref winKeyB);
				// ⑤ＲＩＰカッティング情報管理情報
    			StringBuilder winCancelKey = new StringBuilder(size);
				StringBuilder winFormatVersion = new StringBuilder(size);
				// Takes only the directory and two output buffers, so the cutting record is
				// located by path alone.
				if(NtComDll.NtComDllCtrl.GetCutInfo(winKeyA, winKeyB, path, winCancelKey, winFormatVersion) != ComConst.AbComConst.NT_SUCCESS ){
					// Win カット情報の取得失敗.
					exceptObj.SetParameter(MiwsExcept.MiwsException.OUT_MODE_ERROUT, ActionInfo.ActConst.RG_GETCUTINFO);
					throw exceptObj;
    			}
				// 取得した管理情報をプロパティをセットする.
				PropResource.propRipCut.propCancelKey = winCancelKey.ToString();						// ライセンス登録取消キー情報
				PropResource.propRipCut.propFormatVersion = winFormatVersion.ToString();				// ライセンス管理情報フォーマットバージョン
				// True only after both cutting properties have been assigned.
				resultb = true;
			}
			catch(MiwsExcept.MiwsException exceptionMiws){
				exceptionMiws.NtOutwithMode();
			}
			catch(Exception exception){
				exceptObj.SetParameter(exception.Message);
				exceptObj.NtErrOutWithDialog();
			}
			finally{
				exceptObj.NtLogOut(1, ActionInfo.ActConst.OUT);
			}
			return resultb;
		}
		/// <summary>
		/// Writes the 11 license fields currently held in propCopyCat through SetMiwsEnvInfo. The
		/// user detail properties are not written by this overload, even if they hold values.
		/// </summary>
		public bool SavePropCopyCat()
		{
			// Shares the JP_SETMIWSENV context with SavePropCopyCat(string), which delegates here
			// for modes outside the three listed ones.
			MiwsExcept.MiwsException exceptObj = new MiwsExcept.MiwsException(en + ActionInfo.ActConst.JP_SETMIWSENV);
    		int winKeyA = ComConst.AbComConst.NT_SEC_KEY_CODE_G;
    		int winKeyB = ComConst.AbComConst.NT_SEC_KEY_CODE_H;
			bool resultb = false;
			
			try{
				// ①ライセンス管理情報
				exceptObj.NtLogOut(1, ActionInfo.ActConst.IN);
				// 解錠キーコード生成.
				Code.CodeCtrl.CreateCodeNumber(ComConst.AbComConst.NT_SEC_KEY_CREATE_WIN, ref winKeyA, ref winKeyB);
				// プロパティ情報を設定する.
				string winAuthMode = PropResource.propCopyCat.propAuthMode;						// ライセンス登録モード
				// Values are read at call time from the shared object, so anything changed since
				// the last Setup is what gets written.
				string winExpityDate = PropResource.propCopyCat.propExpityDate;					// ライセンス登録有効期限
				string winProductNo = PropResource.propCopyCat.propProductNo;						// 登録商品情報機種番号
				string winRipVersion = PropResource.propCopyCat.propRipVersion;					// ＲＩＰ機能バージョン
				string winAuthDate = PropResource.propCopyCat.propAuthDate;						// ライセンス登録年月日
				string winSerialKey = PropResource.propCopyCat.propSerialKey;						// ライセンス登録キー情報[シリアルコード]
				string winPcID = PropResource.propCopyCat.propPcID;								// ＰＣ識別コード
				string winCancelKey = PropResource.propCopyCat.propCancelKey;						// ライセンス登録取消キー情報
				string winLocaleID = PropResource.propCopyCat.propLocaleID;						// ライセンス管理詳細情報
				string winUsageDate = PropResource.propCopyCat.propUsageDate;						// 有償ライセンス使用時の日付情報
				string winFormatVersion = PropResource.propCopyCat.propFormatVersion;				// ライセンス管理情報部フォーマットバージョン
				// The argument order mirrors GetMiwsEnvInfo in SetupPropCopyCat(), so a read
				// followed by a write keeps each field in the same position.
				if(NtComDll.NtComDllCtrl.SetMiwsEnvInfo(winKeyA, winKeyB, winAuthMode, winExpityDate, winProductNo,winRipVersion, winAuthDate, winSerialKey, winPcID, winCancelKey,winLocaleID, winUsageDate, winFormatVersion) != ComConst.AbComConst.NT_SUCCESS ){
					// 情報管理ファイル作成失敗.
					exceptObj.SetParameter(MiwsExcept.MiwsException.OUT_MODE_ERROUT, ActionInfo.ActConst.ST_SETINIT);
					// Reported with ST_SETINIT; the same code is used for the 17-field write
					// below.
					throw exceptObj;
    			}
				// True only when SetMiwsEnvInfo returned NT_SUCCESS.
				resultb = true;
			}
			catch(MiwsExcept.MiwsException exceptionMiws){
				exceptionMiws.NtOutwithMode();
			}
			catch(Exception exception){
				exceptObj.SetParameter(exception.Message);
				exceptObj.NtErrOutWithDialog();
			}
			finally{
				exceptObj.NtLogOut(1, ActionInfo.ActConst.OUT);
			}
			return resultb;
		}
		/// <summary>
		/// Write-side counterpart of SetupPropCopyCat(string) with the same mode test. The three
		/// listed modes write the 17-field record including user details; any other mode delegates
		/// to the parameterless overload.
		/// </summary>
		public bool SavePropCopyCat(string modemiws)
		{
			MiwsExcept.MiwsException exceptObj = new MiwsExcept.MiwsException(en + ActionInfo.ActConst.JP_SETMIWSENV);
    		int winKeyA = ComConst.AbComConst.NT_SEC_KEY_CODE_G;
    		int winKeyB = ComConst.AbComConst.NT_SEC_KEY_CODE_H;
			bool resultb = false;
			
			try{
				// Matches the condition in SetupPropCopyCat(string); if Setup and Save are called
				// with modes from different groups, the user detail fields are read without being
				// written, or written from whatever propCopyCat already held.
				if((modemiws == ComConst.AbComConst.MODE_SIMPLEPOPEXE) || (modemiws == ComConst.AbComConst.MODE_SIMPLEPOP_LICENSE) || (modemiws == ComConst.AbComConst.MODE_SIMPLEPOP_UNINST_LICENSE)){
					exceptObj.NtLogOut(1, ActionInfo.ActConst.IN);
					// 解錠キーコード生成.
					Code.CodeCtrl.CreateCodeNumber(ComConst.AbComConst.NT_SEC_KEY_CREATE_WIN, ref winKeyA, ref winKeyB);
					// ①ライセンス管理情報部
					string winAuthMode = PropResource.propCopyCat.propAuthMode;							// ライセンス登録モード
					// Locals copy the current property values in the order SetMiwsEnvUserInfo
					// expects them.
					string winExpityDate = PropResource.propCopyCat.propExpityDate;						// ライセンス登録有効期限
					string winProductNo = PropResource.propCopyCat.propProductNo;							// 登録商品情報機種番号
					string winRipVersion = PropResource.propCopyCat.propRipVersion;						// ＲＩＰ機能バージョン
					string winAuthDate = PropResource.propCopyCat.propAuthDate;							// ライセンス登録年月日
					string winSerialKey = PropResource.propCopyCat.propSerialKey;							// ライセンス登録キー情報[シリアルコード]
					string winPcID = PropResource.propCopyCat.propPcID;									// ＰＣ識別コード
					string winCancelKey	= PropResource.propCopyCat.propCancelKey;							// ライセンス登録取消キー情報
					string winLocaleID = PropResource.propCopyCat.propLocaleID;							// ライセンス管理詳細情報
					string winUsageDate	= PropResource.propCopyCat.propUsageDate;							// 有償ライセンス使用時の日付情報
					string winUserid = PropResource.propCopyCat.propUserid;								// ユーザー自由入力ＩＤ
					string winMailAddress = PropResource.propCopyCat.propMailAddress;						// ユーザーe-mailアドレス
					string winCompanyName = PropResource.propCopyCat.propComapanyName;					// ユーザー会社名
					string winDivisionName = PropResource.propCopyCat.propDivisionName;					// ユーザー部署名
					string winAddress = PropResource.propCopyCat.propAddress;							// ユーザー住所
					string winPrnPlotter = PropResource.propCopyCat.propPrnPlotter;						// プリンタプロッター名
					string winFormatVersion = PropResource.propCopyCat.propFormatVersion;					// ライセンス管理情報部フォーマットバージョン
					// The 17 values follow the same order as GetMiwsEnvUserInfo in
					// SetupPropCopyCat(string).
					if(NtComDll.NtComDllCtrl.SetMiwsEnvUserInfo(winKeyA, winKeyB, winAuthMode, winExpityDate, winProductNo,winRipVersion, winAuthDate, winSerialKey, winPcID, winCancelKey,winLocaleID, winUsageDate, winUserid, winMailAddress, winCompanyName,winDivisionName, winAddress, winPrnPlotter, winFormatVersion) != ComConst.AbComConst.NT_SUCCESS ){
						// Win情報の書き込み失敗.
						exceptObj.SetParameter(MiwsExcept.MiwsException.OUT_MODE_ERROUT, ActionInfo.ActConst.ST_SETINIT);
						// Caught below and reported with ST_SETINIT through its own output mode.
						throw exceptObj;
    				}
					
					// True only when the 17-field write returned NT_SUCCESS.
					resultb = true;
				}else{
					// As on the read side, the delegated overload logs its own IN and OUT, and
					// this method's finally adds one more OUT.
					resultb = SavePropCopyCat();
				}
			}
			catch(MiwsExcept.MiwsException exceptionMiws){
				exceptionMiws.NtOutwithMode();
			}
			catch(Exception exception){
				exceptObj.SetParameter(exception.Message);
				exceptObj.NtErrOutWithDialog();
			}
			finally{
				// Reached on both branches.
				exceptObj.NtLogOut(1, ActionInfo.ActConst.OUT);
			}
			return resultb;
		}
		/// <summary>
		/// Writes propRipPrn through SetPrnInfo. It resolves the directory the same way as
		/// SetupPropRipPrn and derives the same C/D key pair with create mode PRN, so for the same
		/// regkey and AcsHKLM setting a read and a write target the same location.
		/// </summary>
		public bool SavePropRipPrn(string regkey)
		{
			MiwsExcept.MiwsException exceptObj = new MiwsExcept.MiwsException(en + ActionInfo.ActConst.JP_SETPRN);
    		int winKeyA = ComConst.AbComConst.NT_SEC_KEY_CODE_C;
    		int winKeyB = ComConst.AbComConst.NT_SEC_KEY_CODE_D;
			bool resultb = false;
			string path = null;
			
			try{
				exceptObj.NtLogOut(1, ActionInfo.ActConst.IN);
				// Same directory choice as on the read side; changing one without the other would
				// make Setup and Save use different locations.
				if(Initialize.InitData.Instance.AcsHKLM){
					// ＨＫＬＭ参照 プログラムのインストール先をレジストリから取得する.
	    			StringBuilder winSzValBinDir = new StringBuilder(ComConst.AbComConst.REG_MAX_KEY_SIZE);
					if(NtComDll.NtComDllCtrl.GetSzEntry(ComConst.AbComConst.REG_LOCAL_MACHINE, regkey, ComConst.AbComConst.REG_KEY_BINDIR,winSzValBinDir) != ComConst.AbComConst.NT_SUCCESS ){
						// インストール先取得失敗.
						exceptObj.SetParameter(MiwsExcept.MiwsException.OUT_MODE_ERROUT, ActionInfo.ActConst.RG_GETBINDIR);
						// Aborts before any printer data is written.
						throw exceptObj;   
					}
					path = winSzValBinDir.ToString();
				}else{
					// regkey is then used only as an argument to SetPrnInfo.
					path = Initialize.InitData.Instance.ProductsInfoDirPath;
				}
				// 解錠キーコード生成.
				Code.CodeCtrl.CreateCodeNumber(ComConst.AbComConst.NT_SEC_KEY_CREATE_PRN, ref winKeyA, ref winKeyB);
				// ④ＲＩＰプリンタライセンス管理情報
				string winProductNo	= PropResource.propRipPrn.propProductNo;						// 登録商品情報機種番号
				// Values are taken from propRipPrn as they are at call time.
				string winRipVersion = PropResource.propRipPrn.propRipVersion;					// ＲＩＰ機能バージョン
				string winAuthDate = PropResource.propRipPrn.propAuthDate;						// ライセンス登録年月日
				string winSerialKey = PropResource.propRipPrn.propSerialKey;						// ライセンス登録キー情報[シリアルコード]
				string winPcID = PropResource.propRipPrn.propPcID;								// ＰＣ識別コード
				string winCancelKey = PropResource.propRipPrn.propCancelKey;						// ライセンス登録取消キー情報
				string winLocaleID = PropResource.propRipPrn.propLocaleID;						// ライセンス管理詳細情報
				string winFormatVersion	= PropResource.propRipPrn.propFormatVersion;					// ライセンス管理情報フォーマットバージョン
				// Same argument order as GetPrnInfo: key pair, regkey, eight fields, then the
				// directory.
				if(NtComDll.NtComDllCtrl.SetPrnInfo(winKeyA, winKeyB, regkey, winProductNo,winRipVersion, winAuthDate, winSerialKey, winPcID, winCancelKey,winLocaleID, winFormatVersion, path) != ComConst.AbComConst.NT_SUCCESS ){
					// Win RIPプリンタ情報の出力失敗.
					exceptObj.SetParameter(MiwsExcept.MiwsException.OUT_MODE_ERROUT, ActionInfo.ActConst.ST_SETPRNINFO);
					// Reported with ST_SETPRNINFO.
					throw exceptObj;
    			}
				// True only when SetPrnInfo returned NT_SUCCESS.
				resultb = true;
			}
			catch(MiwsExcept.MiwsException exceptionMiws){
				exceptionMiws.NtOutwithMode();
			}
			catch(Exception exception){
				exceptObj.SetParameter(exception.Message);
				exceptObj.NtErrOutWithDialog();
			}
			finally{
				exceptObj.NtLogOut(1, ActionInfo.ActConst.OUT);
			}
			return resultb;
		}
		/// <summary>
		/// Writes the two propRipCut fields through SetCutInfo, using the same directory resolution
		/// and E/F key pair as SetupPropRipCut.
		/// </summary>
		public bool SavePropRipCut(string regkey)
		{
			MiwsExcept.MiwsException exceptObj = new MiwsExcept.MiwsException(en + ActionInfo.ActConst.JP_SETCUT);
    		int winKeyA = ComConst.AbComConst.NT_SEC_KEY_CODE_E;
    		int winKeyB = ComConst.AbComConst.NT_SEC_KEY_CODE_F;
			bool resultb = false;
			string path = null;
			
			try{
				exceptObj.NtLogOut(1, ActionInfo.ActConst.IN);
				// Same directory choice as SetupPropRipCut.
				if(Initialize.InitData.Instance.AcsHKLM){
					// ＨＫＬＭ参照 プログラムのインストール先をレジストリから取得する.
	    			StringBuilder winSzValBinDir = new StringBuilder(ComConst.AbComConst.REG_MAX_KEY_SIZE);
					if(NtComDll.NtComDllCtrl.GetSzEntry(ComConst.AbComConst.REG_LOCAL_MACHINE, regkey, ComConst.AbComConst.REG_KEY_BINDIR,winSzValBinDir) != ComConst.AbComConst.NT_SUCCESS ){
						// インストール先取得失敗.
						exceptObj.SetParameter(MiwsExcept.MiwsException.OUT_MODE_ERROUT, ActionInfo.ActConst.RG_GETBINDIR);
						// Aborts before any cutting data is written.
						throw exceptObj;   
					}
					path = winSzValBinDir.ToString();
				}else{
					// regkey is not used on this path.
					path = Initialize.InitData.Instance.ProductsInfoDirPath;
				}
				// 解錠キーコード生成.
				Code.CodeCtrl.CreateCodeNumber(ComConst.AbComConst.NT_SEC_KEY_CREATE_CUT, ref winKeyA, ref winKeyB);
				// ⑤ＲＩＰカッティング情報管理情報
				string winCancelKey	= PropResource.propRipCut.propCancelKey;						// ライセンス登録取消キー情報
				// Both values come from propRipCut as they are at call time.
				string winFormatVersion	= PropResource.propRipCut.propFormatVersion;					// ライセンス管理情報フォーマットバージョン
				// Mirrors GetCutInfo: key pair, directory, cancel key, format version.
				if(NtComDll.NtComDllCtrl.SetCutInfo(winKeyA, winKeyB, path, winCancelKey, winFormatVersion) != ComConst.AbComConst.NT_SUCCESS ){
					// Win カット情報の出力失敗.
					exceptObj.SetParameter(MiwsExcept.MiwsException.OUT_MODE_ERROUT, ActionInfo.ActConst.ST_SETCUTINFO);
					// Reported with ST_SETCUTINFO.
					throw exceptObj;
    			}
				// True only when SetCutInfo returned NT_SUCCESS.
				resultb = true;
			}
			catch(MiwsExcept.MiwsException exceptionMiws){
				exceptionMiws.NtOutwithMode();
			}
			catch(Exception exception){
				exceptObj.SetParameter(exception.Message);
				exceptObj.NtErrOutWithDialog();
			}
			finally{
				exceptObj.NtLogOut(1, ActionInfo.ActConst.OUT);
			}
			return resultb;
		}
		/// <summary>
		/// Same flow and the same 11 fields as SetupPropCopyCat(), but the record comes from
		/// GetWinInfo and failures are reported with RP_WININI under the JP_CHECINITEMP context.
		/// Both methods write into the same propCopyCat properties, so whichever runs last decides
		/// what a later Save writes.
		/// </summary>
		public bool SetupPropCopyCatinWinIni()
		{											
			// Its own context constant separates its log and error entries from the other
			// propCopyCat readers.
			MiwsExcept.MiwsException exceptObj = new MiwsExcept.MiwsException(en + ActionInfo.ActConst.JP_CHECINITEMP);
    		int winKeyA = ComConst.AbComConst.NT_SEC_KEY_CODE_G;
    		int winKeyB = ComConst.AbComConst.NT_SEC_KEY_CODE_H;
    		int size = ComConst.AbComConst.RES_MAX_SIZE;
			bool resultb = false;
			
			try{
				// ①ライセンス管理情報
				exceptObj.NtLogOut(1, ActionInfo.ActConst.IN);
				// 解錠キーコード生成.
				Code.CodeCtrl.CreateCodeNumber(ComConst.AbComConst.NT_SEC_KEY_CREATE_WIN, ref winKeyA, ref winKeyB);
				// 値受け変数
    			StringBuilder winAuthMode = new StringBuilder(size);
				StringBuilder winExpityDate = new StringBuilder(size);
				StringBuilder winProductNo = new StringBuilder(size);
				StringBuilder winRipVersion = new StringBuilder(size);
				StringBuilder winAuthDate = new StringBuilder(size);
				StringBuilder winSerialKey = new StringBuilder(size);
				StringBuilder winPcID = new StringBuilder(size);
				StringBuilder winCancelKey = new StringBuilder(size);
				StringBuilder winLocaleID = new StringBuilder(size);
				StringBuilder winUsageDate = new StringBuilder(size);
				StringBuilder winFormatVersion = new StringBuilder(size);
				// Same key pair and buffer order as GetMiwsEnvInfo; only the data source differs.
				if(NtComDll.NtComDllCtrl.GetWinInfo(winKeyA, winKeyB, winAuthMode, winExpityDate, winProductNo,winRipVersion, winAuthDate, winSerialKey, winPcID, winCancelKey,winLocaleID, winUsageDate, winFormatVersion) != ComConst.AbComConst.NT_SUCCESS ){
		            // Win情報の取得失敗.
					exceptObj.SetParameter(MiwsExcept.MiwsException.OUT_MODE_ERROUT, ActionInfo.ActConst.RP_WININI);
					// Reported with RP_WININI; propCopyCat keeps its earlier values.
					throw exceptObj;
    			}
				// 取得した管理情報をプロパティをセットする.
				PropResource.propCopyCat.propAuthMode = winAuthMode.ToString();							// ライセンス登録モード
				PropResource.propCopyCat.propExpityDate = winExpityDate.ToString();						// ライセンス登録有効期限
				PropResource.propCopyCat.propProductNo = winProductNo.ToString();							// 登録商品情報機種番号
				PropResource.propCopyCat.propRipVersion = winRipVersion.ToString();						// ＲＩＰ機能バージョン
				PropResource.propCopyCat.propAuthDate = winAuthDate.ToString();							// ライセンス登録年月日
				PropResource.propCopyCat.propSerialKey = winSerialKey.ToString();							// ライセンス登録キー情報[シリアルコード]
				PropResource.propCopyCat.propPcID = winPcID.ToString();									// ＰＣ識別コード
				PropResource.propCopyCat.propCancelKey = winCancelKey.ToString();							// ライセンス登録取消キー情報
				PropResource.propCopyCat.propLocaleID = winLocaleID.ToString();							// ライセンス管理詳細情報
				// Logs the locale ID value read from this source, as the parameterless
				// SetupPropCopyCat does for its own source.
				exceptObj.NtLogOut(1, winLocaleID.ToString());
				PropResource.propCopyCat.propUsageDate = winUsageDate.ToString();							// 有償ライセンス使用時の日付情報
				PropResource.propCopyCat.propFormatVersion = winFormatVersion.ToString();					// ライセンス管理情報部フォーマットバージョン
				resultb = true;
			}
			catch(MiwsExcept.MiwsException exceptionMiws){
				exceptionMiws.NtOutwithMode();
			}
			catch(Exception exception){
				exceptObj.SetParameter(exception.Message);
				exceptObj.NtErrOutWithDialog();
			}
			finally{
				exceptObj.NtLogOut(1, ActionInfo.ActConst.OUT);
			}
			// False whenever GetWinInfo failed or any call threw; true only after all 11
			// assignments.
			return resultb;
		}	
	}
}
