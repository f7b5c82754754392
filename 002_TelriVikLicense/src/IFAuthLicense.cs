namespace TelriVik.License
{
	/// <summary>
	/// ライセンス認証処理（Web サービス経由）
	/// </summary>
	public interface IFAuthLicense
	{
		/// <summary>ライセンス種別の確認</summary>
		void CheckLicense(LicenseParam param);
		/// <summary>ライセンス認証</summary>
		void Auth(LicenseParam param);
	}
}
