// Stand-in for the APK's compiled resources: names and ids from the app's generated Resource class, files from the build output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Runtime;

namespace StandIn
{
    internal static class AppResources
    {
        private static List<(string Kind, string Name, int Id)> _all;

        private static List<(string Kind, string Name, int Id)> All => _all ?? (_all = Load());

        private static List<(string Kind, string Name, int Id)> Load()
        {
            var (assembly, designer) = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => (a, a.GetCustomAttribute<ResourceDesignerAttribute>()))
                .First(x => x.Item2?.IsApplication == true);
            return assembly.GetType(designer.FullName).GetNestedTypes()
                .SelectMany(kind => kind.GetFields(BindingFlags.Public | BindingFlags.Static)
                    .Where(f => f.IsLiteral && f.FieldType == typeof(int))
                    .Select(f => (kind.Name, f.Name, (int)f.GetRawConstantValue())))
                .ToList();
        }

        internal static string Name(int id) =>
            All.FirstOrDefault(r => r.Id == id).Name ?? throw new ArgumentException($"No resource with id 0x{id:x8}");

        internal static int Id(string kind, string name) =>
            All.FirstOrDefault(r => r.Name == name && string.Equals(r.Kind, kind, StringComparison.OrdinalIgnoreCase)).Id;

        internal static string File(string path) => Path.Combine(AppContext.BaseDirectory, "Resources", path);

        internal static int Color(int id)
        {
            var name = Name(id);
            var hex = XDocument.Load(File("values/colors.xml")).Root.Elements("color")
                .First(c => (string)c.Attribute("name") == name).Value.Trim().TrimStart('#');
            // Only six-digit values get an opaque FF alpha added, and other lengths are parsed as
            // written, whereas Android also reads the short #RGB and #ARGB forms.
            return (int)Convert.ToUInt32(hex.Length == 6 ? "FF" + hex : hex, 16);
        }
    }
}
