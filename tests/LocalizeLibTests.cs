/*
 * Tests the localisation library only through reflection, the way a COM caller reaches it: the
 * CoLocalize type comes from the copy of LocalizeLib.dll in a LocalizeLib folder next to the test
 * assembly. Workbook builds one spreadsheet on first use and caches its path, so all tests read
 * the same file. Sheet lays out the language header in rows 2 and 3 and the keyed texts from row
 * 5, using Cell to write inline strings. Load calls LoadSheet once for each sheet, language and
 * country triple, in the order given, and Text reads one key back through GetLocalizeText.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Xunit;

namespace Tests
{
    /// <summary>
    /// LocalizeLib as a COM caller uses it, through CoLocalize; it is loaded apart from NorreRa.
    /// </summary>
    public class LocalizeLibTests
    {
        /// <summary>
        /// Loaded by path with LoadFrom when the class is first used; every call below finds its
        /// method on this Type by name and invokes it.
        /// </summary>
        private static readonly Type CoLocalize = Assembly.LoadFrom(Path.Combine(
            Path.GetDirectoryName(typeof(LocalizeLibTests).Assembly.Location), "LocalizeLib", "LocalizeLib.dll")).GetType("LocalizeLib.CoLocalize");

        /// <summary>
        /// Null until Workbook first builds the file; after that, every call returns this path
        /// without rebuilding.
        /// </summary>
        private static string workbook;

        // Columns: E ja/JP, F en, G fr (no country), H de/DE; keys from row 5 of column D.
        private static string Workbook()
        {
            if (workbook != null)
            {
                return workbook;
            }
            workbook = Path.Combine(Library.NewFolder(), "languages.xlsx");
            // Disposing the document at the end of the using block saves it, so the path is
            // returned only once the file is complete.
            using (SpreadsheetDocument doc = SpreadsheetDocument.Create(workbook, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart book = doc.AddWorkbookPart();
                // The Sheets element must exist before Sheet appends to book.Workbook.Sheets.
                book.Workbook = new Workbook(new Sheets());
                // The language array holds pairs of language and country, and an empty country
                // leaves row 3 blank in that column. Here E is ja/JP, F en, G fr and H de/DE, and
                // the key hello has one text in each column.
                Sheet("First", book, new[] { "ja", "JP", "en", "", "fr", "", "de", "DE" }, new[] { "hello", "konnichiwa", "Hello", "Bonjour", "Hallo" });
                // This sheet has only an English column. It repeats hello with another text and
                // adds a key the first sheet lacks, so the order of loading decides which hello is
                // used.
                Sheet("Second", book, new[] { "en", "" }, new[] { "hello", "Hi" }, new[] { "extra", "Extra" });
            }
            return workbook;
        }

        private static void Sheet(string name, WorkbookPart book, string[] languages, params string[][] rows)
        {
            WorksheetPart part = book.AddNewPart<WorksheetPart>();
            SheetData data = new SheetData();
            Row row2 = new Row { RowIndex = 2 }, row3 = new Row { RowIndex = 3 };
            // Steps through language and country pairs: pair i/2 goes to column E plus i/2, so i=4
            // lands in G.
            for (int i = 0; i < languages.Length; i += 2)
            {
                string column = ((char)('E' + i / 2)).ToString();
                row2.Append(Cell(column + "2", languages[i]));
                // A country cell is written only when the country is non-empty, so for fr the
                // sheet has no G3.
                if (languages[i + 1] != "")
                {
                    row3.Append(Cell(column + "3", languages[i + 1]));
                }
            }
            data.Append(row2, row3);
            // Row r holds its key in D and its texts from E on: r=0 becomes row 5, c=1 lands in E
            // and c=4 in H.
            for (int r = 0; r < rows.Length; r++)
            {
                Row row = new Row { RowIndex = (uint)(5 + r) };
                row.Append(Cell("D" + (5 + r), rows[r][0]));
                for (int c = 1; c < rows[r].Length; c++)
                {
                    row.Append(Cell(((char)('E' + c - 1)).ToString() + (5 + r), rows[r][c]));
                }
                data.Append(row);
            }
            part.Worksheet = new Worksheet(data);
            Sheets sheets = book.Workbook.Sheets;
            // SheetId counts up from the sheets already appended, so First gets 1 and Second gets
            // 2. Id links the entry to its worksheet part.
            sheets.Append(new Sheet { Id = book.GetIdOfPart(part), SheetId = (uint)sheets.Count() + 1, Name = name });
        }

        private static Cell Cell(string reference, string text)
        {
            // Inline strings keep the text inside the cell, so the workbook needs no shared string
            // part.
            return new Cell { CellReference = reference, DataType = CellValues.InlineString, InlineString = new InlineString(new Text(text)) };
        }

        /// <summary>
        /// The arguments are read in threes. A count that is not a multiple of three makes the last
        /// step index past the array. Each LoadSheet must return true, so a failing sheet stops the
        /// test there.
        /// </summary>
        private static object Load(params string[] sheetLanguageCountry)
        {
            object localize = Activator.CreateInstance(CoLocalize);
            for (int i = 0; i < sheetLanguageCountry.Length; i += 3)
            {
                Assert.True((bool)CoLocalize.GetMethod("LoadSheet").Invoke(localize, new object[] { Workbook(), sheetLanguageCountry[i], sheetLanguageCountry[i + 1], sheetLanguageCountry[i + 2] }));
            }
            return localize;
        }

        private static string Text(object localize, string key)
        {
            return (string)CoLocalize.GetMethod("GetLocalizeText").Invoke(localize, new object[] { key });
        }

        /// <summary>
        /// Every case loads a fresh object, so the column one load picked cannot carry over into
        /// the next.
        /// </summary>
        [Fact]
        public void LoadSheet_ChoosesTheLanguageColumn()
        {
            Assert.Equal("konnichiwa", Text(Load("First", "ja", "JP"), "hello"));   // language and country
            Assert.Equal("konnichiwa", Text(Load("First", "jp", ""), "hello"));     // jp: Japanese
            Assert.Equal("Bonjour", Text(Load("First", "fr", "CA"), "hello"));      // language, column without a country
            Assert.Equal("Hello", Text(Load("First", "de", "AT"), "hello"));        // no match: English
            Assert.Equal("Hello", Text(Load("First", "es", "ES"), "hello"));
        }

        [Fact]
        public void GetLocalizeText_FirstSheetThatDefinesTheKeyWins()
        {
            // Both sheets are loaded in English, First before Second. hello must come from First
            // even though Second defines it too, and extra can only come from Second.
            object localize = Load("First", "en", "", "Second", "en", "");
            Assert.Equal("Hello", Text(localize, "hello"));
            Assert.Equal("Extra", Text(localize, "extra"));
            Assert.Equal("[Undefined character]", Text(localize, "missing"));
            // An unknown key gives the marker text, while an object with no sheet loaded gives an
            // empty string instead.
            Assert.Equal("", Text(Activator.CreateInstance(CoLocalize), "hello"));
        }

        [Fact]
        public void LoadSheet_ASheetOrWorkbookThatIsMissing_GivesNoTexts()
        {
            object localize = Activator.CreateInstance(CoLocalize);
            // The results of both calls are not asserted. The test only checks that a sheet name
            // absent from the workbook and a workbook path that does not exist leave no texts
            // behind.
            CoLocalize.GetMethod("LoadSheet").Invoke(localize, new object[] { Workbook(), "NoSuchSheet", "en", "" });
            CoLocalize.GetMethod("LoadSheet").Invoke(localize, new object[] { Path.Combine(Library.NewFolder(), "none.xlsx"), "First", "en", "" });
            Assert.Equal("[Undefined character]", Text(localize, "hello"));
            // The literal sheet's workbook is not found here either: it gives no texts.
            object literal = Activator.CreateInstance(CoLocalize.Assembly.GetType("NorreRa.Localize.LiteralLocalizer"));
            // The type is looked up in the LocalizeLib assembly under a NorreRa namespace, and
            // getString is invoked through that type.
            Assert.Equal("[Undefined character]", literal.GetType().GetMethod("getString").Invoke(literal, new object[] { "btnNext" }));
        }
    }
}
