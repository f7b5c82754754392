/*
 * Maps setting keys to literal texts.
 */
using System.Collections.Generic;

namespace NorreRa.ActionInfo
{
    /// <summary>
    /// アプリケーション設定文字列
    /// </summary>
    public static class ApplicationCast
    {
        /// <summary>
        /// The field is readonly, but the dictionary's entries can still be changed. Lookup is
        /// case-sensitive, a missing key makes the indexer throw KeyNotFoundException, and a
        /// repeated key here would throw while the class initializes.
        /// </summary>
        public static readonly Dictionary<string, string> Items = new Dictionary<string, string>
        {
            { "$M$sys_program_files", "ProgramFiles" },
            { "$M$lit_sys_path_col", "WebLiteral" },
            { "$B$exl_to_sheetIsNone", "The sheet does not exist." },
            { "$M$exl_to_Failed", "Message:[" },
            { "$B$exl_to_failed_last", "]" },
            { "$M$sheet_true", "1" },
            { "$M$str_true", "TRUE" },
            { "$M$str_false", "FALSE" },
        };
    }
}
