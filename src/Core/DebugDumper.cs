using System.IO;
using System.Linq;

namespace Core {
    /// <summary>
    /// Writes the numbered listing of a source.
    /// </summary>
    public static class DebugDumper {
        /// <summary>
        /// Writes each line of source to path as its number, a tab and the line.
        /// </summary>
        public static void GenerateDumpFile(string source, string path) {
            File.WriteAllLines(path, Operations.SplitLines(source).Select((line, i) => (i + 1) + "\t" + line));
        }
    }
}
