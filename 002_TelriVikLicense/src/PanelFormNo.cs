namespace TelriVik.License
{
    /// <summary>
    /// 代理店認証のページ番号（WzdCtrlAuthManager の panelPageNo）
    /// </summary>
    static class PanelFormNo
    {
        public const int PAGE_NO_07 = 7;
        public const int PAGE_NO_09 = 9;
    }
}
