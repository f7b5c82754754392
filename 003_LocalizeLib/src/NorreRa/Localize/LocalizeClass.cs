/*
 * Loads one language column of a localization sheet into a key-to-text table, read through the
 * OpenXML SDK. The caller picks a language, either the current UI culture or an explicit code.
 * setLocalizeID then scans header rows 2 and 3 from column E rightward for a matching language and
 * country, falling back to an English column. It reads IDs from column D and texts from the chosen
 * column, starting at row 5. Excelsheet owns the open document and resolves shared strings and
 * booleans into plain text. getString answers lookups afterwards, returning a fixed marker for
 * keys that were never loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace NorreRa.Localize
{
    // 列の加算メソッド
    public static class alphabet
    {
        /// <summary>
        /// Converts a 1-based column number to its spreadsheet letters. Zero or negative input
        /// gives "". For example, 28 gives surplus 2 ('B'), then recurses on (28-2)/26 = 1 ('A'),
        /// giving "AB".
        /// </summary>
        public static string ToAlphabet(this int self)
        {
            if (self <= 0) return "";
            int surplus = self % 26;
            // Mapping remainder 0 to 26 gives exact multiples a final 'Z'. So 26 is "Z" and 52 is
            // "AZ", because the letters have no zero digit.
            surplus = surplus == 0 ? 26 : surplus;
            string cur = ((char)(surplus + 64)).ToString();
            // Stops when no higher digit is left. Otherwise it strips this digit and recurses, so
            // 16384 becomes "XFD".
            if (self == surplus) return cur;
            else return ToAlphabet((self - surplus) / 26) + cur;
        }
        private static void ForEach<T>(this IEnumerable<T> src, Action<T> action)
        {
            foreach (T i in src)
            {
                action(i);
            }
        }
    }



    ///---------------------
    ///<summary>Localizeを行う場合に必要なパースを行う。</summary>
    ///---------------------
    public class AbStrLocalizer
    {
        /// <summary>言語を入れておく変数</summary>
        private String langID;
        /// <summary>言語を入れておく変数(タブレット用)</summary>
        private String twoLangID;
        /// <summary>IDと値のハッシュテーブル変数</summary>
        private System.Collections.Hashtable msgKey;


        ///---------------------
        ///<summary>コンストラクタ（初期化を行う）</summary>
        ///---------------------
        public AbStrLocalizer()
        {
            // Until a language is set and a sheet is loaded, the table is empty, so getString
            // answers the undefined marker for every key.
            langID = "";
            twoLangID = "";
            msgKey = new System.Collections.Hashtable();
            msgKey.Clear();
        }

        ///---------------------
        ///<summary>言語の取得</summary>
        ///---------------------
        public void getLang()
        {
            // Name carries language and region, such as "ja-JP". TwoLetterISOLanguageName carries
            // only the language, such as "ja". The column scan compares the sheet against both.
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
            langID = culture.Name;
            twoLangID = culture.TwoLetterISOLanguageName;
        }

        ///---------------------
        ///<summary>指定言語の設定を行う。</summary>
        ///-------
        ///<param name( strLanguage )>言語</param>
        ///<param name( strCulture  )>言語(発音地域)</param>
        ///---------------------
        public void setLang(string strLanguage, string strCulture)
        {
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
            // An empty language means the current UI culture is used, the same as getLang, and the
            // country argument is ignored.
            if ("" == strLanguage)
            {
                langID = culture.Name;
                twoLangID = culture.TwoLetterISOLanguageName;
                return;
            }

            // "jp" stands for Japanese: row 2 of the sheet is compared with "ja".
            if ("jp" == strLanguage)
            {
                langID = "ja-JP";
                strLanguage = "ja";
            }
            else if ("" == strCulture)
            {
                // A language with no country, such as "de", sets both values to "de", so a column
                // with an empty country row matches it.
                langID = strLanguage;
            }
            else
            {
                // For example, "en" and "US" give "en-US" for the full match and "en" for the
                // language-only match below.
                langID = strLanguage + "-" + strCulture;
            }

            twoLangID = strLanguage;
        }

        ///---------------------
        ///<summary>ファイルパスを取得する。</summary>
        ///-------
        ///<returns>Folderpath</returns>
        ///---------------------
        public string getLocalizeFolderPath()
        {
            string strFileName = null;

            try
            {
            }
            catch (Exception ex)
            {
                Console.WriteLine("Message:[" + ex.Message + "]");
            }
            finally
            {
            }


            return strFileName;
        }

        ///---------------------
        ///<summary>ファイルパスを取得する。</summary>
        ///-------
        ///<returns>Excelファイル名（フルパス）</returns>
        ///---------------------
        public string getFilePath()
        {
            string strFilePath = null;
            string strFileName = null;
            string strFoldername = getLocalizeFolderPath();
            string strErrMessage = null;
            // Only this fixed file name inside the folder returned by getLocalizeFolderPath is
            // looked for.
            string strExcelName = "NorroviaLocalize.xlsx";

            try
            {
                //EXCelに格納されているシートの取得
                strFileName = strFoldername + @"\" + strExcelName;
                if (false == File.Exists(strFileName))
                {
                    // メッセージファイルが存在しない"
                    strErrMessage = string.Format("{0}({1}), {2}({3})",
                        System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
                        System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "The message file does not exist.",
                        strExcelName );
                    // The exception is caught just below, logged, and turned into a null result.
                    // setLocalizeID treats that null as "nothing loaded".
                    throw new Exception(strErrMessage);
                }
                strFilePath = strFileName;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Message:[" + ex.Message + "]");
                strFilePath = null;
            }
            finally
            {
            }


            return strFilePath;
        }

        ///---------------------
        ///<summary>メッセージIDと内容の取得</summary>
        ///-------
        ///<param name="filePath">Excelファイルのパス</param>
        ///<param name="SheetName">Excelのシート名</param>
        ///---------------------
        public bool setLocalizeID(string filePath, string SheetName)
        {
            bool ret = false;

            string addressID = "";
            // Column scanning starts at column 5 (E). Columns to its left hold the ID column D.
            int wordInt = 5;
            int row = 5;
            // Column 6 (F) is the English fallback used when no column in the sheet is marked
            // "en".
            int enInt = 6; //"英"

            string Col1 = null;
            string Col2 = null;
            string Col3 = null;
            string wordLang = null;
            string cell = null;
            string getID = null;
            string getCon = null;

            // A missing workbook leaves the table empty, so every key answers the marker.
            if (filePath == null || !File.Exists(filePath))
            {
                return false;
            }

            Excelsheet excel = new Excelsheet();
            excel.Load(filePath,SheetName);

            try
            {
                while (true)
                {
                    // 16384 is the spreadsheet column limit ("XFD"), so the scan ends there if no
                    // header cell is ever missing.
                    if (wordInt > 16384)
                    {
                       break;
                    }
                    Col1 = wordInt.ToAlphabet();

                    //Excelから定義した対象の言語を入れた変数
                    Col2 = Col1 + "2";
                    //Excelから定義した対象の国を入れた変数
                    Col3 = Col1 + "3";
                    //en-USが二つになった時は保険
                    if (excel.MultiLoad(Col2) == "en")
                    {
                        // If several columns are marked "en", the last one scanned before the loop
                        // stops becomes the fallback.
                        enInt = wordInt;

                    }
                    // The language row matches. A blank country row accepts this column at once.
                    // Otherwise the column is kept only if language-country equals the full
                    // culture. For example, with "fr-CA", a column with "fr" and "FR" is skipped
                    // and a later one with "fr" and "CA" is chosen.
                    if (excel.MultiLoad(Col2) == this.propTwoLang)
                    {
                        if ((excel.MultiLoad(Col3) == "") || (excel.MultiLoad(Col3) == null))
                        {
                            break;
                        }
                        wordLang = excel.MultiLoad(Col2) + "-" + excel.MultiLoad(Col3);
                        if (wordLang == this.propLang)//Excelの列が対象言語にあっているか。
                        {
                            break;
                        }
                    }
                    //Excelに何もなかったら英文を入れて処理終了
                    if (null == excel.MultiLoad(Col2))
                    {
                        // A missing header cell in row 2 marks the end of the language columns, so
                        // the English column is used instead. Col2 still names that missing cell.
                        wordInt = enInt;
                        Col1 = wordInt.ToAlphabet();
                        break;
                    }
                    wordInt = wordInt + 1;
                }
            }
            catch
            {
                // Any failure while scanning falls back to the English column too.
                wordInt = enInt;
                Col1 = wordInt.ToAlphabet();
            }

            try
            {
                cell = "D" + row.ToString();
                addressID = Col1 + row.ToString();
                // Col2 is row 2 of the column where the scan stopped. After a fallback it is not
                // necessarily the English column. The Japanese branch reads through JPLoad, and
                // the other branch reads through MultiLoad. Both resolve cells the same way.
                if (excel.MultiLoad(Col2) == "ja")//日本語の場所にD列から見て行って日本語が入っていたらその横の列を入れる。
                {
                    row = 5;//処理の共通として５行目を読み込む
                    while (true)
                    {
                        cell = "D" + row.ToString();
                        // Rows are read from row 5 downward until the first empty or absent ID in
                        // column D, so a blank row ends the table.
                        getID = excel.JPLoad(cell);
                        if ((null == getID) || ("" == getID))
                        {
                            break;
                        }

                        addressID = Col1 + row.ToString();//共通言語
                        // The text is stored under its ID. If an ID repeats, the lower row
                        // overwrites the earlier one.
                        getCon = excel.JPLoad(addressID);
                        //firstwordのIDとwordを結び付けた部分
                        msgKey[getID] = getCon;

                        row = row + 1;
                    }
                    // True means the row loop ended normally, even if no rows were read.
                    ret = true;
                }
                else
                {
                    row = 5;//処理の共通として５行目を読み込む
                    while (true)
                    {
                        cell = "D" + row.ToString();
                        getID = excel.MultiLoad(cell);
                        if ((null == getID) || ("" == getID))
                        {
                            break;
                        }

                        addressID = Col1 + row.ToString();//共通言語
                        getCon = excel.MultiLoad(addressID);
                        //firstwordのIDとwordを結び付けた部分
                        msgKey[getID] = getCon;

                        row = row + 1;
                    }
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Message:[" + ex.Message + "]");
            }
            finally
            {
                // The document is released whether reading succeeded or threw.
                excel.ExcelClose();
            }

            return ret;
        }

        ///---------------------
        ///<summary>リソースキーの文字を取得する</summary>
        ///-------
        ///<param name="keyName">Excelシートのキー名</param>
        ///-------
        ///<returns>Excelキーと組み合わせの値</returns>
        ///---------------------
        public string getString(string keyName)
        {
            // A key that is absent, or that maps to null because its text cell was missing, yields
            // the marker string. CoLocalize compares results against this marker to decide whether
            // to try the next sheet.
            return (string)(( msgKey[keyName] == null )? "[Undefined character]" : msgKey[keyName]);
        }

        ///-------
        ///<returns>言語を入れておく変数</returns>
        ///---------------------
        public string propLang
        {
            get { return langID; }
        }

        ///-------
        ///<returns>言語を入れておく変数(タブレット用)</returns>
        ///---------------------
        public string propTwoLang
        {
            get { return twoLangID; }
        }
    }

    ///---------------------
    ///<summary>Excel関連の定義とOpenXmlLibrary内
    ///         生成するクラスに必要な記述</summary>
    ///---------------------
    public class Excelsheet
    {
        /// <summary>Excelの文章の記載部をまとめる文</summary>
        SpreadsheetDocument document = null;
        /// <summary>Excelで言うところのブック</summary>
        WorkbookPart wbPart;
        /// <summary>Excel言うところのシート</summary>
        WorksheetPart wsPart;

        ///---------------------
        ///<summary>開いたExcelファイルのシートを開く</summary>
        ///-------
        ///<param name="filename">Excelファイルのパス</param>
        ///<param name="sheetName">Excelのシート名</param>
        ///---------------------
        public void Load(string fileName, string sheetName)
        {
            // OpenXmlLibraryのOpenメソッドで読み込み専用で開く
            document = SpreadsheetDocument.Open(fileName, false);

            // The document stays open after a successful Load. ExcelClose must be called to
            // release it.
            try
            {

                //Excel WorkbookPart 当初で言うところのブック
                wbPart = document.WorkbookPart;

                //FirstOrDefault:シーケンス(条件が合致する最初の要素)
                //Namebool:条件付きシート名と実際のシート名(sheetName)が一致するかを評価：
                Sheet sheet = wbPart.Workbook
                                    .Descendants<Sheet>()
                                    .Where(s => s.Name == sheetName)
                                    .FirstOrDefault();

                //もしシート名が入っていなかったら例外
                if (sheet == null)
                {
                    // A missing tab is reported through the catch below, which logs it and closes
                    // the document. wsPart then stays unset.
                    throw new ArgumentException("sheetName");
                }

                //Excel上のセルを一つサーチする
                wsPart = (WorksheetPart)wbPart.GetPartById(sheet.Id);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Message:[" + ex.Message + "]");

                //失敗したら設定を変えずに閉じる
                document.Close();

            }
            finally
            {
            }

        }


        ///---------------------
        ///<summary>Excelのセルの文字列を取得</summary>
        ///-------
        ///<param name="addressName">Excelのアドレス</param>
        ///-------
        ///<returns>Excelのアドレスの文字列</returns>
        ///---------------------
        public string MultiLoad(string addressName)
        {
            // Each call scans every cell in the sheet for the address. The query runs before the
            // try, so an exception from it goes to the caller.
            string returnValue = null;

            // セルのアドレスがindexのものをサーチ
            var cell = wsPart.Worksheet.Descendants<Cell>()
                                       .Where(c => c.CellReference == addressName)
                                       .FirstOrDefault();

            try
            {
                //もしセルのアドレスが入っていたら
                if (cell != null)
                { //cellの文章を格納
                    returnValue = cell.InnerText;
                    // A cell with no data type, such as a number, returns its raw stored text.
                    if (cell.DataType != null)
                    {
                        switch (cell.DataType.Value)
                        {
                            case CellValues.SharedString:
                                var sharedStringPart = wbPart.GetPartsOfType<SharedStringTablePart>()
                                                             .FirstOrDefault();
                                if (sharedStringPart != null)
                                {
                                    // For shared strings, the stored text is an index into the
                                    // shared string table. For example, "3" selects the fourth
                                    // entry, which is then flattened to plain text.
                                    var element = sharedStringPart.SharedStringTable.ElementAt(int.Parse(returnValue));
                                    returnValue = LinkValidString(element);
                                }
                                break;

                            case CellValues.Boolean:
                                switch (returnValue)
                                {
                                    // Boolean cells store "0" or "1". Only "0" becomes "FALSE",
                                    // and any other value becomes "TRUE".
                                    case "0":
                                        returnValue = "FALSE";
                                        break;

                                    default:
                                        returnValue = "TRUE";
                                        break;
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Message:[" + ex.Message + "]");

                //失敗したら設定を変えずに閉じる
                document.Close();

            }
            finally
            {
            }

            return returnValue;
        }

        ///---------------------
        ///<summary>Excelのセルの文字列を取得</summary>
        ///---------------------
        public string JPLoad(string addressName)
        {
            // Resolves a cell exactly as MultiLoad does: shared-string indexes become text,
            // booleans become "TRUE" or "FALSE", and other cells keep their raw text.
            string returnValue = null;

            // セルのアドレスがindexのものをサーチ
            var cell = wsPart.Worksheet.Descendants<Cell>()
                                       .Where(c => c.CellReference == addressName)
                                       .FirstOrDefault();

            try
            {
                //もしセルのアドレスが入っていたら
                if (cell != null)
                { //cellの文章を格納
                    returnValue = cell.InnerText;
                    if (cell.DataType != null)
                    {
                        switch (cell.DataType.Value)
                        {
                            case CellValues.SharedString:
                                var sharedStringPart = wbPart.GetPartsOfType<SharedStringTablePart>()
                                                             .FirstOrDefault();
                                if (sharedStringPart != null)
                                {
                                    var element = sharedStringPart.SharedStringTable.ElementAt(int.Parse(returnValue));
                                    returnValue = LinkValidString(element);
                                }
                                break;

                            case CellValues.Boolean:
                                switch (returnValue)
                                {
                                    case "0":
                                        returnValue = "FALSE";
                                        break;

                                    default:
                                        returnValue = "TRUE";
                                        break;
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Message:[" + ex.Message + "]");

                //失敗したら設定を変えずに閉じる
                document.Close();

            }
            finally
            {
            }

            return returnValue;
        }

        ///---------------------
        ///<summary> Excelファイルを閉じる</summary>
        ///---------------------
        public void ExcelClose()
        {
            // Disposing a document that an error path has already closed does nothing.
            document.Dispose();
        }

        ///---------------------
        ///<summary> Excelデータ取得の際のt対策</summary>
        ///-------
        ///<param name="Elm">共有文字列の要素</param>
        ///-------
        ///<return>リンク装飾値</return>
        ///---------------------
        private String LinkValidString(OpenXmlElement Elm)
        {
            string Txt = "";

            // Joins the text of a shared string entry. Direct "t" children are appended, and "r"
            // runs are flattened recursively. Other children, such as run properties or phonetic
            // runs, add nothing. For example, runs "Hel" and "lo" give "Hello".
            int rcount = Elm.Count();
            int i = 0;
            for (i = 0; i < rcount; i++)
            {
                OpenXmlElement r_Elm = Elm.ElementAt(i);
                switch (r_Elm.LocalName)
                {
                    case "t":
                        Txt = Txt + r_Elm.InnerText;
                        break;
                    case "r":
                        // Recursing into a run picks up its own "t" child and skips its formatting
                        // element.
                        Txt = Txt + LinkValidString(r_Elm);
                        break;
                    default:
                        break;
                }
            }

            return Txt;
        }



    }

    ///---------------------
    ///<summary>リソースキーをパースするリクエストクラス</summary>
    ///---------------------
    public class LiteralLocalizer : AbStrLocalizer
    {
        /// <summary>Excelシートの記述するためのシート</summary>
        private String SheetName = "WebLiteral";

        /// <summary>
        /// This separate instance is used only to find the workbook path, so its own language and
        /// table stay unused.
        /// </summary>
        private AbStrLocalizer pathLocalizer = new AbStrLocalizer();
        ///---------------------
        ///<summary>コンストラクタ</summary>
        ///---------------------
        public LiteralLocalizer()
        {
            // This reads the current UI culture; no explicit language can be passed in.
            getLang();

            // The file path comes from getFilePath. If the workbook is missing it is null, and
            // setLocalizeID leaves the table empty.
            string folderpath = pathLocalizer.getFilePath();
            setLocalizeID(folderpath, SheetName);
        }
    }

    ///---------------------
    ///<summary>リソースキーをパースするクラス</summary>
    ///---------------------
    public class MsgLocalizer : AbStrLocalizer
    {
        /// <summary>Excelシートの記述するためのシート</summary>
        private string SheetName = "";

        private AbStrLocalizer pathLocalizer = new AbStrLocalizer();
        ///---------------------
        ///<summary>コンストラクタ</summary>
        ///---------------------
        public MsgLocalizer(string strPath, string strSheet, string strLanguage, string strCountry )
        {
            // The language must be set before loading, because setLocalizeID picks the sheet
            // column by comparing against it.
            setLang( strLanguage, strCountry );
            SheetName = strSheet;

            // The load result is discarded. A failed load leaves an object whose lookups all
            // return the undefined marker.
            setLocalizeID(strPath, strSheet);
        }
    }
}
