/*
 * Looks up one output-setting name in the profile database by model code, model sub-code and
 * setting code. It returns null when no row matches, when the field is DB null, or when any step
 * fails. Entry and exit are logged through a MiwsException. A failed beforeProc is reported in its
 * set mode, and any other exception is shown with a dialog.
 */
using System;
using System.Data.OleDb;
using NorreRa.Commad;
using NorreRa.MiwsExcept;

namespace NorreRa.ProfileMDB
{
    public partial class ProfilemdbCtrl
    {
        /// <summary>
        /// 補正種類名読込
        /// </summary>
        /// <param name="machineCD">プリンタCD</param>
        /// <param name="machineSubCD">プリンタSubCD</param>
        /// <param name="outputsettingcd">補正種類CD</param>
        /// <returns>補正種類名、見つからない・エラーの場合はnull</returns>
        private String readOutputSettingName(String machineCD, String machineSubCD, String outputsettingcd)
        {
            String ret = null;
            String errMode = null;
            MiwsException mx = new MiwsException(CLASS_NAME + ".readOutputSettingName");

            try
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hq());

                // beforeProc must succeed before the query runs. Otherwise the error mode is set
                // on mx and mx itself is thrown, which lands in the MiwsException catch below.
                if (!beforeProc())
                {
                    errMode = ActionInfo.u.kd();
                    mx.SetParameter(MiwsException.OUT_MODE_ERROUT, errMode);
                    throw mx;
                }

                // 検索実行（値はパラメータで渡す）
                using (OleDbConnection cnn = new OleDbConnection(_connectStr))
                using (OleDbCommand cmd = new OleDbCommand(
                    "SELECT OutputSettingName FROM OutputSetting WHERE ModelCode = ? AND ModelSubCode = ? AND OutputSettingCode = ?", cnn))
                {
                    // OleDb matches parameters to the ? marks by position, not by name, so these
                    // three must keep the query's order. A null code is sent as DBNull, and since
                    // = ? never matches NULL in SQL, the lookup then gives null.
                    cmd.Parameters.AddWithValue("ModelCode", (object)machineCD ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("ModelSubCode", (object)machineSubCD ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("OutputSettingCode", (object)outputsettingcd ?? DBNull.Value);
                    cnn.Open();
                    // ExecuteScalar gives the first column of the first row. It gives null when
                    // there is no row, and DBNull when the field is empty; both leave ret null.
                    object name = cmd.ExecuteScalar();
                    if (name != null && name != DBNull.Value)
                    {
                        ret = name.ToString();
                    }
                }
            }
            catch (MiwsException MiExc)
            {
                MiExc.NtOutwithMode();
            }
            catch (System.Exception exc)
            {
                mx.SetParameter(exc.Message);
                mx.NtErrOutWithDialog();
            }
            finally
            {
                mx.NtLogOut(EnumDumpFlag.FUNCIN, ActionInfo.u.hr());
            }

            return ret;
        }
    }
}
