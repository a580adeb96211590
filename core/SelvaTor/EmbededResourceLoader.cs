using System.IO;

namespace SelvaTor
{
    /// <summary>
    /// Reads the resources embedded in this library by their manifest name, for example
    /// "SelvaTor.Resources.macrofields.json". A missing resource throws FileNotFoundException.
    /// </summary>
    public static class EmbededResourceLoader
    {
        public static string loadResource(string name)
        {
            using (StreamReader reader = new StreamReader(open(name)))
            {
                return reader.ReadToEnd();
            }
        }

        public static byte[] loadResourceAsBytes(string name)
        {
            using (Stream stream = open(name))
            using (MemoryStream bytes = new MemoryStream())
            {
                stream.CopyTo(bytes);
                return bytes.ToArray();
            }
        }

        private static Stream open(string name)
        {
            Stream stream = typeof(EmbededResourceLoader).Assembly.GetManifestResourceStream(name);
            if (stream == null)
                throw new FileNotFoundException("Embedded resource not found: " + name, name);
            return stream;
        }
    }
}
