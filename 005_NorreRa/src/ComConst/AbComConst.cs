namespace NorreRa.ComConst {
    /// <summary>
    /// 各アクション間の定数宣言クラス
    /// </summary>
    public abstract class AbComConst {
        /// <summary>
        /// コード化で使うKEY１
        /// </summary>
        public static string CODE_SEED_KEY1 = "<CODE_SEED_KEY1>";
        /// <summary>
        /// コード化で使うIV１
        /// </summary>
        public static string CODE_SEED_IV1 = "<CODE_SEED_IV1>";
        /// <summary>
        /// コード化で使うKEY２
        /// </summary>
        public static string CODE_SEED_KEY2 = "<CODE_SEED_KEY2>";
        /// <summary>
        /// コード化で使うIV２
        /// </summary>
        public static string CODE_SEED_IV2 = "<CODE_SEED_IV2>";
        /// <summary>
        /// コード化で使うKEY３
        /// </summary>
        public static string CODE_SEED_KEY3 = "<CODE_SEED_KEY3>";
        /// <summary>
        /// コード化で使うIV３
        /// </summary>
        public static string CODE_SEED_IV3 = "<CODE_SEED_IV3>";

        /// <summary>
        /// コード化のパラメタフラグ：ネットワーク用パラメタ設定表
        /// </summary>
        public static int CODE_FLG1_NW = 0x00;
        /// <summary>
        /// コード化のパラメタフラグ：キー生成共通処理
        /// </summary>
        public static int CODE_FLG2_KEY = 0x01;
        /// <summary>
        /// コード化のパラメタフラグ：パラメタファイル用
        /// </summary>
        public static int CODE_FLG3_PARAM = 0x02;

        /// <summary>
        /// コード化キー MAXバイトサイズ
        /// </summary>
        public static int CODE_MAX_KEY_SIZE = 33;
        /// <summary>
        /// コード化IV MAXバイトサイズ
        /// </summary>
        public static int CODE_MAX_IV_SIZE = 17;

        /// <summary>
        /// Basic認証用ユーザー名１
        /// </summary>
        public static string BASE_AUTH_USER1 = "<BASIC_AUTH_USER1>";
        /// <summary>
        /// Basic認証用ユーザー名２
        /// </summary>
        public static string BASE_AUTH_USER2 = "<BASIC_AUTH_USER2>";

        /// <summary>
        /// Basic認証用パスワード１
        /// </summary>
        public static string BASE_AUTH_PASSWD1 = "<BASIC_AUTH_PASSWORD1>";
        /// <summary>
        /// Basic認証用パスワード２
        /// </summary>
        public static string BASE_AUTH_PASSWD2 = "<BASIC_AUTH_PASSWORD2>";

        /// <summary>
        /// DLL返り値：成功
        /// </summary>
        public static int NT_SUCCESS = 0;
        /// <summary>
        /// DLL返り値：失敗
        /// </summary>
        public static int NT_FAILED = -1;

        /// <summary>
        /// 秘密鍵生成AデータA
        /// </summary>
        public static int NT_SEC_KEY_CODE_A = 4266;
        /// <summary>
        /// 秘密鍵生成AデータB
        /// </summary>
        public static int NT_SEC_KEY_CODE_B = 247;
        /// <summary>
        /// 秘密鍵生成AデータC
        /// </summary>
        public static int NT_SEC_KEY_CODE_C = 4000;

        /// <summary>
        /// 秘密鍵生成BデータD
        /// </summary>
        public static int NT_SEC_KEY_CODE_D = 77;
        /// <summary>
        /// 秘密鍵生成BデータE
        /// </summary>
        public static int NT_SEC_KEY_CODE_E = 3558;

        /// <summary>
        /// 秘密鍵生成CデータF
        /// </summary>
        public static int NT_SEC_KEY_CODE_F = 8;
        /// <summary>
        /// 秘密鍵生成CデータG
        /// </summary>
        public static int NT_SEC_KEY_CODE_G = 3;
        /// <summary>
        /// 秘密鍵生成CデータH
        /// </summary>
        public static int NT_SEC_KEY_CODE_H = 5;

        /// <summary>
        /// 秘密鍵生成座標変換
        /// </summary>
        public static int NT_SEC_KEY_CREATE_CREATE = 0;
        /// <summary>
        /// 秘密鍵生成印刷
        /// </summary>
        public static int NT_SEC_KEY_CREATE_PRN = 1;
        /// <summary>
        /// 秘密鍵生成カット
        /// </summary>
        public static int NT_SEC_KEY_CREATE_CUT = 2;
        /// <summary>
        /// 秘密鍵生成ウィンドウ
        /// </summary>
        public static int NT_SEC_KEY_CREATE_WIN = 3;

        /// <summary>
        /// ログファイル出力種別 ネットワークマネージャ起動ログ
        /// </summary>
        public static int NT_LOG_ST_NTCM = 0;
        /// <summary>
        /// ログファイル出力種別 ランチャー起動ログ
        /// </summary>
        public static int NT_LOG_ST_LANC = 1;
        /// <summary>
        /// ログファイル出力種別 ライセンスログ
        /// </summary>
        public static int NT_LOG_ST_LISE = 2;
        /// <summary>
        /// ログファイル出力種別 プログラムダウンロード（アプリ）ログ
        /// </summary>
        public static int NT_LOG_ST_PROG = 3;
        /// <summary>
        /// ログファイル出力種別 自動アップデートログ
        /// </summary>
        public static int NT_LOG_ST_UPDT = 4;
        /// <summary>
        /// ログファイル出力種別 プロファイルアップデートログ
        /// </summary>
        public static int NT_LOG_ST_PRFL = 5;
        /// <summary>
        /// ログファイル出力種別 リソースファイルログ
        /// </summary>
        public static int NT_LOG_ST_RESC = 6;
        /// <summary>
        /// ログファイル出力種別 Firmware Updateログ
        /// </summary>
        public static int NT_LOG_ST_FIRM = 7;

        /// <summary>
        /// MMKカットDLLファイル名
        /// </summary>
        public static string ZENRAVIK_CUTDLL_NAME1 = "#";
        /// <summary>
        /// MMKプリントDLLファイル名
        /// </summary>
        public static string ZENRAVIK_PRNDLL_NAME1 = "#";

        /// <summary>
        /// レジストリ検索 ユーザ
        /// </summary>
        public static int REG_CURRENT_USER = 0;
        /// <summary>
        /// レジストリ検索 全ユーザ
        /// </summary>
        public static int REG_LOCAL_MACHINE = 1;

        /// <summary>
        /// RLPインストールディレクトリ（メイン）
        /// </summary>
        public static string REG_KEY_INSTALLDIR = "INSTALLDIR";
        /// <summary>
        /// バイナリファイル格納ディレクトリ
        /// </summary>
        public static string REG_KEY_BINDIR = "BINDIR";
        /// <summary>
        /// RLPルートディレクトリ
        /// </summary>
        public static string REG_KEY_ROOT = "ROOTDIR";
        /// <summary>
        /// RLPドロワーディレクトリ
        /// </summary>
        public static string REG_KEY_DEF_RLP = "DEFRLPDIR";
        /// <summary>
        /// URLIDディレクトリ
        /// </summary>
        public static string REG_KEY_DEF_WEB = "DEFWEBDIR";
        /// <summary>
        /// FirmUpテンポラリ
        /// </summary>
        public static string REG_KEY_DEF_FWUP = "DEFFWUPDIR";
        /// <summary>
        /// プログラムアップデートテンポラリ
        /// </summary>
        public static string REG_KEY_UPDATE_TMP = "UPDATETMPDIR";
        /// <summary>
        /// プログラムアップデートバイナリ格納ディレクトリ
        /// </summary>
        public static string REG_KEY_UPDATE_BINDIR = "BINDIR";
        /// <summary>
        /// MMK設定値（レジストリ削除対象）
        /// </summary>
        public static string REG_KEY_MIWS_SETTING = "MIWSSETTING";
        /// <summary>
        /// MMKプリンタ用ディレクトリ（レジストリ削除対象）
        /// </summary>
        public static string PRINTER_FOLDER = "PrinterFolder";
        /// <summary>
        /// RIPバージョン
        /// </summary>
        public static string REG_KEY_RIP_VERSION = "RipVersion";
        /// <summary>
        /// プロファイルフォルダ格納ディレクトリ
        /// </summary>
        public static string REG_KEY_PROFILE = "PLFOLDER";
        /// <summary>
        /// プロファイルファイル検索
        /// </summary>
        public static string REG_KEY_PROFILE_SEARCH = "PLFILE";
        /// <summary>
        /// FirmUp インストールモード
        /// </summary>
        public static string REG_KEY_FWUP_INSTALLMODE = "FWUPINSTALLMODE";
        /// <summary>
        /// FirmUp RLPも同時更新
        /// </summary>
        public static string REG_KEY_FWUP_WITH_RLP = "FWUPWIRTHRLP";
        /// <summary>
        /// インストールモード
        /// </summary>
        public static string REG_KEY_INSTALLMODE = "FWUPINSTALLMODE";

        /// <summary>
        /// USERID
        /// </summary>
        public static string REG_KEY_USERID = "USERID";

        /// <summary>
        /// メディア装置保持時間
        /// </summary>
        public static string REG_KEY_MEDIACNT = "MEDIA_CNT";

        /// <summary>
        /// USBポートへの常時書き込みチェック
        /// </summary>
        public static string REG_KEY_EXE_CHECK = "EXE_CHECK";

        /// <summary>
        /// FirmUp インストールモード スタンドアロン
        /// </summary>
        public static int FWUP_INSTALLMODE_STANDALON = 1;
        /// <summary>
        /// FirmUp インストールモード WithRLP
        /// </summary>
        public static int FWUP_INSTALLMODE_WITHRLP = 0;


        /// <summary>
        /// レジストリ値取得 MAXバイトサイズ
        /// </summary>
        public static int REG_MAX_KEY_SIZE = 256;

        /// <summary>
        /// MMKカットDLLファイル名
        /// </summary>
        public static string ZENRAVIK_CUTDLL_NAME2 = "GALTENEX_CUT_DLL_Func.dll";
        /// <summary>
        /// MMKプリントDLLファイル名2
        /// </summary>
        public static string ZENRAVIK_PRNDLL_NAME2 = "GALTENEX_CUT_DLL_Func.dll";

        /// <summary>
        /// XMLファイル読込成功
        /// </summary>
        public static int RET_XMLPM_SUCCESS = 0;
        /// <summary>
        /// XMLファイル読込　ファイルが存在しない
        /// </summary>
        public static int RET_XMLPM_NOTFILE = 1;
        /// <summary>
        /// XMLファイル読込　ファイル読込エラー
        /// </summary>
        public static int RET_XMLPM_ERROR = -1;

        /// <summary>
        /// XMLファイル PROXYパラメタファイル
        /// </summary>
        public static string PARAM_PROXY_FILE = "ntPrxysSetParam.xml";
        /// <summary>
        /// XMLファイル INFOパラメタファイル
        /// </summary>
        public static string PARAM_NOTIFY_FILE = "ntNfySetParam.xml";
        /// <summary>
        /// XMLファイル PROFILEパラメタファイル
        /// </summary>
        public static string PARAM_PROFILE_FILE = "ntPfsUpParam.xml";

        /// <summary>
        /// 初期ステータス名：未認証状態
        /// </summary>
        public static int LICENSE_STATUS_INIT = 0;
        /// <summary>
        /// 初期ステータス名：認証情報なし
        /// </summary>
        public static int LICENSE_STATUS_NONE = 1;
        /// <summary>
        /// 初期ステータス名：認証ＯＫ
        /// </summary>
        public static int LICENSE_STATUS_OK = 2;
        /// <summary>
        /// 初期ステータス名：プロキシ認証中
        /// </summary>
        public static int LICENSE_STATUS_PROXY = 3;
        /// <summary>
        /// 初期ステータス名：デモ認証中
        /// </summary>
        public static int LICENSE_STATUS_DEMO = 4;
        /// <summary>
        /// 初期ステータス名：認証エラー
        /// </summary>
        public static int LICENSE_STATUS_ERR = 5;


        /// <summary>
        /// アプリケーションライセンスステータス：エラー
        /// </summary>
        public static int APP_LICENSE_ERROR = 0;
        /// <summary>
        /// アプリケーションライセンスステータス：認証実行中
        /// </summary>
        public static int APP_LICENSE_AUTHENTICATING = 1;
        /// <summary>
        /// アプリケーションライセンスステータス：認証キャンセル中
        /// </summary>
        public static int APP_LICENSE_CANCELLING = 2;
        /// <summary>
        /// アプリケーションライセンスステータス：認証結果が異なる場合の再認証
        /// </summary>
        public static int APP_LICENSE_RE_AUTHENTICATING = 3;

        /// <summary>
        /// MMKカットDLLファイル名2
        /// </summary>
        public static string ZENRAVIK_CUTDLL_NAME3 = "ColorPalette Simple Pop.dll";
        /// <summary>
        /// MMKプリントDLLファイル名3
        /// </summary>
        public static string ZENRAVIK_PRNDLL_NAME3 = "ColorPalette Simple PopNR.dll";

        /// <summary>
        /// INIファイルキー名：認証情報 製品NO
        /// </summary>
        public static string INI_PRODUCTNO = "ProductNo";
        /// <summary>
        /// INIファイルキー名：認証情報 RIPバージョン
        /// </summary>
        public static string INI_RIPVERSION = "RipVer";
        /// <summary>
        /// INIファイルキー名：認証情報 認証日付
        /// </summary>
        public static string INI_AUTHDATE = "AuthDate";
        /// <summary>
        /// INIファイルキー名：認証情報 シリアルキー
        /// </summary>
        public static string INI_SERIALKEY = "SerialKey";
        /// <summary>
        /// INIファイルキー名：認証情報 パソコンID
        /// </summary>
        public static string INI_PCID = "PcId";
        /// <summary>
        /// INIファイルキー名：認証情報 キャンセルキー
        /// </summary>
        public static string INI_CANCELLEY = "PcId";
        /// <summary>
        /// INIファイルキー名：認証情報 ロケール情報
        /// </summary>
        public static string INI_LOCALID = "LocalID";
        /// <summary>
        /// INIファイルキー名：認証情報 認証モード
        /// </summary>
        public static string INI_AUTHMODE = "AuthMode";
        /// <summary>
        /// INIファイルキー名：認証情報 認証可能期限（残り日数）
        /// </summary>
        public static string INI_EXPITYDATE = "AvailableDay";
        /// <summary>
        /// INIファイルキー名：認証情報 ライセンス使用回数
        /// </summary>
        public static string INI_USAGEDATE = "AvailableDay";
        /// <summary>
        /// INIファイルキー名：認証情報 認証情報
        /// </summary>
        public static string INI_USERINFO = "PcId";


        /// <summary>
        /// レジストリ(UserInfo)値取得 MAXバイトサイズ
        /// </summary>
        public static int RES_MAX_SIZE = 256;

        /// <summary>
        /// INIファイルキー名：RemainCount アプリケーション取得[デフォルト]
        /// </summary>
        public static int RES_SIZE_USER_DEF = 64;
        /// <summary>
        /// INIファイルキー名：RemainCount アプリケーション取得[１／４]
        /// </summary>
        public static int RES_SIZE_USER_QUARTER = 256;
        /// <summary>
        /// INIファイルキー名：RemainCount アプリケーション強制取得[半分]
        /// </summary>
        public static int RES_SIZE_USER_HALF = 512;
        /// <summary>
        /// INIファイルキー名：RemainCount アプリケーション強制取得[MAX]
        /// </summary>
        public static int RES_SIZE_USER_MAX = 1024;

        /// <summary>
        /// MMKカットDLLファイル名4
        /// </summary>
        public static string ZENRAVIK_CUTDLL_NAME4 = "GALTENEX_ADMIN_DLL_Func.dll";
        /// <summary>
        /// MMKプリントDLLファイル名4
        /// </summary>
        public static string ZENRAVIK_PRNDLL_NAME4 = "GALTENEX_ADMIN_DLL_Func.dll";

        /// <summary>
        /// プログラムアップデート情報ファイル名 KEY
        /// </summary>
        public static string UPDATE_FILE_NAME_KEY = "P4R35_%5";
        /// <summary>
        /// プログラムアップデート情報ファイル名 PROFILE KEY
        /// </summary>
        public static string UPDATE_PROFILE_NAME_KEY = "PRD35_%5";
        /// <summary>
        /// プログラムアップデート情報ファイル名 拡張子
        /// </summary>
        public static string UPDATE_FILE_NAME_EXTENSION = ".zip";
        /// <summary>
        /// プログラムアップデート情報ファイル名 PROGRAMフォルダ名
        /// </summary>
        public static string PROGRAM_FOLDER = "\\program";
        /// <summary>
        /// プログラムアップデート情報ファイル名 PROFILEフォルダ名
        /// </summary>
        public static string PROFILE_FOLDER = "\\profile";
        /// <summary>
        /// プログラムアップデート情報ファイル名 Firmwareフォルダ名
        /// </summary>
        public static string FIRMWARE_FOLDER = "\\Firmware";
        /// <summary>
        /// プログラムアップデート情報ファイル名 backupフォルダ
        /// </summary>
        public static string BACKUP_FOLDER = "\\backup";
        /// <summary>
        /// プログラムアップデート情報ファイル名 saveフォルダ
        /// </summary>
        public static string DOWNLOAD_FOLDER = "\\save";
        /// <summary>
        /// プログラムアップデート情報ファイル名 TMPフォルダ
        /// </summary>
        public static string SAVE_FOLDER = "\\tmp";
        /// <summary>
        /// プログラムアップデート情報ファイル名 TMPフォルダ
        /// </summary>
        public static string TMP_FOLDER = "\\tmp\\";
        /// <summary>
        /// プログラムアップデート情報ファイル名 LOGフォルダ
        /// </summary>
        public static string LOG_FOLDER = "\\logs";

        /// <summary>
        /// プログラムアップデート情報ファイル名 ROMフォルダ
        /// </summary>
        public static string ROM_FOLDER = "\\firmup";
        /// <summary>
        /// プログラムアップデート情報ファイル名 PRMフォルダ
        /// </summary>
        public static string PRM_FOLDER = "\\firmup2";

        /// <summary>
        /// プログラムアップデート情報ファイル名 Firmwareパラメタフォルダ
        /// </summary>
        public static string UPPARM_FOLDER = "\\updatepara";

        /// <summary>
        /// プログラムアップデート情報ファイル名 Firmwareパラメタフォルダ
        /// </summary>
        public static string UNDOPARM_FOLDER = "\\undoupdatepara";

        /// <summary>
        /// プログラムアップデート情報ファイル名 Firmwareパラメタフォルダ
        /// </summary>
        public static string UNDO_FOLDER = "\\undo";

        /// <summary>
        /// プログラムアップデート情報ファイル名 profileバックアップ
        /// </summary>
        public static string DOWNLOAD_FOLDER_PROFILE = AbComConst.DOWNLOAD_FOLDER + AbComConst.PROFILE_FOLDER;
        /// <summary>
        /// プログラムアップデート情報ファイル名 programバックアップ
        /// </summary>
        public static string DOWNLOAD_FOLDER_PROGRAM = AbComConst.DOWNLOAD_FOLDER + AbComConst.PROGRAM_FOLDER;
        /// <summary>
        /// プログラムアップデート情報ファイル名 Firmwareバックアップ
        /// </summary>
        public static string DOWNLOAD_FOLDER_FIRMWARE = AbComConst.DOWNLOAD_FOLDER + AbComConst.FIRMWARE_FOLDER;
        /// <summary>
        /// プログラムアップデート情報ファイル名 ZIP用temp
        /// </summary>
        public static string TEMP_FOLDER = "\\tmp\\";
        /// <summary>
        /// プログラムアップデート情報ファイル名 ZIP用temp
        /// </summary>
        public static string UNZIP_TEMP_FOLDER = "\\tmp\\unzip";
        /// <summary>
        /// プログラムアップデート情報ファイル名 ZIP用temp2
        /// </summary>
        public static string UNZIP_TEMP_FOLDER_FIRM_PROG = "\\tmp\\firm_prog";
        /// <summary>
        /// プログラムアップデート情報ファイル名 ZIP用temp3
        /// </summary>
        public static string UNZIP_TEMP_FOLDER_FIRM = "\\tmp\\firmup";
        /// <summary>
        /// プログラムアップデート情報ファイル名 programバックアップ
        /// </summary>
        public static string BACKUP_PROGRAM_FOLDER = AbComConst.DOWNLOAD_FOLDER + AbComConst.BACKUP_FOLDER + AbComConst.PROGRAM_FOLDER;
        /// <summary>
        /// プログラムアップデート情報ファイル名 profileバックアップ
        /// </summary>
        public static string BACKUP_PROFILE_FOLDER = AbComConst.DOWNLOAD_FOLDER + AbComConst.BACKUP_FOLDER + AbComConst.PROFILE_FOLDER;
        /// <summary>
        /// プログラムアップデート情報ファイル名 プロファイルMDBファイル名
        /// </summary>
        public static string PROFILE_MDB_NAME = "profile_data.mdb";
        /// <summary>
        /// プログラムアップデート情報ファイル名 　プロファイルインストール情報ファイル名
        /// </summary>
        public static string PROFILE_INSTALL_LIST = "profile_install_list.csv";
        /// <summary>
        /// プログラムアップデート情報ファイル名 　コンバーターログファイル
        /// </summary>
        public static string CONVERTERLOG_FILE_NAME = "ConverterLog.xml";

        /// <summary>
        /// インクタイプ　放電
        /// </summary>
        public static string INKTYPE_DISCHARGE = "DS";
        /// <summary>
        /// インクタイプ　白
        /// </summary>
        public static string INKTYPE_WHITE = "WH";

        /// <summary>
        /// DatasetKey 機種名
        /// </summary>
        public static string DS_TBLKEY_MODEL = "Model";
        /// <summary>
        /// DatasetKey エリア名
        /// </summary>
        public static string DS_TBLKEY_AREA = "Area";
        /// <summary>
        /// DatasetKey カラーセット
        /// </summary>
        public static string DS_TBLKEY_COLORSET = "ColorSet";
        /// <summary>
        /// DatasetKey 機種名称
        /// </summary>
        public static string DS_CLM_NAME_MODEL = "ModelName";

        /// <summary>
        /// DatasetKey 機種名称 Subset
        /// </summary>
        public static string DS_CLM_NAME_MODELSUB = "ModelNameSub";

        /// <summary>
        /// DatasetKey 機種名称 INKNAME
        /// </summary>
        public static string DS_CLM_NAME_MODELIN = "ModelInk";

        /// <summary>
        /// DatasetKey 機種名称 INKNAME
        /// </summary>
        public static string DS_CLM_NAME_MODELIN_NAME = "ModelInkName";

        /// <summary>
        /// DatasetKey 機種名称 NAME
        /// </summary>
        public static string DS_CLM_NAME_NAME = "Name";

        /// <summary>
        /// DatasetKey 機種名称 NAME
        /// </summary>
        public static string DS_CLM_NAME_AREACD = "AreaCd";

        /// <summary>
        /// DatasetKey 機種名称 NAME
        /// </summary>
        public static string DS_CLM_NAME_INKVARIATIONCD = "InkVariationCd";


        /// <summary>
        /// RLPの更新通知に加えて、ライセンス認証まで行う。
        /// </summary>
        public static string MODE_LICENSE = "manual";

        /// <summary>
        /// RLP起動モード MPM
        /// </summary>
        public static string MODE_MPM_LICENSE = "mpmLicense";

        /// <summary>
        /// RLP起動モード SMPOP
        /// </summary>
        public static string MODE_SIMPLEPOP_LICENSE = "smpopLicense";

        /// <summary>
        /// RLP起動モード MPM
        /// </summary>
        public static string MODE_MPM_UNINST_LICENSE = "mpmuninstLicense";

        /// <summary>
        /// RLP起動モード SMPOP
        /// </summary>
        public static string MODE_SIMPLEPOP_UNINST_LICENSE = "smpopuninstLicense";

        /// <summary>
        /// プログラムダウンロード実行
        /// </summary>
        public static string MODE_PROGRAMDL = "download";

        /// <summary>
        /// プロファイルダウンロード実行
        /// </summary>
        public static string MODE_PROFILEDL = "downloadprofile";

        /// <summary>
        /// RIP SetupExe実行
        /// </summary>
        public static string MODE_RIPEXE = "ripexe";

        /// <summary>
        /// PrinterManager SetupExe実行
        /// </summary>
        public static string MODE_PRINTERMANAGER = "printermanager";

        /// <summary>
        /// ProfileManager SetupExe実行
        /// </summary>
        public static string MODE_PROFILEMANAGER = "profilemanager";

        /// <summary>
        /// プログラムアップデート実行
        /// </summary>
        public static string MODE_PROGRAMUP = "program";

        /// <summary>
        /// Admin LicensePage表示（アップデートではないので、入力されたレジストリを検査する）
        /// </summary>
        public static string MODE_AGLICENSEPAGE = "logpage";

        /// <summary>
        /// プログラム更新が伴い、StandAlone使用時の通常認証
        /// </summary>
        public static string MODE_CONFIRMLICENSE = "license";

        /// <summary>
        /// 通知専用実行
        /// </summary>
        public static string MODE_NOTIFYSETTING = "setnofity";

        /// <summary>
        /// DL待機PG起動モード Management Pattern Manager
        /// </summary>
        public static string MODE_MPMEXE = "mpm";


        /// <summary>
        /// DL待機PG起動モード Curtain_Cutter
        /// </summary>
        public static string MODE_SIMPLEPOPEXE = "SimplePop";


        /// <summary>
        /// RLP起動モード SetupDriver
        /// </summary>
        public static string MODE_FWUP_PRG_UP = "FWUpdate";

        /// <summary>
        /// 多重起動チェック
        /// </summary>
        public static string MUTEX_NAME = "CustomLauncherMutex";

        /// <summary>
        /// Firmwareパラメータ更新 製品番号
        /// </summary>
        public static string FIRMWARE_UPDATE_PRODUCT_NO = "L";

        /// <summary>
        /// Firmwareパラメータ更新 ROMファイル拡張子
        /// </summary>
        public static string FIRMWARE_ROM_FILE_NAME_EXTENSION = ".bin";

        /// <summary>
        /// Firmwareパラメータ更新 PRMファイル拡張子
        /// </summary>
        public static string FIRMWARE_PRM_FILE_NAME_EXTENSION = ".prm";

        /// <summary>
        /// Firmwareパラメータ更新 CONVERTERファイル拡張子
        /// </summary>
        public static string FIRMWARE_COMVERTER_FILE_NAME_EXTENSION = ".bin2";

        /// <summary>
        /// Firmwareパラメータ更新 パラメータファイル拡張子
        /// </summary>
        public static string FIRMWARE_PARAMETER_EXTENSION = ".PRM";

        /// <summary>
        /// Firmwareパラメータ更新 アンドゥファイル名拡張子
        /// </summary>
        public static string FIRMWARE_UNDO_FILE_NAME_EXTENSION = ".undo";

        /// <summary>
        /// UndoDialogファームウェア識別名 JF1631用
        /// </summary>
        public static string STATUS_MODEL_JF1631 = "JF-1631";

        /// <summary>
        /// UndoDialogファームウェア識別名 JF1610用
        /// </summary>
        public static string STATUS_MODEL_JF1610 = "CJV150";

        /// <summary>
        /// Both step values are public static and not readonly, so any caller can change them at
        /// runtime. Every later reader then sees the new value.
        /// </summary>
        public static int PROGRESS_STEP1 = 15;

        /// <summary>
        /// Each _CONV value is 3 higher than its plain step: 18 against 15.
        /// </summary>
        public static int PROGRESS_STEP1_CONV = 18;

        /// <summary>
        /// This currently equals PROGRESS_STEP1 (15), but the two are separate fields. Changing one
        /// does not change the other.
        /// </summary>
        public static int PROGRESS_STEP2 = 15;

        /// <summary>
        /// This currently equals PROGRESS_STEP1_CONV (18). Keep it 3 above PROGRESS_STEP2 if the
        /// pairing is to hold.
        /// </summary>
        public static int PROGRESS_STEP2_CONV = 18;

        /// <summary>
        /// Firmwareパラメータ更新 OSメンテナンス用
        /// </summary>
        public static int FIRMWARE_COMTYPE_MAINTENANCE = 1;

        /// <summary>
        /// Firmwareパラメータ更新 ザービスなしＯＳ用
        /// </summary>
        public static int FIRMWARE_COMTYPE_XP = 2;

        /// <summary>
        /// Firmwareパラメータ更新 ザービスありＯＳ用
        /// </summary>
        public static int FIRMWARE_COMTYPE_WQ = 3;

        /// <summary>
        /// Firmwareパラメータ更新 1394用バッチファイル名 STATデータ取得
        /// </summary>
        public static string FIRMWARE_1394_STAT = "01_STAT.BAT";
        /// <summary>
        /// Firmwareパラメータ更新 1394用バッチファイル名 PLOT（プロットデータ転送）
        /// </summary>
        public static string FIRMWARE_1394_PLOT = "02_PLOT.BAT";

        /// <summary>
        /// Firmwareパラメータ更新 機種未定義
        /// </summary>
        public static string FIRMWARE_NO_SERIALNUMBER = "NoSerial";

        /// <summary>
        /// Firmwareパラメータ更新 パラメータファイル行数
        /// </summary>
        public static int FIRMWARE_PARAMETER_LINE = 4;

        /// <summary>
        /// Firmware パラメータ更新プログラム“GALTENEX_PRODUCTS”からのプロダクトNAME
        /// </summary>
        public static string GALTENEX_PRODUCTS_NAME = "JF-1610";

        /// <summary>
        /// RLPインストールモード "544"
        /// </summary>
        public static int RLP_INSTALL_MODE_ADMIN = 544;

        /// <summary>
        /// RLPインストールモード "545"
        /// </summary>
        public static int RLP_INSTALL_MODE_USER = 545;

        /// <summary>
        /// RLPインストールモード 文字列
        /// </summary>

        public static string RLP_ARG_G_ADMIN = " /QUIET /STARTINSTALL /IAGREE";
        /// <summary>
        /// This string differs from RLP_ARG_G_ADMIN only by the added /DOINSTALL switch. Both start
        /// with a space so they can be appended straight after an executable path without a
        /// separator.
        /// </summary>
        public static string RLP_ARG_G_USERS = " /QUIET /STARTINSTALL /DOINSTALL /IAGREE";


        /// <summary>
        /// RLPチェックモード　管理者権限起動
        /// </summary>
        public static int RLP_ADMIN_CHECK_ON = 1;
        /// <summary>
        /// RLPチェックモード　すべてのユーザー
        /// </summary>
        public static int RLP_ADMIN_CHECK_ADMIN = 2;

        /// <summary>
        /// RLPチェックモード　該当するユーザー
        /// </summary>
        public static int RLP_ADMIN_CHECK_USERS = 3;

        /// <summary>
        /// RLP起動モード CAMLINK2
        /// </summary>
        public static string MODE_CAMLINK2EXE = "CamLink2";
        /// <summary>
        /// RLP起動モード CAMLINK2 ライセンス
        /// </summary>
        public static string MODE_CAMLINK2_LICENSE = "cl2License";
        /// <summary>
        /// RLP起動モード CAMLINK2 アンインストール
        /// </summary>
        public static string MODE_CAMLINK2_UNINST_LICENSE = "cl2uninstLicense";

        /// <summary>
        /// パスの区切り
        /// </summary>
        public static string PATH_DELIMITER = "\\";
        /// <summary>
        /// XMLファイル書込み先パスの接頭辞
        /// </summary>
        public static string C_DIR_SIGN = "";
        /// <summary>
        /// ログ出力レベル　デバッグ
        /// </summary>
        public static int LOG_LEVEL_DEBUG = 3;
        /// <summary>
        /// XmlParamIO ログ文字列
        /// </summary>
        public static string REG_XMLPARAMIO = "XmlParamIO";
        public static string MT_EXEC_LOADXMLPARAM = ".ExecLoadXmlParam";
        public static string MT_EXEC_SAVEXMLPARAM = ".ExecSaveXmlParam";
        public static string REG_ST_LOG = "Start--->";
        public static string REG_FI_LOG = "End <---";
        public static string MSG_TITLE_ERR_NOTFILE = "[ERROR] The file ";
        public static string MSG_ERROR_SCRIPT = " does not exist.";
        public static string C_SET_SERVERROR_OTHER = "[ERROR] Failed to read the XML parameter file.";
    }
}
