/*
 * A ResourceManager that looks for resource files under Base64 names: the default file name is
 * turned into UTF-8 bytes and Base64 encoded, and EncodeName encodes any path the same way.
 */
using System;
using System.Text;
using System.Reflection;
using System.Resources;

namespace AppLauncher
{
    class EncodedResourceManager : ResourceManager
    {
        protected override string GetResourceFileName(System.Globalization.CultureInfo p_culture)
        {
           string var = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(base.GetResourceFileName(p_culture)));
           return var;
        }
        internal static string EncodeName(string p_path)
        {
           return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(p_path));
        }
        public EncodedResourceManager(string p_baseName, Assembly p_assembly) : base(p_baseName, p_assembly)
        {
        }
    }
}
