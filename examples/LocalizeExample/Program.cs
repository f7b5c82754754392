using System;
using System.IO;
using LocalizeLib;

// Does a caller's part with LocalizeLib: loads one sheet of a workbook for two languages and
// prints the texts of two keys, and of a key the sheet lacks.
// Arguments: [workbook] [sheet]; by default the shipped workbook and its literal sheet.
class Program
{
    static void Main(string[] args)
    {
        string exeFolder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
        string workbook = args.Length > 0 ? args[0] : Path.Combine(exeFolder, "..", "Localize", "Resource", "NorroviaLocalize.xlsx");
        string sheet = args.Length > 1 ? args[1] : "WebLiteral";

        ILocalize localize = null;
        foreach (string[] language in new[] { new[] { "en", "US" }, new[] { "ja", "JP" } })
        {
            localize = new CoLocalize();
            localize.LoadSheet(workbook, sheet, language[0], language[1]);
            foreach (string key in new[] { "btnNext", "btnCancel" })
            {
                Console.WriteLine("{0}-{1} {2}: {3}", language[0], language[1], key, localize.GetLocalizeText(key));
            }
        }
        Console.WriteLine("a key the sheet lacks: " + localize.GetLocalizeText("NoSuchKey"));
    }
}
