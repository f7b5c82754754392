/*
 * Reads and writes the element table of an AbXmlParam as a flat XML file and reports the outcome
 * as an AbComConst.RET_XMLPM_* code. LoadXmlParam and SaveXmlParam only forward to private
 * workers. Loading walks the file with XmlTextReader, starts copying at the element named by
 * propStartElement, overwrites only keys already in the table and counts each overwrite. With
 * isCode set, each non-empty value goes through CodeCtrl.CodeString, and an unmatched value ends
 * the load. Saving writes propStartElement as the root and every table entry as a child element,
 * converting values the same way when asked to but keeping a value unchanged when no code matches.
 * Failures are logged or shown through MiwsException.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Collections;

namespace NorreRa.XmlParam
{
    using ComConst;
    using MiwsExcept;
    using Code;
    using ActionInfo;

    /// <summary>
    /// 説明:XMLファイルI/O用基底クラス
    /// </summary>
    public class XmlParamIO
    {
        //--------------------------------
        // メンバ変数
        //--------------------------------
        private string r_classname = AbComConst.REG_XMLPARAMIO;

        //--------------------------------
        // プロパティ
        //--------------------------------
        protected string r_regkey;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public XmlParamIO(string regkey)
        {
            // The key is only stored here; getRegkey and setRegKey read and replace it.
            r_regkey = regkey;
        }

        /// <summary>
        /// XMLファイルを読む
        /// 
        /// 引数「読み取り要素数」
        ///      読み取り要素数 (XMLファイルで更新された要素数)
        ///  
        /// 引数「Code参照」
        ///  true:Code情報を考慮処理する。
        ///  false:Code情報を考慮処理をしない。
        /// </summary>
        public int LoadXmlParam(ref AbXmlParam pr_xmlData, ref int pr_readElementCount, bool isCode)
        {
            // pr_xmlData is passed by ref but the worker never reassigns it; only the table it
            // returns from propElementData is changed.
            return (ExecLoadXmlParam(ref pr_xmlData, ref pr_readElementCount, isCode));
        }

        /// <summary>
        /// XMLファイルを書き込む
        /// 
        /// 引数「code出力」
        /// true:タグ要素単位でCode情報を付加して出力する
        /// false:タグ要素単位でCode情報を付加しないで出力する
        /// </summary>
        public int SaveXmlParam(AbXmlParam pr_xmlData, bool isCode)
        {
            return (ExecSaveXmlParam(pr_xmlData, isCode));
        }

        /// <summary>
        /// regkeyを返します。
        /// </summary>
        /// <returns>regkey文字列</returns>
        public string getRegkey()
        {
            return this.r_regkey;
        }

        /// <summary>
        /// 基本regkeyを設定します。
        /// </summary>
        /// <param name="regkey">カスタマイズする文字列</param>
        public void setRegKey(string regkey)
        {
            this.r_regkey = regkey;
        }

        /////////////////////////////////////////////
        // ファイルの読み込みを行う
        /////////////////////////////////////////////
        private int ExecLoadXmlParam(ref AbXmlParam pr_xmlData, ref int pr_readElementCount, bool isCode)
        {
            // The result starts as the error code and becomes success only after the whole loop
            // finishes. The not-found branch overwrites it with RET_XMLPM_NOTFILE, and the catch
            // does not change it, so that value is what gets returned.
            int l_nRetCode = AbComConst.RET_XMLPM_ERROR;
            bool l_read_flag = false;
            string l_err;
            Hashtable l_Element = null;
            XmlTextReader l_reader = null;
            string l_strText = null;
            string l_strConv = null;

            // One MiwsException, named after the class and the method, writes the debug start and
            // end log lines. It is also the object thrown for the not-found and code-lookup
            // failures.
            MiwsException miwsExcept = new MiwsException(r_classname + AbComConst.MT_EXEC_LOADXMLPARAM);

            try
            {
                miwsExcept.NtLogOut(AbComConst.LOG_LEVEL_DEBUG, AbComConst.REG_ST_LOG);

                // File.Exists also returns false for a null or invalid path, or for one the caller
                // cannot access, and all of these are reported as not found. This happens before
                // pr_readElementCount is reset, so the caller's count is left as it was.
                if (!File.Exists(pr_xmlData.propFilePath))
                {
                    l_nRetCode = AbComConst.RET_XMLPM_NOTFILE;
                    l_err = AbComConst.MSG_TITLE_ERR_NOTFILE + pr_xmlData.propFilePath + AbComConst.MSG_ERROR_SCRIPT;
                    miwsExcept.SetParameter(MiwsException.OUT_MODE_ERROUT, l_err);
                    throw (miwsExcept);
                }

                //関数から更新された要素数を出力できるよう先に宣言
                pr_readElementCount = 0;

                //ファイル内容を全て読み込む
                l_reader = new XmlTextReader(pr_xmlData.propFilePath);
                // With XmlResolver set to null, the reader does not fetch external resources such
                // as a referenced DTD or external entities.
                l_reader.XmlResolver = null;
                
                //読み取った内容を保存する
                l_Element = pr_xmlData.propElementData;
                // Elements before the start element are ignored. Once it is seen, the flag is
                // never cleared, so every later element is a candidate, whether nested or after
                // the start element closes. Names not in the table are skipped, and keys missing
                // from the file keep their old values. A tag that appears twice is stored twice:
                // the last value wins and the count rises by 2.
                while (l_reader.Read())
                {
                    if (l_reader.NodeType == XmlNodeType.Element)
                    {
                        //要素開始タグであればフラグONして開始
                        if (l_reader.LocalName.Equals(pr_xmlData.propStartElement))
                        {
                            l_read_flag = true;
                        }
                        //要素開始タグではなくフラグがONであれば、
                        //処理を継続する(需要増加等の理由による機能変更あった為)
                        else if (l_read_flag == true)
                        {
                            if (isCode == true)
                            {
                                if (l_Element.ContainsKey(l_reader.LocalName))
                                {
                                    // ReadString returns the element's text content, or "" for an
                                    // empty element, and advances the reader. The outer Read then
                                    // carries on from that point.
                                    l_strText = l_reader.ReadString();

                                    // Empty text skips the lookup and is stored unchanged.
                                    // Non-empty text must be matched by CodeString, called with
                                    // false here and with true in the save path. Otherwise the
                                    // load returns RET_XMLPM_ERROR, and entries already
                                    // overwritten keep their new values.
                                    if (l_strText != null && !l_strText.Equals(""))
                                    {
                                        if (!CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, l_strText, out l_strConv))
                                        {
                                            //コードに見つからない場合は、メッセージを返す。

                                            miwsExcept.SetParameter(MiwsException.OUT_MODE_ERROUT, AbComConst.C_SET_SERVERROR_OTHER);
                                            throw (miwsExcept);
                                        }
                                    }
                                    else
                                    {
                                        l_strConv = l_strText;
                                    }

                                    l_Element[l_reader.LocalName] = l_strConv;


                                    //読み取った要素数だけ加算する（関数出力用）
                                    pr_readElementCount++;
                                }
                            }
                            else
                            {
                                if (l_Element.ContainsKey(l_reader.LocalName))
                                {
                                    // Without code conversion the text is stored exactly as read.
                                    // A value written with isCode true therefore comes back in its
                                    // converted form when read this way.
                                    l_Element[l_reader.LocalName] = l_reader.ReadString();
                                    //読み取った要素数だけ加算する（関数出力用）
                                    pr_readElementCount++;
                                }
                            }
                        }
                    }
                }

                l_nRetCode = AbComConst.RET_XMLPM_SUCCESS;
            }
            catch (MiwsException eMiwsException)
            {
                // The MiwsException thrown above already carries its output mode and message. Any
                // other exception, such as an XmlException from malformed XML, is shown in a
                // dialog with its message, and the result stays RET_XMLPM_ERROR.
                eMiwsException.NtOutwithMode();
            }
            catch (Exception eCommon)
            {
                miwsExcept.SetParameter(eCommon.Message);
                miwsExcept.NtErrOutWithDialog();
            }
            finally
            {
                //ファイルを閉じる。
                if (l_reader != null)
                {
                    // The reader is closed on every path. In the not-found branch it is still
                    // null, so this step is skipped there.
                    l_reader.Close();
                }
                miwsExcept.NtLogOut(AbComConst.LOG_LEVEL_DEBUG, AbComConst.REG_FI_LOG);
            }

            return (l_nRetCode);
        }

        /////////////////////////////////////////////
        // XMLファイル作成を行う
        /////////////////////////////////////////////
        private int ExecSaveXmlParam(AbXmlParam pr_xmlData, bool isCode)
        {
            XmlTextWriter l_writer = null;
            string l_key;
            string l_val;
            string l_strCode;
            string l_strConvVal;

            try
            {
                // The path is prefixed with AbComConst.C_DIR_SIGN, while the loader opens
                // propFilePath as it is. XmlTextWriter creates the file or truncates an existing
                // one, and writes it as UTF-8.
                l_writer = new XmlTextWriter(AbComConst.C_DIR_SIGN + pr_xmlData.propFilePath, System.Text.Encoding.UTF8);

                // ファイル記述を整形
                l_writer.Formatting = Formatting.Indented;
                // Passing false writes an XML declaration marked standalone="no".
                l_writer.WriteStartDocument(false);
                // The root element carries propStartElement, the same name the loader waits for
                // before it reads any child elements.
                l_writer.WriteStartElement(pr_xmlData.propStartElement);
                // Hashtable enumeration order is not defined, so child elements can appear in any
                // order. The loader matches elements by name, so the order does not matter when
                // the file is read back.
                IDictionaryEnumerator enumerator = pr_xmlData.propElementData.GetEnumerator();
                
                while (enumerator.MoveNext())
                {

                    if (isCode == true)
                    {
                        l_key = enumerator.Key.ToString();
                        l_val = enumerator.Value.ToString();

                        // Non-empty values go through CodeString with true. When no code matches,
                        // the value is saved unchanged, whereas the loader treats an unmatched
                        // non-empty value as an error.
                        if (l_val != null && !l_val.Equals(""))
                        {
                            if (!(CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, l_val, out l_strCode)))
                            {
                                //内容が見つからない場合は、そのままの文字で保存する。
                                l_strConvVal = l_val;
                            }
                            else
                            {
                                l_strConvVal = l_strCode;
                            }

                        }
                        else
                        {
                            l_strConvVal = l_val;
                        }

                        //整形したXMLファイルを出力
                        l_writer.WriteElementString(l_key, l_strConvVal);
                    }
                    else
                    {
                        //整形したXMLファイルを出力
                        l_writer.WriteElementString(enumerator.Key.ToString(), enumerator.Value.ToString());
                    }
                }

                // WriteEndElement closes the root and WriteEndDocument closes anything still open.
                // The file content is complete only after Close has flushed the writer.
                l_writer.WriteEndElement();
                l_writer.WriteEndDocument();

                //出力を行う
                l_writer.Close();

                // Success is returned only when every element and both end calls have been written
                // without an exception.
                return (AbComConst.RET_XMLPM_SUCCESS);
            }
            catch (Exception e)
            {
                MiwsException miwsExcept = new MiwsException(r_classname + AbComConst.MT_EXEC_SAVEXMLPARAM);
                miwsExcept.SetParameter(e.Message);
                miwsExcept.NtErrOutWithDialog();
                // Any exception, including one from ToString on a value, ends the save here. The
                // file may be partly written; it is closed.
                if (l_writer != null)
                {
                    l_writer.Close();
                }
                // The error code is returned after the message dialog, and no retry or cleanup of
                // the file takes place.
                return (AbComConst.RET_XMLPM_ERROR);
            }
        }
    }
}
