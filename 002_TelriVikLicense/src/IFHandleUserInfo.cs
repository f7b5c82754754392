namespace TelriVik.License
{
	/// <summary>
	/// ユーザー情報の扱い（必須入力／任意入力）
	/// </summary>
	public interface IFHandleUserInfo
	{
		/// <summary>保存済みのユーザー情報を取得</summary>
		void Create(UserInfoParam param);
		/// <summary>入力内容の確認</summary>
		bool IsCorrect(UserInfoParam param);
		/// <summary>入力内容の整形</summary>
		void Format(UserInfoParam param);
		/// <summary>ユーザー情報の登録（Web サービス経由）</summary>
		void Regist(UserInfoParam userinfoparam, LicenseParam licenseparam);
		/// <summary>ユーザー情報の保存</summary>
		void Save(UserInfoParam param);
	}
}
