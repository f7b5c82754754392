/*
 * Supplies the authentication wizard's controller and page manager; the WzdMainForm constructor
 * creates them through these overrides.
 */
namespace TelriVik.License
{
    /// <summary>
    /// ライセンス認証ウィザード
    /// </summary>
    public class WzdAuthMainForm : WzdMainForm
    {
        public override void CreateWzdMainFormCtrl()
        {
            wzdMainFormCtrl = new WzdAuthMainFormCtrl();
        }

        public override void CreateWzdCtrlManager()
        {
            wzdCtrlManager = new WzdCtrlAuthManager();
        }
    }
}
