using System;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Linq;

namespace NorreRa.Localize
{
    /// <summary>
    /// エクセルシートクラス
    /// </summary>
    public class Excelsheet
    {
        /// <summary>
        /// Opens the file read-only and keeps it open for the MultiLoad and JPLoad calls that
        /// follow. Call ExcelClose when done. A missing sheet is logged here, the document closed
        /// and the error thrown on to the caller.
        /// </summary>
        public void Load(string fileName, string sheetName)
        {
            //now open the excel and even the sheet
            xmlDoc = SpreadsheetDocument.Open(fileName, false);

            try
            {
                workbookPart = xmlDoc.WorkbookPart;

                Sheet targetSheet = workbookPart.Workbook.Descendants<Sheet>()
                    .Where((s) => { return (s.Name == sheetName); }).FirstOrDefault();

                if (targetSheet == null)
                {
                    // The catch below logs the message, closes the document and throws it on.
                    throw new ArgumentException(NorreRa.ActionInfo.ApplicationCast.Items["$B$exl_to_sheetIsNone"]);
                }

                // The sheet's Id is a relationship id in the workbook part, not the sheet name, so
                // the worksheet part has to be resolved through it.
                worksheetPart = (WorksheetPart)workbookPart.GetPartById(targetSheet.Id);
            }
            catch (Exception ex)
            {
                Console.WriteLine(
                    NorreRa.ActionInfo.ApplicationCast.Items["$M$exl_to_Failed"]
                + ex.Message
                + NorreRa.ActionInfo.ApplicationCast.Items["$B$exl_to_failed_last"]);

                xmlDoc.Close();
                throw;
            }
        }
        /// <summary>
        /// Get the value of cell, given the cell address
        /// </summary>
        public string MultiLoad(string addressName)
        {
            // Stays null when no cell has the given reference, for example an empty or missing
            // cell "B7".
            string value = null;

            // Use its Worksheet property to get a reference to the cell 
            // whose address matches the address you've supplied.

            Cell theCell = worksheetPart.Worksheet.Descendants<Cell>().
              Where((c) => { return (c.CellReference == addressName); }).FirstOrDefault();

            // The cell lookup sits outside the try, so a Load that found no sheet makes it throw
            // to the caller instead of being logged.
            try
            {
                if (theCell != null)
                {
                    value = theCell.InnerText;

                    // If the cell represents a numeric value, you're done. 
                    // For dates, this code returns the serialized value that 
                    // represents the date. The code handles strings and 
                    // Booleans individually. For shared strings, the code 
                    // looks up the corresponding value in the shared string 
                    // table. For Booleans, the code converts the value into 
                    // the words TRUE or FALSE.
                    if (theCell.DataType != null)
                    {
                        switch (theCell.DataType.Value)
                        {
                            case CellValues.SharedString:

                                // For shared strings, look up the value in the shared 
                                // strings table.
                                var stringTable = workbookPart.GetPartsOfType<SharedStringTablePart>().FirstOrDefault();

                                // If the shared string table is missing, something 
                                // bad happened. Just return the unmodified value.
                                if (stringTable != null)
                                {
                                    // The cell text is a zero-based index into the shared string
                                    // table, so "3" returns the fourth item. InnerText joins every
                                    // run of a rich-text item.
                                    value =
                                        stringTable.SharedStringTable
                                        .ElementAt(int.Parse(value)).InnerText;
                                }
                                break;

                            // Boolean values must be converted to the proper C# 
                            // values, TRUE or FALSE.
                            case CellValues.Boolean:
                                // The stored value is compared with a configured text, and
                                // anything else, including an unexpected value, becomes the false
                                // text.
                                if (value != null && value == NorreRa.ActionInfo.ApplicationCast.Items["$M$sheet_true"])
                                {
                                    value = NorreRa.ActionInfo.ApplicationCast.Items["$M$str_true"];
                                }
                                else
                                {
                                    value = NorreRa.ActionInfo.ApplicationCast.Items["$M$str_false"];
                                }
                                break;
                            // For numeric cells, just return the value.
                            case CellValues.Number:
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(
                    NorreRa.ActionInfo.ApplicationCast.Items["$M$exl_to_Failed"]
                + ex.Message
                + NorreRa.ActionInfo.ApplicationCast.Items["$B$exl_to_failed_last"]);

                // A failed lookup closes the whole document, so every later read on this instance
                // fails too.
                xmlDoc.Close();
            }

            // Return the value in the cell.
            return value;
        }


        /// <summary>
        /// Same as MultiLoad except for shared strings, where only the first child of the item is
        /// read. With rich text that is the first run, so "ab" stored as runs "a" and "b" returns
        /// "a".
        /// </summary>
        public string JPLoad(string addressName)
        {
            string value = null;

            Cell theCell = worksheetPart.Worksheet.Descendants<Cell>().
              Where((c) => { return (c.CellReference == addressName); }).FirstOrDefault();

            try
            {
                if (theCell != null)
                {
                    value = theCell.InnerText;

                    if (theCell.DataType != null)
                    {
                        switch (theCell.DataType.Value)
                        {
                            case CellValues.SharedString:

                                var stringTable = workbookPart.GetPartsOfType<SharedStringTablePart>().FirstOrDefault();

                                if (stringTable != null)
                                {
                                    SharedStringItem ssii = (SharedStringItem)stringTable.SharedStringTable
                                    .ElementAt(int.Parse(value));

                                    // FirstChild is null for an item with no children, and the
                                    // next line then throws into the catch, which closes the
                                    // document.
                                    OpenXmlElement oxe = ssii.FirstChild;

                                    value = oxe.InnerText;
                                }
                                break;

                            // Boolean values must be converted to the proper C# 
                            // values, TRUE or FALSE.
                            case CellValues.Boolean:
                                if (value != null && value == NorreRa.ActionInfo.ApplicationCast.Items["$M$sheet_true"])
                                {
                                    value = NorreRa.ActionInfo.ApplicationCast.Items["$M$str_true"];
                                }
                                else
                                {
                                    value = NorreRa.ActionInfo.ApplicationCast.Items["$M$str_false"];
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(
                    NorreRa.ActionInfo.ApplicationCast.Items["$M$exl_to_Failed"]
                + ex.Message
                + NorreRa.ActionInfo.ApplicationCast.Items["$B$exl_to_failed_last"]);

                xmlDoc.Close();
            }

            // Return the value in the cell.
            return value;
        }

        public void ExcelClose()
        {
            // Must follow Load. Calling it a second time after an error path has already closed
            // the document is not guarded here.
            xmlDoc.Close();
        }

        private WorkbookPart workbookPart;
        private WorksheetPart worksheetPart;
        private SpreadsheetDocument xmlDoc;
    }
}
