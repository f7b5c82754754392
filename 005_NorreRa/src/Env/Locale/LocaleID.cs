/*
 * Picks the locale ID to use for each part of the program. It compares the current UI culture
 * against lists of allowed IDs, one list per programList value, read from a text file. One lazily
 * created instance holds the culture name, its two-letter language code and four ArrayLists. The
 * first GetRocaleIDList call, made directly or through ConvertRocaleID, runs LoadRocaleIDLists,
 * which reads the culture and then the file. The file's folder comes from a registry install
 * directory or from the folder above the running assembly. If the read fails, each list gets the
 * default ID.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Text;

using NorreRa;

using NorreRa.ComConst;
using NorreRa.Initialize;
using NorreRa.NtComDll;
using EllerenException = NorreRa.MiwsExcept.MiwsException;

namespace NorreRa.Env.Locale
{
    /// <summary>
    /// OS語言ID取得クラス
    /// </summary>
    public class LocaleID
    {
        // -- definitions -------------------------------------------------------------

        private static LocaleID instance;

        /// <summary>
        /// Prefix for the method name given to every log object created in this class.
        /// </summary>
        private string programName;
        private string locale;
        private string lang;
        /// <summary>
        /// Allowed IDs for programList.License. This list and the three below stay null until
        /// LoadRocaleIDLists runs, and GetRocaleIDList treats any null one as not yet loaded.
        /// </summary>
        private ArrayList rocaleid;
        private ArrayList rocaleidProgram;
        private ArrayList rocaleidProfile;
        private ArrayList rocaleidFirmware;
        /// <summary>
        /// Default ID that is added to all four lists when the file cannot be read.
        /// </summary>
        private string rocaleSetting;
        /// <summary>
        /// Registry subkey whose install-directory value locates the file. It is null until
        /// propRegKey sets it or ReadRocaleIDFile fills in the default on its first registry read.
        /// </summary>
        private string regKey;

        /// <summary>
        /// 機能の指定
        /// </summary>
        public enum programList : int
        {
            /// <summary>
            /// Each value selects the list that GetRocaleIDList returns: License gives rocaleid,
            /// Program gives rocaleidProgram, and so on.
            /// </summary>
            License = 0,
            Program = 1,
            Profile = 2,
            firmware = 3,
        }

        /// <summary>
        /// locale and lang start as "" rather than null, so the property getters do not start a
        /// load; the four lists stay null until the first GetRocaleIDList call.
        /// </summary>
        private LocaleID()
        {
            this.programName = ActionInfo.u.lr();
            this.locale = "";
            this.lang = "";
            this.rocaleSetting = ActionInfo.u.lt();
        }

        private void LoadRocaleIDLists()
        {
            // Carries the entry and exit trace at level 1 and, when needed, the error text for
            // reporting.
            EllerenException log = new EllerenException(this.programName + ActionInfo.u.lq());
            try
            {
                log.NtLogOut(1, ActionInfo.u.hq());

                // Fresh lists on each load, so a reload replaces earlier results instead of
                // appending to them.
                this.rocaleid = new ArrayList();
                this.rocaleidProgram = new ArrayList();
                this.rocaleidProfile = new ArrayList();
                this.rocaleidFirmware = new ArrayList();

                // The culture must be stored before ConvertRocaleID compares propGetRocaleid and
                // propGetRocaleLangid against the lists.
                this.ReadCulture();

                // MsXmlからROCALEIDを取得
                if (!this.ReadRocaleIDFile())
                {
                    // 取得できない場合、既定のROCALEIDを使用する
                    this.rocaleid.Add(this.rocaleSetting);
                    // A read that fails partway can leave entries added before the failure, so the
                    // default ID is appended after them.
                    this.rocaleidProgram.Add(this.rocaleSetting);
                    this.rocaleidProfile.Add(this.rocaleSetting);
                    this.rocaleidFirmware.Add(this.rocaleSetting);
                }
            }
            catch (EllerenException e)
            {
                e.NtOutwithMode();
            }
            catch (Exception e)
            {
                // Any other failure is shown as an error dialog; the lists keep whatever they
                // held, possibly nothing.
                log.SetParameter(e.Message);
                log.NtErrOutWithDialog();
            }
            finally
            {
                // The exit trace is written on every path, including after a caught exception.
                log.NtLogOut(1, ActionInfo.u.hr());
            }
        }

        private void ReadCulture()
        {
            EllerenException log = new EllerenException(this.programName + ActionInfo.u.lp());
            try
            {
                log.NtLogOut(1, ActionInfo.u.hq());

                // For a "ja-JP" UI culture, Name is "ja-JP" and TwoLetterISOLanguageName is "ja".
                CultureInfo cul = CultureInfo.CurrentUICulture;

                this.locale = cul.Name;
                this.lang = cul.TwoLetterISOLanguageName;
            }
            catch (EllerenException e)
            {
                e.NtOutwithMode();
            }
            catch (Exception e)
            {
                log.SetParameter(e.Message);
                log.NtErrOutWithDialog();
            }
            finally
            {
                log.NtLogOut(1, ActionInfo.u.hr());
            }
        }

        /// <summary>
        /// MsXmlからROCALEIDを取得
        /// </summary>
        /// <returns></returns>
        private bool ReadRocaleIDFile()
        {
            // Becomes true only if the file exists and is read to its end with no exception; every
            // failure path leaves it false.
            bool blRtn = false;

            string spMsg = null;       // [in]     アプリケーション自身のパス
            string detailPath = null;  // [in]     運用管理支援ソフトのインストール先
            string xmlPath = null;

            // keySep splits a line into key and value, and listSep splits the value into separate
            // IDs.
            string[] keySep = new string[] { ActionInfo.u.lc() };
            string[] listSep = new string[] { ActionInfo.u.ld() };
            string line = null;

            EllerenException log = new EllerenException(this.programName + ActionInfo.u.le());
            try
            {
                log.NtLogOut(1, ActionInfo.u.hq());

                if (InitData.Instance.AcsHKLM)
                {
                    if (this.regKey == null)
                    {
                        // The default subkey is used only if propRegKey was not set before this
                        // first read; once stored, it stays.
                        this.regKey = AbComConst.REG_KEY_ROOT + AbComConst.REG_KEY_DEF_WEB;
                    }

                    // Local buffer that shadows the field of the same name; the registry call
                    // writes the install directory into it.
                    StringBuilder regKey = new StringBuilder(AbComConst.REG_MAX_KEY_SIZE);

                    // 運用管理支援ソフトのインストール先取得
                    if (NtComDllCtrl.GetSzEntry(AbComConst.REG_LOCAL_MACHINE,
                                                this.regKey,
                                                AbComConst.REG_KEY_INSTALLDIR,
                                                regKey) != AbComConst.NT_SUCCESS)
                    {
                        // インストール先の取得に失敗
                        log.SetParameter(EllerenException.OUT_MODE_ERROUT, ActionInfo.u.lf() + this.regKey + ActionInfo.u.lg());
                        // Goes to the outer catch, which reports it through NtOutwithMode as an
                        // error log and leaves blRtn false.
                        throw log;
                    }

                    detailPath = regKey.ToString() + ActionInfo.u.lh();
                }
                else
                {
                    // OS違いのプログラムを起動している場合は1階層目に移動
                    spMsg = Assembly.GetExecutingAssembly().Location;
                    // For an assembly at X\Y\app.exe this gives X\Y, and the next step gives its
                    // parent X, which becomes the base of detailPath.
                    spMsg = Path.GetDirectoryName(spMsg);
                    spMsg = Directory.GetParent(spMsg).ToString();
                    detailPath = spMsg + ActionInfo.u.lh();
                }

                xmlPath = detailPath + ActionInfo.u.li();

                StreamReader sr = null;
                try
                {
                    try
                    {
                        // A missing file takes the else branch, which throws into the inner catch
                        // below.
                        if (File.Exists(xmlPath))
                        {
                            sr = new StreamReader(xmlPath, Encoding.UTF8);
                            while ((line = sr.ReadLine()) != null)
                            {
                                // Blank lines and lines that begin with the ActionInfo.u.lj()
                                // prefix are skipped.
                                if (!line.StartsWith(ActionInfo.u.lj()) && (line != ""))
                                {
                                    // With a count of 2, the line splits only at the first key
                                    // separator, so any later key separators stay inside the
                                    // value.
                                    string[] spLine = line.Split(keySep, 2, StringSplitOptions.RemoveEmptyEntries);
                                    // A line without a value (no separator, or nothing after it)
                                    // adds nothing.
                                    if (spLine.Length < 2)
                                    {
                                        continue;
                                    }
                                    // Keys match exactly and case-sensitively, and a key that
                                    // matches none of the four is ignored. A repeated key keeps
                                    // appending, so the same ID can appear twice.
                                    if (spLine[0] == ActionInfo.u.lk())
                                    {
                                        // Empty entries are dropped, so two separators in a row
                                        // add nothing between them.
                                        string[] program = spLine[1].Split(listSep, StringSplitOptions.RemoveEmptyEntries);

                                        for (int i = 0; i < program.Length; i++)
                                        {
                                            this.rocaleid.Add(program[i]);
                                        }
                                    }
                                    else if (spLine[0] == ActionInfo.u.ll())
                                    {
                                        // Same pattern as the branch above, filling the Program
                                        // list.
                                        string[] program = spLine[1].Split(listSep, StringSplitOptions.RemoveEmptyEntries);

                                        for (int i = 0; i < program.Length; i++)
                                        {
                                            this.rocaleidProgram.Add(program[i]);
                                        }
                                    }
                                    else if (spLine[0] == ActionInfo.u.lm())
                                    {
                                        string[] program = spLine[1].Split(listSep, StringSplitOptions.RemoveEmptyEntries);

                                        for (int i = 0; i < program.Length; i++)
                                        {
                                            this.rocaleidProfile.Add(program[i]);
                                        }
                                    }
                                    else if (spLine[0] == ActionInfo.u.ln())
                                    {
                                        string[] program = spLine[1].Split(listSep, StringSplitOptions.RemoveEmptyEntries);

                                        for (int i = 0; i < program.Length; i++)
                                        {
                                            this.rocaleidFirmware.Add(program[i]);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // XMLファイルが見つからなかった
                            spMsg = ActionInfo.u.lo() + xmlPath + ActionInfo.u.lg();
                            log.SetParameter(EllerenException.OUT_MODE_ERROUT, spMsg);
                            // Caught by the inner catch below and written as an error log; blRtn
                            // stays false.
                            throw log;
                        }

                        // An existing file with no matching keys still returns true, which leaves
                        // the lists empty with no default added.
                        blRtn = true; // 正常終了
                    }
                    catch (EllerenException e)
                    {
                        // These inner catches handle failures while reading the file. The finally
                        // below then closes the reader on every path.
                        e.NtOutwithMode();
                    }
                    catch (Exception e)
                    {
                        log.SetParameter(e.Message);
                        log.NtErrOutWithDialog();
                    }
                }
                finally
                {
                    if (sr != null)
                    {
                        sr.Close();
                    }
                }
            }
            catch (EllerenException e)
            {
                e.NtOutwithMode();
            }
            catch (Exception e)
            {
                log.SetParameter(e.Message);
                log.NtErrOutWithDialog();
            }
            finally
            {
                log.NtLogOut(1, ActionInfo.u.hr());
            }

            // False makes LoadRocaleIDLists append the default ID to all four lists.
            return blRtn;
        }

        /// <summary>
        /// 対象のROCALEIDをListで返却する。
        /// </summary>
        /// <param name="info">機能の指定</param>
        /// <returns></returns>
        public ArrayList GetRocaleIDList(programList info)
        {
            // The load creates all four lists even when it fails, so it runs only once per
            // instance.
            if (this.rocaleid == null || this.rocaleidProgram == null || this.rocaleidProfile == null || this.rocaleidFirmware == null)
            {
                this.LoadRocaleIDLists();
            }

            if (info == programList.License)
            {
                return this.rocaleid;
            }
            if (info == programList.Program)
            {
                return this.rocaleidProgram;
            }
            if (info == programList.Profile)
            {
                return this.rocaleidProfile;
            }
            if (info == programList.firmware)
            {
                return this.rocaleidFirmware;
            }
            // Any enum value other than the four defined ones returns null.
            return null;
        }

        /// <summary>
        /// rocaleidが取得できないときは、ローカルIDがシステム規定用紙になるのでそのとき+言語IDが入れば、現在のCulture情報から言語IDの近似値を使用
        /// </summary>
        /// <param name="info">機能の指定</param>
        /// <returns></returns>
        public string ConvertRocaleID(programList info)
        {
            ArrayList list;
            string rocaleID = null;

            EllerenException log = new EllerenException(this.programName + ActionInfo.u.la());
            try
            {
                log.NtLogOut(1, ActionInfo.u.hq());

                // Calling this first ensures the culture is loaded before the property reads
                // below.
                list = this.GetRocaleIDList(info);
                // An empty list, such as one from a file with no entry for this key, is reported
                // as an error log, and the method returns null.
                if (list.Count == 0)
                {
                    log.SetParameter(EllerenException.OUT_MODE_ERROUT, ActionInfo.u.lb());
                    throw log;
                }

                // Preference order: full culture name, then the language code, then the first
                // entry. With list {"en-US","ja"}, a "ja-JP" culture gives "ja" and a "fr-FR"
                // culture gives "en-US".
                if (list.Contains(this.propGetRocaleid))
                {
                    rocaleID = this.propGetRocaleid;
                }
                else if (list.Contains(this.propGetRocaleLangid))
                {
                    rocaleID = this.propGetRocaleLangid;
                }
                else
                {
                    // The first entry comes in file order, or it is the default ID when the
                    // fallback was used.
                    rocaleID = (string)list[0];
                }
            }
            catch (EllerenException e)
            {
                e.NtOutwithMode();
            }
            catch (Exception e)
            {
                log.SetParameter(e.Message);
                log.NtErrOutWithDialog();
            }
            finally
            {
                log.NtLogOut(1, ActionInfo.u.hr());
            }

            // Null when an exception was reported on the way.
            return rocaleID;
        }

        /// <summary>
        /// _regKeyにプロパティ値を設定
        /// </summary>
        /// <param name="value">レジストリキー</param>
        public string propRegKey
        {
            set
            {
                // This only takes effect if it is set before the first load, because the file is
                // read once and the default subkey is filled in only while the field is null.
                this.regKey = value;
            }
        }

        /// <summary>
        /// codに言語ID取得
        /// </summary>
        /// <returns></returns>
        public string propGetRocaleid
        {
            get
            {
                // Because the constructor sets locale to "", this getter returns whatever
                // ReadCulture() last stored, or "" before any load.
                if (this.locale == null)
                {
                    this.LoadRocaleIDLists();
                }
                return this.locale;
            }
        }

        /// <summary>
        /// codに言語頭2桁取得
        /// </summary>
        /// <returns></returns>
        public string propGetRocaleLangid
        {
            get
            {
                if (this.lang == null)
                {
                    this.LoadRocaleIDLists();
                }
                return this.lang;
            }
        }

        /// <summary>
        /// シングルトン
        /// </summary>
        public static LocaleID getInstance
        {
            get
            {
                // Created on first access; every later caller shares this instance and the lists
                // it has loaded.
                if (LocaleID.instance == null)
                {
                    LocaleID.instance = new LocaleID();
                }
                return LocaleID.instance;
            }
        }
    }
}
