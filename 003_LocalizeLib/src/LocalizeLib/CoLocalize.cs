/*
 * Exposes workbook-backed text lookup to COM clients under fixed interface and class GUIDs.
 * Callers first call LoadSheet once per sheet and language they want, which builds a MsgLocalizer
 * and appends it to a shared list. GetLocalizeText then asks those sheets in load order until one
 * knows the key.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorreRa.Localize;


namespace LocalizeLib
{

    /// <summary>
    /// The fixed GUID and ComVisible make this the COM contract that CoLocalize exposes as its
    /// default interface.
    /// </summary>
    [Guid("E08E47FE-3138-4260-A6A0-53B23B27D9AF")]
    [ComVisible(true)]
    public interface ILocalize
    {
        String GetLocalizeText(String strID);
        bool LoadSheet( string strPath, string strSheet, string strLanguage, string strCountry );
    }


    [Guid("CC2AFA22-C398-4c37-BB95-667F5D80F2E1")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ILocalize))]
    public class CoLocalize : ILocalize
    {
        ///---------------------
        ///<summary>言語を取得する。</summary>
        ///-------
        ///<param>ResourceKey</param>
        ///-------
        ///<returns>LocalizeText</returns>
        ///---------------------
        public String GetLocalizeText(String strID)
        {
            // With no sheets loaded the loop below never runs and the empty string is returned,
            // not the undefined marker.
            if (null == SheetList)
            {
                return "";
            }
            String Text ="";
            // The first sheet that knows the key wins. If every sheet misses, Text keeps the
            // marker from the last sheet.
            for(int i=0; i<SheetList.Count(); i++)
            {
                Text =SheetList[i].getString(strID); 
                if("[Undefined character]"!=Text)
                {
                    break;
                }                
            }

            return Text;
        }

        ///---------------------
        ///<summary>指定シートの読み込みを行う。</summary>
        ///-------
        ///<param>[Path][Sheet][Language][Country]</param>
        ///-------
        ///<returns>(true)成功：(false)失敗</returns>
        ///---------------------
        public bool LoadSheet(string strPath, string strSheet, string strLanguage, string strCountry )
        {
            // The constructor reads the workbook at once, and its result is not checked here. A
            // sheet whose file or tab was not found is still appended and answers the marker for
            // every key.
            MsgLocalizer sheet = new MsgLocalizer( strPath, strSheet, strLanguage, strCountry );
            if( null == SheetList )
            {
                return false;
            }

            SheetList.Add(sheet);
            
            return true;
        }


        /// <summary>Excelシートリスト</summary>
        List<MsgLocalizer> SheetList = new List<MsgLocalizer>();
    }
}
