/*
 * Holds one static string-to-int dictionary shared across the program.
 */
using System.Collections.Generic;

internal class SharedLookup
{
    /// <summary>
    /// Starts null, so reading it before it is assigned throws.
    /// </summary>
    internal static Dictionary<string, int> Entries;
}
