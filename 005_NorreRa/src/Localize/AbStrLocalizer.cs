/*
 * Holds the current UI culture's language codes and a table of localized strings, and locates the
 * localized string resource file. getLocalizeFolderPath reads the folder from a registry value
 * under the InitData key when HKLM access is on, otherwise uses the parent of the executable's
 * folder and caches it, then appends the folder-name constant. getFilePath adds the resource
 * directory and file name and checks that the file exists. setLocalizeID fills the table through
 * ConstructLocalizeID and getString reads it. Failures are written to the console and returned as
 * null.
 */
using System;
using System.Globalization;
using System.IO;

using NorreRa.ActionInfo;
using NorreRa.Initialize;


namespace NorreRa.Localize
{
	/// <summary>
	/// 文字列ローカライザ
	/// </summary>
    public partial class AbStrLocalizer
	{
		/// <summary>２文字言語コード</summary>
		private string				_twoLang;
		/// <summary>言語コード</summary>
		private string				_lang;
		/// <summary>IDリスト</summary>
		private System.Collections.Hashtable _table;
		/// <summary>ローカライズ文字列ファイルパス</summary>
		private string				_localizeFolderPath;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AbStrLocalizer()
		{
			// Both codes stay empty until getLang runs; propLang and propTwoLang return them as
			// stored.
			this._twoLang = "";

			this._lang = "";

			// Keys are entry names; getString casts each value to String.
			this._table = new System.Collections.Hashtable();
			this._table.Clear();

			this._localizeFolderPath = "";
		}



		/// <summary>
		/// 現在の言語を取得
		/// </summary>
        public void getLang()
		{
			// A culture of ja-JP sets _lang to "ja-JP" and _twoLang to "ja".
			CultureInfo culc = CultureInfo.CurrentUICulture;

			this._lang = culc.Name;
			this._twoLang = culc.TwoLetterISOLanguageName;

			return;
		}


	    /// <summary>
		/// 文字列ファイル格納ディレクトリの絶対パスを返す
		/// </summary>
		/// <returns>文字列ファイル格納ディレクトリの絶対パス</returns>
		/// <remarks>文字列ファイル格納ディレクトリがレジストリに登録してある場合は、その絶対パスを返す</remarks>
        public String getLocalizeFolderPath()
		{
			String folderPath = null;
			String strError = null;
			try
			{
				if (InitData.Instance.AcsHKLM)
				{
                    // The registry is read on every call; a missing subkey leaves regKey null and
                    // the resulting exception ends in the catch, returning null.
                    Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(InitData.Instance.RegWeb);
					folderPath = (String)regKey.GetValue(AbActionInfo.propNames.strLocalizeStringFolderPath);
					regKey.Close();
				} else
				if (this._localizeFolderPath == "")
				{
					folderPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
					folderPath = System.IO.Path.GetDirectoryName(folderPath);
					folderPath = System.IO.Directory.GetParent(folderPath).ToString();
					// Cached so later calls skip the reflection lookup; this cache is used only
					// when HKLM access is off.
					this._localizeFolderPath = folderPath;
				}
				else
				{
					folderPath = this._localizeFolderPath;
				}

				// A missing registry value leads here.
				if (folderPath == null)
				{
                    strError = String.Format(AbActionInfo.propNames.strMessageNullReferenceException1, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, AbActionInfo.propNames.strReferenceParam1);
					throw new Exception(strError);
				}

                // The folder name is appended only on success, so a null return signals failure.
                folderPath = folderPath + AbActionInfo.propNames.strLocalizeStringFolderName; 
			}
			catch (System.Exception error)
			{
                // 初めてローカルID取得処理が行われる可能性あるため、ローカライズ前文字列のまま記載しておく
				System.Console.WriteLine(StrLocConst.CCHAR_STR_EXCEPTION_PRE + error.Message + StrLocConst.CCHAR_STR_EXCEPTION_SUF);
			}
			return (folderPath);
		}


		/// <summary>
		/// IDを取得
		/// </summary>
		/// <returns>ID ファイルパス</returns>
		public String getFilePath()
		{
			String filePath = null;
			// Resolved before the try, so a null folder does not stop this method.
			String localizePath = getLocalizeFolderPath();

			String strError = null;
			String strErrorParam0 = AbActionInfo.propNames.strLocalizeFileName;

			String resPath = null;

			try
			{
				// The path is the folder, then the resource directory, then the file name.
				resPath = localizePath + AbActionInfo.propNames.strDirectoryNameResource + strErrorParam0; 

				if (!System.IO.File.Exists(resPath))
				{
					strError = String.Format(AbActionInfo.propNames.strFileNotExistException1, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, AbActionInfo.propNames.strFilePathParam1, strErrorParam0);
					throw new Exception(strError);
				} // if

				filePath = resPath;
			}
			catch (System.Exception error)
			{
                // 初めてローカルID取得処理が行われる可能性あるため、ローカライズ前文字列のまま記載しておく
                System.Console.WriteLine(StrLocConst.CCHAR_STR_EXCEPTION_PRE + error.Message + StrLocConst.CCHAR_STR_EXCEPTION_SUF);

				// A missing file gives null, not a path.
				filePath = null;
			}
			return (filePath);
		}




		/// <summary>
		/// ローカライズIDをリストにセット
		/// </summary>
		/// <param name="filePath">ローカライズファイル</param>
		/// <param name="SheetName">シート名</param>
		/// <returns>TrueならＯＫ、FalseならＮＧ</returns>
        public Boolean setLocalizeID(String filePath, String SheetName)
		{
			return ConstructLocalizeID(filePath, SheetName);
		}


		/// <summary>
		/// エントリーに対する文字列を返す
		/// </summary>
		/// <param name="keyName">エントリー名</param>
		/// <returns>エントリーに対する文字列</returns>
        public String getString(String keyName)
		{
            // Missing keys, and keys stored with a null value, return CCHAR_STR_KEYNAMES_INIT
            // instead of null.
            return (this._table[keyName] == null ? StrLocConst.CCHAR_STR_KEYNAMES_INIT : (String)this._table[keyName]);
		}


		/// <summary>
		/// 言語コードを返す
		/// </summary>
		/// <returns>言語コード</returns>
		public String propLang
		{
			get
			{
				return (this._lang);
			}
		}


		/// <summary>
		/// ２文字言語コードを返す
		/// </summary>
		/// <returns>２文字言語コード</returns>
		public String propTwoLang
		{
			get
			{
				return (this._twoLang);
			}
		}

	}
}
