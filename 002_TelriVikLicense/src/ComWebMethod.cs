/*
 * Builds the web service client that AuthLicense uses, attaching the proxy from InitData's proxy
 * settings when they are enabled. Failures are reported through the exception's own output and not
 * rethrown, so GetEllerenInstance then returns null.
 */
using System;
using System.Net;

using NorreRa.Initialize;
using NorreRa.Localize;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.XmlParam.EllerenProxy;

namespace TelriVik.License
{
	class ComWebMethod
	{
		private string i_className = "ComWebMethod";

		public ComWebMethod()
		{
		}

		/// <summary>
		/// Web呼出インスタンス取得
		/// </summary>
		/// <returns></returns>
		public miws.miws GetEllerenInstance()
		{
			WebProxy        proxy = null;
			XmlParamProxy   xmlParamProxy = null;
			miws.miws           ellerenInstance = null;
			miws.miws           objElleren = null;


			EllerenException      ellerenException = new EllerenException(i_className + "(GetEllerenInstance)");

			try
			{
				ellerenException.NtLogOut(1, "Start--->");

				ellerenInstance = new miws.miws();
				xmlParamProxy = InitData.Instance.ParamProxyInstance;

				// With proxy use enabled, a null proxy from GetProxyInfo is treated as an error
				// and no client is returned.
				if (xmlParamProxy.propUse == true)
				{
					proxy = xmlParamProxy.GetProxyInfo();

					if (proxy == null)
					{
						ellerenException.SetParameter(EllerenException.OUT_MODE_ERROUT, "Can not get proxy server info.");
						throw ellerenException;
					}

					ellerenInstance.Proxy = proxy;
				}

				// Assigned only after proxy setup succeeds, so any exception above leaves the
				// result null.
				objElleren = ellerenInstance;
			}
			catch (EllerenException ellerenEx)
			{
				ellerenEx.NtOutwithMode();
			}
			catch (Exception ex)
			{
				ellerenException.SetParameter(ex.Message);
				ellerenException.NtErrOutWithDialog();
			}
			finally
			{
				ellerenException.NtLogOut(1, "End <---");
			}

			return objElleren;
		}
	}
}
