using System;

using NorreRa.ComConst;
using NorreRa.Initialize;
using NorreRa.NtComDll;

namespace AppLauncher
{
	partial class ClientLauncher
	{
		/// <summary>
		/// 起動確認（EXE_CHECK）の引数を作る：乱数をレジストリに記録し、その冪剰余を引数で渡す
		/// </summary>
		/// <returns>起動確認の引数</returns>
		private string CreateExeCheckArg()
		{
			// The started program compares the value passed with the one stored, through the
			// same power.
			int iSetKeyValue = new Random().Next(200);
			NtComDllCtrl.SetDWordEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP, AbComConst.REG_KEY_EXE_CHECK, (uint)iSetKeyValue);
			return String.Format(AppSettings.ARG_EXE_CHECK, ModPow(iSetKeyValue, 3, 33331));
		}
	}
}
