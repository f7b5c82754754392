/*
 * Turns a column number into spreadsheet letters as base-26 digits with no zero digit, so 28 gives
 * AB and 52 gives AZ.
 */
namespace NorreRa.Localize
{
    // 列の加算メソッド
    public static partial class alphabet
    {
        private static string ConvertToAlphabet(int self)
        {
            if (self <= 0) return "";
            int surplus = self % 26;
            surplus = surplus == 0 ? 26 : surplus;
            string cur = ((char)(surplus + 64)).ToString();
            if (self == surplus) return cur;
            else return ConvertToAlphabet((self - surplus) / 26) + cur;
        }
    }
}
