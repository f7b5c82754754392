/*
 * Reads, writes, tests and deletes named setting entries under a key, choosing on each call
 * between NtComDllCtrl functions and a one-line text file per entry. Each entry method first
 * resolves iCheck: the ON value becomes ADMIN or USERS through IsAdmin, any other value is used as
 * given, and only ADMIN reaches NtComDllCtrl. The file route maps key and entry to a path with
 * GetRegFileName, then reads with Read1Line or writes with Write1Line, which use one shared
 * encoding. The logging methods open a MiwsException titled mLogTitle plus their own suffix, show
 * other exceptions in an error dialog and report failure through their return value.
 */
using System;
using System.Threading;
using System.Text;
using System.Security.Principal;
using System.IO;

using NorreRa.ComConst;
using NorreRa.Initialize;
using NorreRa.MiwsExcept;
using NorreRa.NtComDll;

namespace NorreRa.RegFile
{
    /// <summary>
    /// RL専用レジストリ
    /// </summary>
    public class RegFileAccess
    {
        #region Type Member
        /// <summary>
        /// Prefix for every log title in this class; each method appends its own suffix when it
        /// creates its MiwsException.
        /// </summary>
        private string mLogTitle;
        private string mLogObLine;
        #endregion

        public RegFileAccess()
        {
            // module info.
            this.mLogTitle = ActionInfo.u.ix();
        }

        //--------Define methods
        #region Method

        public bool IsAdmin()
        {
            // Called by each entry method whose iCheck is ON, so the role test runs, and logs,
            // once per such call.
            WindowsPrincipal who;
            // Starts false, so a failure in the role check reports the caller as no administrator
            // after the error dialog.
            bool isAdmin = false;

            // Log
            MiwsException mne = new MiwsException(mLogTitle + ActionInfo.u.iw());

            try
            {
                // Throws InvalidCastException if the thread principal is not a WindowsPrincipal;
                // that lands in the general catch below and leaves isAdmin false.
                who = (WindowsPrincipal)Thread.CurrentPrincipal;
                if (who.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    isAdmin = true;
                }

            }
            catch (MiwsException pme)
            {
                pme.NtOutwithMode();
            }
            catch (Exception rme)
            {
                mne.SetParameter(rme.Message);
                mne.NtErrOutWithDialog();
            }
            finally
            {
                mne.NtLogOut(1, ActionInfo.u.hr());
            }

            return isAdmin;
        }


        // Function : Get SZ Entry

        public int GetSzEntry(int iCheck, int iKeyID, string wsKey, string wsEntry, out string wsInputEntry)
        {
            // Define 
            int iRet = ComConst.AbComConst.NT_FAILED;
            string wsReadEntry;

            int iAdminChk;

            // Log
            MiwsException mne = new MiwsException(mLogTitle + ActionInfo.u.iv());

            // Set before the try, so the out value is null whenever the method fails, including
            // when NtComDllCtrl returns a failure code.
            wsInputEntry = null;


            // Define
            StringBuilder wsBuf = new StringBuilder(ComConst.AbComConst.REG_MAX_KEY_SIZE);

            try
            {
                // Log
                mne.NtLogOut(1, ActionInfo.u.hq());


                // Any iCheck other than ON passes straight through, letting callers force a route
                // without a role check; for example, ON for a non-administrator becomes USERS and
                // reads the file.
                iAdminChk = iCheck;
                if (iCheck == ComConst.AbComConst.RLP_ADMIN_CHECK_ON)
                {
                    if (IsAdmin() == true) iAdminChk = ComConst.AbComConst.RLP_ADMIN_CHECK_ADMIN;
                    else iAdminChk = ComConst.AbComConst.RLP_ADMIN_CHECK_USERS;
                }

                // Only the ADMIN value uses NtComDllCtrl; USERS and any unknown value fall to the
                // file branch.
                if (iAdminChk == ComConst.AbComConst.RLP_ADMIN_CHECK_ADMIN)
                {
                    // Function : Get SZ Entry
                    iRet = NtComDllCtrl.GetSzEntry(iKeyID, wsKey, wsEntry, wsBuf);

                    // The buffer is copied only on NT_SUCCESS; any other code leaves wsInputEntry
                    // null.
                    if (iRet == AbComConst.NT_SUCCESS)
                    {
                        wsInputEntry = wsBuf.ToString();
                    }
                }
                else
                {
                    // ファイルからエントリーを取得
                    if (this.Read1Line(this.GetRegFileName(wsKey, wsEntry), out wsReadEntry))
                    {
                        // An existing but empty file makes Read1Line succeed with a null line, so
                        // this returns NT_SUCCESS with wsInputEntry null.
                        wsInputEntry = wsReadEntry;
                        iRet = ComConst.AbComConst.NT_SUCCESS;
                    }
                    else
                    {
                        // A missing file gives false from Read1Line without a dialog.
                        iRet = ComConst.AbComConst.NT_FAILED;
                    }
                }
            }
            catch (MiwsException pme)
            {
                pme.NtOutwithMode();
            }
            catch (Exception rme)
            {
                mne.SetParameter(rme.Message);
                mne.NtErrOutWithDialog();
            }
            finally
            {
                mne.NtLogOut(1, ActionInfo.u.hr());
            }

            // A caught exception leaves iRet at NT_FAILED unless a branch had already set it.
            return iRet;
        }


        // Function : Set Entry

        public int SetSzEntry(int iCheck, int iKeyID, string wsKey, string wsEntry, string wsOutputEntry)
        {

            // Define 
            int iRet = ComConst.AbComConst.NT_FAILED;
            int iAdminChk;

            // Log
            MiwsException mne = new MiwsException(mLogTitle + ActionInfo.u.iu());
            try
            {
                //Trace
                mne.NtLogOut(1, ActionInfo.u.hq());

                // Same routing as GetSzEntry: ON is resolved by IsAdmin, other values are used as
                // given.
                iAdminChk = iCheck;
                if (iCheck == ComConst.AbComConst.RLP_ADMIN_CHECK_ON)
                {
                    if (IsAdmin() == true) iAdminChk = ComConst.AbComConst.RLP_ADMIN_CHECK_ADMIN;
                    else iAdminChk = ComConst.AbComConst.RLP_ADMIN_CHECK_USERS;
                }

                if (iAdminChk == ComConst.AbComConst.RLP_ADMIN_CHECK_ADMIN)
                {
                    iRet = NtComDllCtrl.SetSzEntry(iKeyID, wsKey, wsEntry, wsOutputEntry);
                }
                else
                {
                    // ファイルにエントリーを登録
                    if (this.Write1Line(this.GetRegFileName(wsKey, wsEntry), wsOutputEntry))
                    {
                        // Write1Line replaces the whole file with wsOutputEntry plus a line break.
                        iRet = ComConst.AbComConst.NT_SUCCESS;
                    }
                    else
                    {
                        // Reached when wsOutputEntry is null, which leaves the file untouched, or
                        // when the write threw inside Write1Line, which already showed its own
                        // dialog.
                        iRet = ComConst.AbComConst.NT_FAILED;
                    }
                }
            }
            catch (MiwsException pme)
            {
                pme.NtOutwithMode();
            }
            catch (Exception rme)
            {
                mne.SetParameter(rme.Message);
                mne.NtErrOutWithDialog();
            }
            finally
            {
                mne.NtLogOut(1, ActionInfo.u.hr());
            }


            // Exit. 
            return iRet;
        }

        // Function : Get DW Entry
        // in     : iKeyID
        // in     : wsKey
        // in     : wsEntry
        // out    : dwInputEntry

        public int GetDWordEntry(int iCheck, int iKeyID, string wsKey, string wsEntry, out uint dwInputEntry)
        {
            // Define 
            int iRet = ComConst.AbComConst.NT_FAILED;
            int iAdminChk;
            string wsReadEntry;

            // Log
            MiwsException mne = new MiwsException(mLogTitle + ActionInfo.u.it());

            // Zero is what the caller sees on any failure, because the parse result is stored only
            // after uint.Parse succeeds.
            dwInputEntry = 0;
            try
            {
                //Trace
                mne.NtLogOut(1, ActionInfo.u.hq());

                iAdminChk = iCheck;
                if (iCheck == ComConst.AbComConst.RLP_ADMIN_CHECK_ON)
                {
                    if (IsAdmin() == true) iAdminChk = ComConst.AbComConst.RLP_ADMIN_CHECK_ADMIN;
                    else iAdminChk = ComConst.AbComConst.RLP_ADMIN_CHECK_USERS;
                }

                if (iAdminChk == ComConst.AbComConst.RLP_ADMIN_CHECK_ADMIN)
                {
                    // NtComDllCtrl fills the value through the ref argument, and its result code
                    // is returned unchanged.
                    iRet = NtComDllCtrl.GetDWordEntry(iKeyID, wsKey, wsEntry, ref dwInputEntry);
                }
                else
                {
                    // ファイルからエントリーを取得
                    if (this.Read1Line(this.GetRegFileName(wsKey, wsEntry), out wsReadEntry))
                    {
                        // uint.Parse throws on an empty file (null line), on text such as "abc" or
                        // on a number above 4294967295; the general catch then shows the dialog,
                        // and the method returns NT_FAILED with dwInputEntry 0.
                        dwInputEntry = uint.Parse(wsReadEntry);
                        iRet = ComConst.AbComConst.NT_SUCCESS;
                    }
                    else
                    {
                        iRet = ComConst.AbComConst.NT_FAILED;
                    }
                }
            }
            catch (MiwsException pme)
            {
                pme.NtOutwithMode();
            }
            catch (Exception rme)
            {
                mne.SetParameter(rme.Message);
                mne.NtErrOutWithDialog();
            }
            finally
            {
                mne.NtLogOut(1, ActionInfo.u.hr());
            }

            return iRet;
        }

        // Function : Set Entry

        public int SetDWordEntry(int iCheck, int iKeyID, string wsKey, string wsEntry, uint dwOutputEntry)
        {

            // Define 
            int iRet = ComConst.AbComConst.NT_FAILED;
            int iAdminChk;

            //Log
            MiwsException mne = new MiwsException(mLogTitle + ActionInfo.u.@is());

            try
            {
                //Trace
                mne.NtLogOut(1, ActionInfo.u.hq());

                // Same routing as the other entry methods.
                iAdminChk = iCheck;
                if (iCheck == ComConst.AbComConst.RLP_ADMIN_CHECK_ON)
                {
                    if (IsAdmin() == true) iAdminChk = ComConst.AbComConst.RLP_ADMIN_CHECK_ADMIN;
                    else iAdminChk = ComConst.AbComConst.RLP_ADMIN_CHECK_USERS;
                }

                if (iAdminChk == ComConst.AbComConst.RLP_ADMIN_CHECK_ADMIN)
                {
                    iRet = NtComDllCtrl.SetDWordEntry(iKeyID, wsKey, wsEntry, dwOutputEntry);
                }
                else
                {
                    // ファイルにエントリーを登録
                    if (this.Write1Line(this.GetRegFileName(wsKey, wsEntry), dwOutputEntry.ToString()))
                    {
                        // The value is stored as decimal text, for example 300 as the line "300",
                        // which GetDWordEntry parses back with uint.Parse.
                        iRet = ComConst.AbComConst.NT_SUCCESS;
                    }
                    else
                    {
                        iRet = ComConst.AbComConst.NT_FAILED;
                    }
                }
            }
            catch (MiwsException pme)
            {
                pme.NtOutwithMode();
            }
            catch (Exception rme)
            {
                mne.SetParameter(rme.Message);
                mne.NtErrOutWithDialog();
            }
            finally
            {
                mne.NtLogOut(1, ActionInfo.u.hr());
            }

            // Exit. 
            return iRet;
        }

        // Function : Is exist entry
        public bool IsExistEntry(int iCheck, int iKeyID, string wsKey, string wsEntry)
        {
            // Define 
            int iAdminChk;
            // Starts false, so an exception in either branch makes the entry look absent.
            bool rc = false;
            //Log
            MiwsException mne = new MiwsException(mLogTitle + ActionInfo.u.iq());

            try
            {
                //Trace
                mne.NtLogOut(1, ActionInfo.u.hq());

                iAdminChk = iCheck;
                if (iCheck == ComConst.AbComConst.RLP_ADMIN_CHECK_ON)
                {
                    if (IsAdmin() == true) iAdminChk = ComConst.AbComConst.RLP_ADMIN_CHECK_ADMIN;
                    else iAdminChk = ComConst.AbComConst.RLP_ADMIN_CHECK_USERS;
                }

                if (iAdminChk == ComConst.AbComConst.RLP_ADMIN_CHECK_ADMIN)
                {
                    // The result is passed through unchanged; any exception leaves rc false.
                    rc = NtComDllCtrl.IsExistEntry(iKeyID, wsKey, wsEntry);
                }
                else
                {
                    // File.Exists returns false rather than throwing for a missing, unreadable or
                    // invalid path, so in this branch only GetRegFileName can raise an exception.
                    rc = File.Exists(this.GetRegFileName(wsKey, wsEntry));
                }
            }
            catch (MiwsException pme)
            {
                pme.NtOutwithMode();
            }
            catch (Exception rme)
            {
                mne.SetParameter(rme.Message);
                mne.NtErrOutWithDialog();
            }
            finally
            {
                mne.NtLogOut(1, ActionInfo.u.hr());
            }
            return rc;
        }

        // Function : Del entry

        public int DelEntry(int iCheck, int iKeyID, string wsKey, string wsEntry)
        {

            // Define 
            int iRet = ComConst.AbComConst.NT_FAILED;
            int iAdminChk;
            //Log
            MiwsException mne = new MiwsException(mLogTitle + ActionInfo.u.ip());

            try
            {
                //Trace
                mne.NtLogOut(1, ActionInfo.u.hq());

                iAdminChk = iCheck;
                if (iCheck == ComConst.AbComConst.RLP_ADMIN_CHECK_ON)
                {
                    if (IsAdmin() == true) iAdminChk = ComConst.AbComConst.RLP_ADMIN_CHECK_ADMIN;
                    else iAdminChk = ComConst.AbComConst.RLP_ADMIN_CHECK_USERS;
                }

                if (iAdminChk == ComConst.AbComConst.RLP_ADMIN_CHECK_ADMIN)
                {
                    iRet = NtComDllCtrl.DelEntry(iKeyID, wsKey, wsEntry);
                }
                else
                {
                    // File.Delete does not throw when the file is absent, so deleting a missing
                    // entry still returns NT_SUCCESS; a missing folder or a locked file throws and
                    // ends with NT_FAILED.
                    File.Delete(this.GetRegFileName(wsKey, wsEntry));
                    iRet = ComConst.AbComConst.NT_SUCCESS;
                }
            }
            catch (MiwsException pme)
            {
                pme.NtOutwithMode();
            }
            catch (Exception rme)
            {
                mne.SetParameter(rme.Message);
                mne.NtErrOutWithDialog();
            }
            finally
            {
                mne.NtLogOut(1, ActionInfo.u.hr());
            }

            // Exit. 
            return iRet;
        }

        /// <summary>
        /// 指定したファイルを読み込みます
        /// </summary> 
        /// <returns>成否</returns> 
        /// <param name="filePath">読み取り元ファイルのパス</param> 
        /// <param name="enc">テキストファイルのエンコーディング</param> 
        /// <param name="dataLine">戻り値テキスト</param>
        public bool Read1Line(string filePath, Encoding enc, out string dataLine)
        {
            // Stays false for a missing file, which returns without a dialog.
            bool isSuccess = false;
            string tmpData;
            byte[] tmpByte;

            //Log
            MiwsException mne = new MiwsException(mLogTitle + ActionInfo.u.io());
            dataLine = null;

            try
            {
                //Trace
                mne.NtLogOut(1, ActionInfo.u.hq());
                
                // A missing file is not treated as an error: nothing is logged as a failure and
                // false is returned.
                if (File.Exists(filePath))
                {
                    //ファイルを開く
                    StreamReader sr = new StreamReader(filePath, enc);

                    //ファイルから1行読み取る
                    tmpData = sr.ReadLine();

                    //閉じる
                    sr.Close();

                    // ReadLine returns null only when the file has no characters; a file holding
                    // just a line break gives an empty string.
                    if (tmpData != null)
                    {
                        tmpByte = Encoding.UTF8.GetBytes(tmpData); // UTF-8
                        dataLine = Encoding.UTF8.GetString(tmpByte);
                    }
                    else
                    {
                        dataLine = null;
                    }

                    // True even when dataLine is null, so callers must read a null line as an
                    // empty file, not as a failure.
                    isSuccess = true;
                }
            }
            catch (MiwsException pme)
            {
                pme.NtOutwithMode();
            }
            catch (Exception rme)
            {
                mne.SetParameter(rme.Message);
                mne.NtErrOutWithDialog();
            }
            finally
            {
                mne.NtLogOut(1, ActionInfo.u.hr());
            }

            return (isSuccess);
        }

        /// <summary>
        /// 指定したファイルを読み込みます
        /// </summary> 
        /// <returns>成否</returns> 
        /// <param name="filePath">読み取り元ファイルのパス</param>
        public bool Read1Line(string filePath, out string dataLine)
        {

            bool isSuccess = false;
            string tmpData;
            byte[] tmpByte;

            //Log
            MiwsException mne = new MiwsException(mLogTitle + ActionInfo.u.io());
            dataLine = null;

            try
            {
                //Trace
                mne.NtLogOut(1, ActionInfo.u.hq());

                // Uses the same ActionInfo.u.im() encoding as Write1Line, so a written value reads
                // back as the same text; only the first line comes back, so a value containing a
                // line break is cut at that break.
                if (File.Exists(filePath))
                {
                    //ファイルを開く
                    StreamReader sr = new StreamReader(filePath, Encoding.GetEncoding(ActionInfo.u.im()));

                    //ファイルから1行読み取る
                    tmpData = sr.ReadLine();

                    //閉じる
                    sr.Close();


                    if (tmpData != null)
                    {
                        tmpByte = Encoding.UTF8.GetBytes(tmpData); // UTF-8
                        dataLine = Encoding.UTF8.GetString(tmpByte);
                    }
                    else
                    {
                        dataLine = null;
                    }

                    // As in the other overload, success covers both a read line and an empty file.
                    isSuccess = true;
                }
            }
            catch (MiwsException pme)
            {
                pme.NtOutwithMode();
            }
            catch (Exception rme)
            {
                mne.SetParameter(rme.Message);
                mne.NtErrOutWithDialog();
            }
            finally
            {
                mne.NtLogOut(1, ActionInfo.u.hr());
            }

            return (isSuccess);
        }


        /// <summary>
        /// 指定したファイルにテキストを1行だけ書き込む
        /// </summary>
        public bool Write1Line(string filePath, string dataLine)
        {
            bool isSuccess = false;
            string tmpData;
            byte[] tmpByte;

            //Log
            MiwsException mne = new MiwsException(mLogTitle + ActionInfo.u.il());

            try
            {
                //Trace
                mne.NtLogOut(1, ActionInfo.u.hq());

                // A null dataLine returns false without opening the file; otherwise the writer
                // opens with append false, so any earlier content is replaced rather than
                // extended.
                if (dataLine != null)
                {
                    // Convert encoding
                    tmpByte = Encoding.GetEncoding(ActionInfo.u.im()).GetBytes(dataLine);
                    // Encoding and decoding through the target encoding turns characters it cannot
                    // represent into that encoding's fallback characters before anything is
                    // written.
                    tmpData = Encoding.GetEncoding(ActionInfo.u.im()).GetString(tmpByte);

                    //ファイルを開く
                    StreamWriter sw = new StreamWriter(filePath, false, Encoding.GetEncoding(ActionInfo.u.im()));

                    //ファイルに1行.書き込む
                    sw.WriteLine(tmpData);

                    //閉じる
                    sw.Close();

                    // The line break added by WriteLine is stripped again by ReadLine, so the
                    // stored value round-trips without it.
                    isSuccess = true;
                }
            }
            catch (MiwsException pme)
            {
                pme.NtOutwithMode();
            }
            catch (Exception rme)
            {
                mne.SetParameter(rme.Message);
                mne.NtErrOutWithDialog();
            }
            finally
            {
                mne.NtLogOut(1, ActionInfo.u.hr());
            }

            return (isSuccess);
        }

        // Function : Get Reg file name.
        public string GetRegFileName(string wsKey, string wsEntry)
        {
            // There is no try or logging here: a null wsKey or a key shorter than the root throws
            // to the caller, whose own catch handles it.
            string wsRegFileName = null;
            string wsTargetKey;
            int iKeyLen, iRemainingLen;

            // The root key itself uses the two-part format with only the products path and the
            // entry.
            if (wsKey.Equals(ComConst.AbComConst.REG_KEY_ROOT))
            {
                wsRegFileName = string.Format(ActionInfo.u.ij(), InitData.Instance.GaltenexProductsPath, wsEntry);
            }
            else
            {
                // Set target key
                iKeyLen = AbComConst.REG_KEY_ROOT.Length;
                // Cuts the first REG_KEY_ROOT.Length characters without checking that they match
                // the root. With a 10-character root and a 15-character wsKey, Substring(10, 5)
                // keeps the last 5 characters; a shorter key gives a negative length and throws
                // ArgumentOutOfRangeException.
                iRemainingLen = wsKey.Length - AbComConst.REG_KEY_ROOT.Length;
                wsTargetKey = wsKey.Substring(iKeyLen, iRemainingLen);

                // The remainder keeps any leading separator it had and goes between the products
                // path and the entry in the three-part format.
                wsRegFileName = string.Format(ActionInfo.u.ik(), InitData.Instance.GaltenexProductsPath, wsTargetKey, wsEntry);
            }
            return wsRegFileName;
        }
        #endregion


    }
}
