using System;

namespace FO
{
    /// <summary>Start of FO: a console with typed commands (see README).</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.Error.WriteLine("usage: FO.exe [--data DIR] [--pin PIN] [--year YYYY] COMMAND [ARGS...]");
            return 1;
        }
    }
}
