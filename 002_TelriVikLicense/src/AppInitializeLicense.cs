/*
 * Supplies the module name for AbAppInitialize: it takes this assembly's first module and keeps
 * only the text before its first dot.
 */
using System;

using NorreRa.Initialize;
using System.Reflection;
using NorreRa.Localize;
using NorreRa.NtComDll;

namespace TelriVik.License
{
	public class AppInitializeLicense : AbAppInitialize
	{
		public AppInitializeLicense()
		{
		}

		public override void setModuleName()
		{
			//モジュール名取得
			Module module = Assembly.GetExecutingAssembly().GetModules()[0];
			//モジュール名はdllを含む為除去
			string[] aryModule = module.Name.Split('.');
			// For "Name.dll" this keeps "Name"; a name containing more dots keeps only its first
			// segment.
			i_ModuleName = aryModule[0];
		}
	}



}
