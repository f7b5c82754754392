/*
 * Returns, through parameterless methods, start and end markers, method names and messages for
 * encrypting and decrypting strings. It also supplies code seed values, version tags, and names
 * and message keys for file and folder checks. Each method returns a fixed literal and keeps no
 * state.
 */
namespace NorreRa.ActionInfo
{
    /// <summary>
    /// 暗号化・XMLバージョン・ファイル確認の文字列
    /// </summary>
    public static class ErrorInfo
    {
        public static string METHODIN() { return "Start--->"; }
        public static string METHODOUT() { return "End <---"; }
        /// <summary>
        /// These names already include the CodeCtrl prefix; the ConfirmFileFolder suffixes further
        /// down begin with a dot and need CONFIRM_CLASS_NAME in front.
        /// </summary>
        public static string METHODNAME_CS_CODE_STRING() { return "CodeCtrl.CodeString"; }
        public static string METHODNAME_CS_COMP_STRING() { return "CodeCtrl.CompString"; }
        public static string METHODNAME_ENCRY_PARAM2NW() { return "CodeCtrl.EncryParam2NW"; }
        public static string METHODNAME_DECRY_NW2PARAM() { return "CodeCtrl.DecryNW2Param"; }
        public static string METHODNAME_DECRY_NW2PARAM_ENCRY() { return "CodeCtrl.DecryNW2Param(encrypt)"; }
        /// <summary>
        /// Joining PARAM1, a text, PARAM2 and a flag in that order gives "encrypt: abc procFlg: 1"
        /// for text abc and flag 1.
        /// </summary>
        public static string PARAM1_CS_CODE_STRING_PLUS() { return "encrypt: "; }
        public static string PARAM1_CS_CODE_STRING_MINUS() { return "decrypt: "; }
        public static string PARAM2_CS_CODE_STRING() { return " procFlg: "; }
        public static string MSG_CODE_STRING_PARAM_ERROR() { return "The input string is empty."; }
        public static string MSG_CODE_STRING_API_ERROR() { return "Failed to get the code key."; }
        public static string MSG_CODE_INPUT_ERROR() { return "The input string is invalid."; }
        public static string MSG_CODE_DECRYPT_ERROR() { return "Failed to decrypt."; }
        public static string MSG_CODE_ENCRYPT_ERROR() { return "Failed to encrypt."; }
        /// <summary>
        /// Seed values come back as strings, so a caller that needs a number must parse them;
        /// int.Parse gives 13 for this one.
        /// </summary>
        public static string CODE_SEED_FILE_FLG1() { return "13"; }
        public static string CODE_SEED_FILE_FLG2() { return "3"; }
        public static string CODE_SEED_FILE_FLG3() { return "7"; }
        public static string CODE_SEED_FILE_FLG4() { return "2"; }
        public static string CODE_SEED_SYSTEM_FLG1() { return "11"; }
        public static string CODE_SEED_SYSTEM_FLG2() { return "5"; }
        public static string CODE_SEED_SYSTEM_FLG3() { return "3"; }
        public static string CODE_SEED_SYSTEM_FLG5() { return "7"; }
        public static string CODE_SEED_VERSION() { return "1"; }
        public static string GET_VERSION_TYPE() { return "Version"; }
        /// <summary>
        /// GET_VERSION_VALUE and GET_VERSION_VALUE_PROD both return "1", so their results compare
        /// equal.
        /// </summary>
        public static string GET_VERSION_VALUE() { return "1"; }
        public static string GET_VERSION_VALUE_PROD() { return "1"; }
        /// <summary>
        /// Placed before a suffix below, this gives names such as "ConfirmFileFolder.IsFileExist".
        /// </summary>
        public static string CONFIRM_CLASS_NAME() { return "ConfirmFileFolder"; }
        public static string LOGOUT_FUNCNAME_CONFIRM_SELECT() { return ".ConfirmFileSelect"; }
        public static string LOGOUT_FUNCNAME_CONFIRM_EXIST() { return ".IsFileExist"; }
        public static string LOGOUT_FUNCNAME_IS_WRITABLE() { return ".IsWritable"; }
        /// <summary>メッセージシートのキー</summary>
        public static string ERR_FILENOTEXIST() { return "ECOM:002"; }
        /// <summary>
        /// Each key has the ECOM: prefix and differs only by its number, so each must stay distinct
        /// for its message sheet entry to be found.
        /// </summary>
        public static string ERR_NOSELECT() { return "ECOM:003"; }
        public static string ERR_FOLDERNOTEXIST() { return "ECOM:004"; }
        public static string ERR_DOESNTEXIST() { return "ECOM:005"; }
        public static string ERR_READONLY() { return "ECOM:006"; }
    }
}
