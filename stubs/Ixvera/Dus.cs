// Stand-in for the controller's tracing library (Dus): traces go to standard error, a failed
// assertion throws.
using System;
using System.Runtime.CompilerServices;

namespace Ixvera.Proglibs.Dus
{
    public static class Dus
    {
        public const string DusGroup = "DUS";

        public static void Trace1(string message) => Console.Error.WriteLine("T1 " + message);

        public static void Trace2(string message = "", string group = DusGroup, [CallerMemberName] string caller = "") =>
            Console.Error.WriteLine("T2 " + group + " " + caller + ": " + message);

        public static void Assert(bool condition, string message = "")
        {
            if (!condition)
                throw new Exception("Assertion failed: " + message);
        }
    }
}
