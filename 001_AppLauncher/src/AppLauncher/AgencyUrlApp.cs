/*
 * Opens the address held in AppSettings.AGENCY_URL with Process.Start and reports success whenever
 * that call does not throw.
 */
using TelriVik.Launcher;

namespace AppLauncher
{
    /**
	* @brief AgencyUrlAppクラス
	* @note 
	* 
	* - ライセンスページを表示する
	* --
	*/
    internal class AgencyUrlApp : AbAppExecute
    {
        public override bool processStart()
        {
            System.Diagnostics.Process.Start(AppSettings.AGENCY_URL);
            return true;
        }

        
    }
}
