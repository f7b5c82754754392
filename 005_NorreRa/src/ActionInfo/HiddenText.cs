using System.Runtime.CompilerServices;

namespace NorreRa.ActionInfo
{
    /// <summary>
    /// 秘匿文字列テーブルの代替（スタンドイン）が使う共通ヘルパー。
    /// The product's hidden string tables are not in this repository: each stand-in member answers
    /// its own name through this helper.
    /// </summary>
    public static class HiddenText
    {
        /// <summary>
        /// 呼び出し元メンバー名を返す
        /// </summary>
        public static string Of([CallerMemberName] string memberName = null)
        {
            return memberName;
        }
    }
}
