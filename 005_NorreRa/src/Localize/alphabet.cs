/*
 * Extension method forwarding int values to ConvertToAlphabet via ToAlphabet.
 */
namespace NorreRa.Localize
{
    public static partial class alphabet
    {
        public static string ToAlphabet(this int self)
        {
            return ConvertToAlphabet(self);
        }
    }
}
