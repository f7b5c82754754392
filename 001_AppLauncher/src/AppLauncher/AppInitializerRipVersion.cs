/*
 * Checks that the RIP version in the registry equals the one recorded when the licence was
 * activated. CheckRipVersion reads a DWORD from the RLP registry key, runs the stored licence
 * value through CodeCtrl.CodeString, and compares the two as text. A failed read at either step
 * throws its own MiwsException, which the first catch reports; other exceptions go to an error
 * dialog. Every path logs one text at the start and another in finally.
 */
using System;

using NorreRa.Code;
using NorreRa.ComConst;
using NorreRa.Initialize;
using NorreRa.MiwsExcept;
using NorreRa.Properties.Resource;

namespace AppLauncher
{
    internal partial class AppInitializer
    {
        /// <summary>
        /// インストールされている RIP のバージョンが、ライセンス認証時の RIP のバージョンと一致するかを確認する
        /// </summary>
        /// <returns>true: 一致 / false: 不一致または取得失敗</returns>
        private bool CheckRipVersion()
        {
            // Starts false, so any exception or failed read leaves the result as a mismatch.
            bool bRet = false;
            uint uiRipVersion;
            string strLicenseVersion = null;

            MiwsException oMe = new MiwsException(this.__strModuleName + ".CheckRipVersion");
            try
            {
                oMe.NtLogOut(1, StringTable.GetText002());

                // インストールされている RIP のバージョン
                if (this._objRegFileAccess.GetDWordEntry(AbComConst.RLP_ADMIN_CHECK_USERS
                                                       , AbComConst.REG_LOCAL_MACHINE
                                                       , InitData.Instance.RegRLP
                                                       , AbComConst.REG_KEY_RIP_VERSION
                                                       , out uiRipVersion) != AbComConst.NT_SUCCESS)
                {
                    // oMe itself is thrown, so the MiwsException catch reports it with the ERROUT
                    // mode set here.
                    oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, "Failed to read the RIP version.");
                    throw oMe;
                }

                // ライセンス認証時に記録した RIP のバージョン（暗号化済み）
                if (!CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propRipVersion, out strLicenseVersion))
                {
                    oMe.SetParameter(MiwsException.OUT_MODE_ERROUT, "Failed to read the licensed RIP version.");
                    throw oMe;
                }

                // The licence covers the RIP version it was activated with, and only that one.
                bRet = (uiRipVersion.ToString() == strLicenseVersion);
            }
            catch (MiwsException oExc)
            {
                oExc.NtOutwithMode();
            }
            catch (Exception oExc)
            {
                oMe.SetParameter(oExc.Message);
                oMe.NtErrOutWithDialog();
            }
            finally
            {
                // ログ情報の出力
                oMe.NtLogOut(1, StringTable.GetText003());
            }

            // The comparison uses the decimal text of the DWORD: 1234 becomes "1234", which
            // matches only that exact string, not "01234" and not a null result.
            return bRet;
        }
    }
}
