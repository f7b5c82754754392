using System;

namespace NorreRa.Localize
{
    public partial class AbStrLocalizer
    {
        ///---------------------
        ///<summary>メッセージIDと内容の取得</summary>
        ///-------
        ///<param name="filePath">Excelファイルのパス</param>
        ///<param name="SheetName">Excelのシート名</param>
        ///<returns>読込めなければ false（IDリストは空）</returns>
        ///---------------------
        private Boolean ConstructLocalizeID(String filePath, String SheetName)
        {
            bool ret = false;
            // Sheet layout: language codes in row 2, country codes in row 3, keys in column D and
            // texts from row 5 on. Language columns start at E (5). Without any en column in row
            // 2, English is taken from column F (6).
            int wordInt = 5;
            int row = 5;
            int enInt = 6; //"英"

            string Col1 = null;
            string Col2 = null;
            string Col3 = null;
            string wordLang = null;
            string cell = null;
            string getID = null;
            string getCon = null;

            this._table.Clear();

            // A missing workbook leaves the table empty, so every key answers the init constant.
            if (filePath == null || !System.IO.File.Exists(filePath))
            {
                return false;
            }

            Excelsheet excel = new Excelsheet();
            try
            {
                excel.Load(filePath, SheetName);

                try
                {
                    while (true)
                    {
                        // 16384 is the last column Excel allows (XFD).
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
                            // Every en column passed updates this, so the last one before the scan
                            // stops becomes the fallback.
                            enInt = wordInt;
                        }
                        if (excel.MultiLoad(Col2) == this.propTwoLang)
                        {
                            // A column with a matching language and no country is taken at once,
                            // even when the requested country differs.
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
                            wordInt = enInt;
                            break;
                        }
                        wordInt = wordInt + 1;
                    }
                }
                catch
                {
                    // Any read error during the scan also falls back to English.
                    wordInt = enInt;
                }
                // The language row of the column chosen, the English fallback included.
                Col1 = wordInt.ToAlphabet();
                Col2 = Col1 + "2";

                // JPLoad reads only the first part of a shared string, which leaves out the
                // phonetic reading of Japanese texts.
                bool japanese = (excel.MultiLoad(Col2) == "ja");
                while (true)
                {
                    cell = "D" + row.ToString();
                    getID = japanese ? excel.JPLoad(cell) : excel.MultiLoad(cell);
                    // Keys run down column D from row 5. The first missing or empty key ends the
                    // table, so rows after a gap are never read.
                    if ((null == getID) || ("" == getID))
                    {
                        break;
                    }

                    getCon = japanese ? excel.JPLoad(Col1 + row.ToString()) : excel.MultiLoad(Col1 + row.ToString());
                    //firstwordのIDとwordを結び付けた部分
                    this._table[getID] = getCon;

                    row = row + 1;
                }
                ret = true;
            }
            catch (Exception ex)
            {
                // A missing sheet stops here before any row is read, so the table stays empty.
                System.Console.WriteLine(StrLocConst.CCHAR_STR_EXCEPTION_PRE + ex.Message + StrLocConst.CCHAR_STR_EXCEPTION_SUF);
            }
            finally
            {
                // Load has already closed the document when the sheet was missing.
                try
                {
                    excel.ExcelClose();
                }
                catch (Exception)
                {
                }
            }

            return ret;
        }
    }
}
