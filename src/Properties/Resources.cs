/*
 * Reads cursor files embedded in the assembly and hands each one out as a byte array; each
 * property read opens the resource again and returns a new array.
 */
using System.IO;

namespace Telvetia.Properties
{
    /// <summary>
    /// The cursor files embedded beside this class (blank placeholders), read as byte arrays.
    /// </summary>
    internal static class Resources
    {
        private static byte[] Read(string name)
        {
            // The manifest name is the namespace prefix, the name given and the .cur extension, so
            // cursor_01 looks up Telvetia.Properties.cursor_01.cur.
            using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("Telvetia.Properties." + name + ".cur"))
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        internal static byte[] cursor_01 { get { return Read("cursor_01"); } }
        internal static byte[] cursor_05 { get { return Read("cursor_05"); } }
        internal static byte[] cursor_09 { get { return Read("cursor_09"); } }
        internal static byte[] cursor_13 { get { return Read("cursor_13"); } }
        internal static byte[] cursor_17 { get { return Read("cursor_17"); } }
        internal static byte[] cursor_big { get { return Read("cursor_big"); } }
        internal static byte[] cursorx07 { get { return Read("cursorx07"); } }
    }
}
