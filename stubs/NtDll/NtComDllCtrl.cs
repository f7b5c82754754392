// STAND-IN for the maker's native common DLL and its wrapper NorreRa.NtComDll.NtComDllCtrl, which
// are not in this repository and can't be had. It does the work here in managed code: registry
// values through Microsoft.Win32.Registry, licence records kept in files, and code keys derived
// from the call's arguments. The serial-key check is the product's own licence check: this
// stand-in finds every key invalid, and it hands out no secret argument key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace NorreRa.NtComDll
{
    public static class NtComDllCtrl
    {
        // Return values and hive ids as AbComConst names them (NT_SUCCESS, NT_FAILED,
        // REG_CURRENT_USER, REG_LOCAL_MACHINE).
        private const int NT_SUCCESS = 0;
        private const int NT_FAILED = -1;
        private const int REG_CURRENT_USER = 0;

        /// <summary>Log level every start uses: entries above it are not written.</summary>
        public const int DefaultLogLevel = 1;

        private static RegistryKey Hive(int hKey)
        {
            return hKey == REG_CURRENT_USER ? Registry.CurrentUser : Registry.LocalMachine;
        }

        private static object GetValue(int hKey, string subKey, string value)
        {
            using (RegistryKey key = Hive(hKey).OpenSubKey(subKey))
            {
                return key == null ? null : key.GetValue(value);
            }
        }

        private static int SetValue(int hKey, string subKey, string value, object data, RegistryValueKind kind)
        {
            try
            {
                using (RegistryKey key = Hive(hKey).CreateSubKey(subKey))
                {
                    key.SetValue(value, data, kind);
                }
                return NT_SUCCESS;
            }
            catch (Exception)
            {
                return NT_FAILED;
            }
        }

        public static int GetSzEntry(int hKey, string subKey, string value, StringBuilder buf)
        {
            string data = GetValue(hKey, subKey, value) as string;
            if (data == null)
            {
                return NT_FAILED;
            }
            buf.Clear().Append(data);
            return NT_SUCCESS;
        }

        public static int SetSzEntry(int hKey, string subKey, string value, string data)
        {
            return SetValue(hKey, subKey, value, data, RegistryValueKind.String);
        }

        public static int GetDWordEntry(int hKey, string subKey, string value, ref uint data)
        {
            object o = GetValue(hKey, subKey, value);
            if (!(o is int))
            {
                return NT_FAILED;
            }
            data = unchecked((uint)(int)o);
            return NT_SUCCESS;
        }

        public static int SetDWordEntry(int hKey, string subKey, string value, uint data)
        {
            return SetValue(hKey, subKey, value, unchecked((int)data), RegistryValueKind.DWord);
        }

        public static bool IsExistKey(int hKey, string subKey)
        {
            using (RegistryKey key = Hive(hKey).OpenSubKey(subKey))
            {
                return key != null;
            }
        }

        public static bool IsExistEntry(int hKey, string subKey, string value)
        {
            return GetValue(hKey, subKey, value) != null;
        }

        public static int DelEntry(int hKey, string subKey, string value)
        {
            try
            {
                using (RegistryKey key = Hive(hKey).OpenSubKey(subKey, true))
                {
                    if (key == null || key.GetValue(value) == null)
                    {
                        return NT_FAILED;
                    }
                    key.DeleteValue(value);
                }
                return NT_SUCCESS;
            }
            catch (Exception)
            {
                return NT_FAILED;
            }
        }

        // ---- licence records --------------------------------------------------------------
        // A record is a text file: the key pair it was written with, then one escaped field a
        // line, in the order the caller passes them. It reads back only with the same key pair.

        private static string RecordFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NtComDll");
        }

        private static int Save(string path, int a, int b, params string[] fields)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                List<string> lines = new List<string> { a + "," + b };
                foreach (string f in fields)
                {
                    lines.Add(Uri.EscapeDataString(f ?? ""));
                }
                File.WriteAllLines(path, lines.ToArray());
                return NT_SUCCESS;
            }
            catch (Exception)
            {
                return NT_FAILED;
            }
        }

        private static int Load(string path, int a, int b, params StringBuilder[] fields)
        {
            try
            {
                if (!File.Exists(path))
                {
                    return NT_FAILED;
                }
                string[] lines = File.ReadAllLines(path);
                if (lines.Length != fields.Length + 1 || lines[0] != a + "," + b)
                {
                    return NT_FAILED;
                }
                for (int i = 0; i < fields.Length; i++)
                {
                    fields[i].Clear().Append(Uri.UnescapeDataString(lines[i + 1]));
                }
                return NT_SUCCESS;
            }
            catch (Exception)
            {
                return NT_FAILED;
            }
        }

        private static int Check(string path, int a, int b, int count)
        {
            StringBuilder[] fields = new StringBuilder[count];
            for (int i = 0; i < count; i++)
            {
                fields[i] = new StringBuilder();
            }
            return Load(path, a, b, fields);
        }

        private static string WinInfoPath() { return Path.Combine(RecordFolder(), "WinInfo.dat"); }
        private static string EnvInfoPath() { return Path.Combine(RecordFolder(), "MiwsEnvInfo.dat"); }
        private static string PrnInfoPath(string folder) { return Path.Combine(folder, "PrnInfo.dat"); }
        private static string CutInfoPath(string folder) { return Path.Combine(folder, "CutInfo.dat"); }

        public static int IsWinInfo(int a, int b)
        {
            return Check(WinInfoPath(), a, b, 11);
        }

        public static int GetWinInfo(int a, int b, StringBuilder authMode, StringBuilder expityDate, StringBuilder productNo, StringBuilder ripVersion, StringBuilder authDate, StringBuilder serialKey, StringBuilder pcId, StringBuilder cancelKey, StringBuilder localeId, StringBuilder usageDate, StringBuilder formatVersion)
        {
            return Load(WinInfoPath(), a, b, authMode, expityDate, productNo, ripVersion, authDate, serialKey, pcId, cancelKey, localeId, usageDate, formatVersion);
        }

        // The environment record holds the licence fields, the user fields and the format
        // version, in the order GetMiwsEnvUserInfo names them. The licence-only calls read and
        // write the licence fields and the format version and leave the user fields as stored.
        public static int IsMiwsEnvInfo(int a, int b)
        {
            return Check(EnvInfoPath(), a, b, 17);
        }

        public static int GetMiwsEnvInfo(int a, int b, StringBuilder authMode, StringBuilder expityDate, StringBuilder productNo, StringBuilder ripVersion, StringBuilder authDate, StringBuilder serialKey, StringBuilder pcId, StringBuilder cancelKey, StringBuilder localeId, StringBuilder usageDate, StringBuilder formatVersion)
        {
            StringBuilder[] user = { new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder() };
            return Load(EnvInfoPath(), a, b, authMode, expityDate, productNo, ripVersion, authDate, serialKey, pcId, cancelKey, localeId, usageDate, user[0], user[1], user[2], user[3], user[4], user[5], formatVersion);
        }

        public static int SetMiwsEnvInfo(int a, int b, string authMode, string expityDate, string productNo, string ripVersion, string authDate, string serialKey, string pcId, string cancelKey, string localeId, string usageDate, string formatVersion)
        {
            StringBuilder[] f = new StringBuilder[17];
            for (int i = 0; i < f.Length; i++)
            {
                f[i] = new StringBuilder();
            }
            Load(EnvInfoPath(), a, b, f);
            return Save(EnvInfoPath(), a, b, authMode, expityDate, productNo, ripVersion, authDate, serialKey, pcId, cancelKey, localeId, usageDate, f[10].ToString(), f[11].ToString(), f[12].ToString(), f[13].ToString(), f[14].ToString(), f[15].ToString(), formatVersion);
        }

        public static int GetMiwsEnvUserInfo(int a, int b, StringBuilder authMode, StringBuilder expityDate, StringBuilder productNo, StringBuilder ripVersion, StringBuilder authDate, StringBuilder serialKey, StringBuilder pcId, StringBuilder cancelKey, StringBuilder localeId, StringBuilder usageDate, StringBuilder userid, StringBuilder mailAddress, StringBuilder companyName, StringBuilder divisionName, StringBuilder address, StringBuilder prnPlotter, StringBuilder formatVersion)
        {
            return Load(EnvInfoPath(), a, b, authMode, expityDate, productNo, ripVersion, authDate, serialKey, pcId, cancelKey, localeId, usageDate, userid, mailAddress, companyName, divisionName, address, prnPlotter, formatVersion);
        }

        public static int SetMiwsEnvUserInfo(int a, int b, string authMode, string expityDate, string productNo, string ripVersion, string authDate, string serialKey, string pcId, string cancelKey, string localeId, string usageDate, string userid, string mailAddress, string companyName, string divisionName, string address, string prnPlotter, string formatVersion)
        {
            return Save(EnvInfoPath(), a, b, authMode, expityDate, productNo, ripVersion, authDate, serialKey, pcId, cancelKey, localeId, usageDate, userid, mailAddress, companyName, divisionName, address, prnPlotter, formatVersion);
        }

        public static int GetPrnInfo(int a, int b, string regkey, StringBuilder productNo, StringBuilder ripVersion, StringBuilder authDate, StringBuilder serialKey, StringBuilder pcId, StringBuilder cancelKey, StringBuilder localeId, StringBuilder formatVersion, string path)
        {
            // The record names the key it was written for, and only that key reads it back.
            StringBuilder storedKey = new StringBuilder();
            int ret = Load(PrnInfoPath(path), a, b, storedKey, productNo, ripVersion, authDate, serialKey, pcId, cancelKey, localeId, formatVersion);
            return ret == NT_SUCCESS && storedKey.ToString() == (regkey ?? "") ? NT_SUCCESS : NT_FAILED;
        }

        public static int SetPrnInfo(int a, int b, string regkey, string productNo, string ripVersion, string authDate, string serialKey, string pcId, string cancelKey, string localeId, string formatVersion, string path)
        {
            return Save(PrnInfoPath(path), a, b, regkey, productNo, ripVersion, authDate, serialKey, pcId, cancelKey, localeId, formatVersion);
        }

        public static int GetCutInfo(int a, int b, string path, StringBuilder cancelKey, StringBuilder formatVersion)
        {
            return Load(CutInfoPath(path), a, b, cancelKey, formatVersion);
        }

        public static int SetCutInfo(int a, int b, string path, string cancelKey, string formatVersion)
        {
            return Save(CutInfoPath(path), a, b, cancelKey, formatVersion);
        }

        // ---- code keys, log level, start and end --------------------------------------------

        /// <summary>
        /// Derives the key (32 characters) and IV (16) from the arguments, the same each run.
        /// </summary>
        public static int GetCodeInfo(int a, int b, int procFlg, string seedKey, string seedIv, StringBuilder key, StringBuilder iv)
        {
            if (seedKey == null || seedIv == null)
            {
                return NT_FAILED;
            }
            string basis = a + "|" + b + "|" + procFlg + "|";
            key.Clear().Append(Hex(basis + seedKey).Substring(0, 32));
            iv.Clear().Append(Hex(basis + seedIv).Substring(0, 16));
            return NT_SUCCESS;
        }

        private static string Hex(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
            }
        }

        public static int GetLogLevel(string progsPath)
        {
            return DefaultLogLevel;
        }

        public static void NtWebClientCom_Initialize(string regKey)
        {
        }

        public static void NtWebClientCom_Finalize()
        {
        }

        /// <summary>
        /// The product's own serial-key check. The stand-in finds every key invalid (result 0).
        /// </summary>
        public static int CheckSerialkey(string serialKey, ref int result)
        {
            result = 0;
            return NT_SUCCESS;
        }

        /// <summary>
        /// Would hand out the maker's secret argument key: the stand-in gives none.
        /// </summary>
        public static void GetRlArgKey(StringBuilder key)
        {
            key.Clear();
        }
    }
}
