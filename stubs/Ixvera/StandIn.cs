// Stand-in support shared by the stand-ins below (not part of the printer controller): where the
// host's data files lie and where the stand-ins print what they are told.
using System.IO;

namespace Ixvera
{
    public static class StandIn
    {
        public static string DataDir = ".";
        public static TextWriter Out = TextWriter.Synchronized(System.Console.Out);

        public static string DataFile(string name) => Path.Combine(DataDir, name);

        public static void Print(string line) => Out.WriteLine(line);
    }
}
