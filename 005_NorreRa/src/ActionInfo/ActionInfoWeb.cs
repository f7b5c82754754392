/*
 * Holds the file name ntUndoInfo.xml and the names for the ROM, parameter and old-version entries
 * of the firmware undo information, grouped in nested static classes.
 */
namespace NorreRa.ActionInfo
{
    /// <summary>
    /// ファームウェア更新の取消情報XMLの名前
    /// </summary>
    public static class ActionInfoWeb
    {
        public static class XmlParamDef
        {
            public static class Firmware
            {
                /// <summary>
                /// XML names are case-sensitive, so changing the case of any of these values stops
                /// them matching names already stored in the old spelling.
                /// </summary>
                public static string XPF_UNDOINFO_ROMVER = "RomVer";
                public static string XPF_UNDOINFO_ROMSTEP = "RomStep";
                public static string XPF_UNDOINFO_ROMNAME = "RomName";
                public static string XPF_UNDOINFO_PRMNAME = "PrmName";
                public static string XPF_UNDOINFO_PRMADECNT = "PrmAdeCnt";
                public static string XPF_UNDOINFO_PRMTIME = "PrmTime";
                public static string XPF_UNDOINFO_NEWROMVER = "NewRomVer";
                public static string XPF_UNDOINFO_NEWROMUP = "NewRomUp";
                public static string XPF_UNDOINFO_NEWPRMNAME = "NewPrmName";
                public static string XPF_UNDOINFO_NEWPRMDLTIME = "NewPrmDlTime";
                public static string XPF_UNDOINFO_OLDROMUS = "OldRomUs";
                public static string XPF_UNDOINFO_OLDPRMUS = "OldPrmUs";
                public static string XPF_UNDOINFO_OLDTRMUS = "OldTrmUs";
            }

            public static class DefOthers
            {
                /// <summary>
                /// This is a bare file name with no folder, so the place it is read from or written
                /// to depends on the folder it is joined with.
                /// </summary>
                public static string XPF_UNDOINFO_XML = "ntUndoInfo.xml";
            }
        }

        public static class XmlStrInfo
        {
            public static string XmlParam = "XmlParamUndoInfo";
        }
    }
}
