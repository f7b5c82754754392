/*
 * Supplies the cancellation wizard's controller and page manager; the WzdMainForm constructor
 * creates them through these two overrides.
 */
namespace TelriVik.License
{
    /// <summary>
    /// ライセンス認証解除ウィザード
    /// </summary>
    public class WzdCancelMainForm : WzdMainForm
    {
        public override void CreateWzdMainFormCtrl()
        {
            wzdMainFormCtrl = new WzdCancelMainFormCtrl();
        }

        public override void CreateWzdCtrlManager()
        {
            wzdCtrlManager = new WzdCtrlCancelManager();
        }
    }
}
