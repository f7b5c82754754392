namespace NorreRa.Commad
{
    /// <summary>
    /// ログ出力レベル
    /// </summary>
    public static class EnumDumpFlag
    {
        /// <summary>関数の入口・出口</summary>
        public const int FUNCIN = 1;
    }
}
