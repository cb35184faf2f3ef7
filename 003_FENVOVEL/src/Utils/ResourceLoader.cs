/*
 * Reads an embedded resource of this assembly as text. The name must be the full manifest resource
 * name. Any failure returns null, including a missing resource, whose null stream makes the
 * StreamReader constructor throw.
 */
using System.IO;
using System.Reflection;

namespace FENVOVEL.Utils
{
    public static class ResourceLoader
    {
        public static string GetAsString(string fileName)
        {
            try
            {
                var assembly = typeof(ResourceLoader).GetTypeInfo().Assembly;
                using var stream = assembly.GetManifestResourceStream(fileName);
                using var reader = new StreamReader(stream);
                return reader.ReadToEnd();
            }
            catch
            {
                return null;
            }
        }
    }
}
