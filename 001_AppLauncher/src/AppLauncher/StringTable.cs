/*
 * Supplies the launcher's log and caption texts through parameterless static accessors. Every
 * accessor, including у, returns HiddenText.Of() and passes no arguments. The only thing that
 * tells one text from another here is which member is called. Nothing is cached in this class, so
 * each call runs HiddenText.Of again.
 */
using NorreRa.ActionInfo;

namespace AppLauncher
{
    /// <summary>
    /// STAND-IN for the product's hidden string table (AppLauncher.StringTable). Its contents are
    /// not in this repository: every member returns its own name ("GetText019" for GetText019())
    /// and nothing else.
    /// </summary>
    internal static class StringTable
    {
        internal static string GetMethodProcessStart() { return HiddenText.Of(); }
        /// <summary>
        /// Passed to NtLogOut or LogBackup at the start of each method shown in this document,
        /// before any of its work.
        /// </summary>
        internal static string GetText002() { return HiddenText.Of(); }
        /// <summary>
        /// Logged in each finally block shown in this document, so it appears even when the method
        /// failed or returned early through an exception.
        /// </summary>
        internal static string GetText003() { return HiddenText.Of(); }
        internal static string GetText004() { return HiddenText.Of(); }
        internal static string GetText005() { return HiddenText.Of(); }
        internal static string GetText006() { return HiddenText.Of(); }
        internal static string GetText007() { return HiddenText.Of(); }
        internal static string GetText008() { return HiddenText.Of(); }
        internal static string GetText009() { return HiddenText.Of(); }
        internal static string GetText010() { return HiddenText.Of(); }
        internal static string GetText011() { return HiddenText.Of(); }
        internal static string GetText012() { return HiddenText.Of(); }
        internal static string GetText013() { return HiddenText.Of(); }
        internal static string GetText014() { return HiddenText.Of(); }
        internal static string GetText015() { return HiddenText.Of(); }
        internal static string GetText016() { return HiddenText.Of(); }
        /// <summary>
        /// The numbers in these names do not run without gaps: 016 is followed by 018, and later
        /// runs skip 022, 029 to 030, 032 to 037, 044 to 047, 089 to 090 and 126. A name cannot be
        /// built from a number, so call the members exactly as listed.
        /// </summary>
        internal static string GetText018() { return HiddenText.Of(); }
        internal static string GetText019() { return HiddenText.Of(); }
        internal static string GetText020() { return HiddenText.Of(); }
        internal static string GetText021() { return HiddenText.Of(); }
        internal static string GetText023() { return HiddenText.Of(); }
        internal static string GetText024() { return HiddenText.Of(); }
        internal static string GetText025() { return HiddenText.Of(); }
        internal static string GetText026() { return HiddenText.Of(); }
        internal static string GetText027() { return HiddenText.Of(); }
        internal static string GetText028() { return HiddenText.Of(); }
        internal static string GetText031() { return HiddenText.Of(); }
        internal static string GetText038() { return HiddenText.Of(); }
        internal static string GetText039() { return HiddenText.Of(); }
        internal static string GetText041() { return HiddenText.Of(); }
        internal static string GetText042() { return HiddenText.Of(); }
        internal static string GetText043() { return HiddenText.Of(); }
        internal static string GetText048() { return HiddenText.Of(); }
        internal static string GetText050() { return HiddenText.Of(); }
        internal static string GetText051() { return HiddenText.Of(); }
        internal static string GetText052() { return HiddenText.Of(); }
        internal static string GetText053() { return HiddenText.Of(); }
        internal static string GetText054() { return HiddenText.Of(); }
        internal static string GetText055() { return HiddenText.Of(); }
        internal static string GetText056() { return HiddenText.Of(); }
        internal static string GetText057() { return HiddenText.Of(); }
        internal static string GetText058() { return HiddenText.Of(); }
        internal static string GetText059() { return HiddenText.Of(); }
        internal static string GetText060() { return HiddenText.Of(); }
        internal static string GetText061() { return HiddenText.Of(); }
        internal static string GetText062() { return HiddenText.Of(); }
        internal static string GetText063() { return HiddenText.Of(); }
        internal static string GetText064() { return HiddenText.Of(); }
        internal static string GetText065() { return HiddenText.Of(); }
        internal static string GetText066() { return HiddenText.Of(); }
        internal static string GetText067() { return HiddenText.Of(); }
        internal static string GetText068() { return HiddenText.Of(); }
        internal static string GetText069() { return HiddenText.Of(); }
        internal static string GetText070() { return HiddenText.Of(); }
        internal static string GetText071() { return HiddenText.Of(); }
        internal static string GetText072() { return HiddenText.Of(); }
        internal static string GetText073() { return HiddenText.Of(); }
        internal static string GetText074() { return HiddenText.Of(); }
        internal static string GetText075() { return HiddenText.Of(); }
        internal static string GetText076() { return HiddenText.Of(); }
        internal static string GetText077() { return HiddenText.Of(); }
        internal static string GetText078() { return HiddenText.Of(); }
        internal static string GetText079() { return HiddenText.Of(); }
        internal static string GetText080() { return HiddenText.Of(); }
        internal static string GetText081() { return HiddenText.Of(); }
        internal static string GetText082() { return HiddenText.Of(); }
        internal static string GetText083() { return HiddenText.Of(); }
        internal static string GetText084() { return HiddenText.Of(); }
        internal static string GetText085() { return HiddenText.Of(); }
        internal static string GetText086() { return HiddenText.Of(); }
        internal static string GetText087() { return HiddenText.Of(); }
        internal static string GetText088() { return HiddenText.Of(); }
        internal static string GetText091() { return HiddenText.Of(); }
        internal static string GetText092() { return HiddenText.Of(); }
        internal static string GetText093() { return HiddenText.Of(); }
        internal static string GetText094() { return HiddenText.Of(); }
        internal static string GetText095() { return HiddenText.Of(); }
        internal static string GetText096() { return HiddenText.Of(); }
        internal static string GetText097() { return HiddenText.Of(); }
        internal static string GetText098() { return HiddenText.Of(); }
        internal static string GetText099() { return HiddenText.Of(); }
        internal static string GetText100() { return HiddenText.Of(); }
        internal static string GetText101() { return HiddenText.Of(); }
        internal static string GetText102() { return HiddenText.Of(); }
        internal static string GetText103() { return HiddenText.Of(); }
        internal static string GetText104() { return HiddenText.Of(); }
        internal static string GetText105() { return HiddenText.Of(); }
        internal static string GetText106() { return HiddenText.Of(); }
        internal static string GetText107() { return HiddenText.Of(); }
        internal static string GetText108() { return HiddenText.Of(); }
        internal static string GetText109() { return HiddenText.Of(); }
        internal static string GetText110() { return HiddenText.Of(); }
        internal static string GetText111() { return HiddenText.Of(); }
        internal static string GetText112() { return HiddenText.Of(); }
        internal static string GetText113() { return HiddenText.Of(); }
        internal static string GetText114() { return HiddenText.Of(); }
        internal static string GetText115() { return HiddenText.Of(); }
        internal static string GetText116() { return HiddenText.Of(); }
        internal static string GetText117() { return HiddenText.Of(); }
        internal static string GetText118() { return HiddenText.Of(); }
        internal static string GetText119() { return HiddenText.Of(); }
        internal static string GetText120() { return HiddenText.Of(); }
        internal static string GetText121() { return HiddenText.Of(); }
        internal static string GetText122() { return HiddenText.Of(); }
        internal static string GetText123() { return HiddenText.Of(); }
        internal static string GetText124() { return HiddenText.Of(); }
        internal static string GetText125() { return HiddenText.Of(); }
        internal static string GetText127() { return HiddenText.Of(); }
        /// <summary>
        /// To add a text, add one more static member that returns HiddenText.Of(). Because the call
        /// takes no arguments, the new member's name is the only thing this class adds to tell it
        /// apart.
        /// </summary>
        internal static string GetText128() { return HiddenText.Of(); }
        /// <summary>
        /// PrepareBackup uses this as the second part of its exception caption. The name is a
        /// single Cyrillic letter, so a Latin "y" typed in its place will not compile against it.
        /// </summary>
        internal static string у() { return HiddenText.Of(); }
    }
}
