using System;
using Core;


namespace MathApp {
    class Program {
        static void Main(string[] args) {

            string truearg;
            // args[0] is skipped, so a file path is read only when at least two arguments are
            // given; the path must be the second one.
            if (args.Length > 1) {
                truearg = System.IO.File.ReadAllText(args[1]);
                DebugDumper.GenerateDumpFile(truearg, args[1] + "dump");
            }
            else if (System.IO.File.Exists("main.asm")) {
                truearg = System.IO.File.ReadAllText("main.asm");
                DebugDumper.GenerateDumpFile(truearg, "main.asmdump");
            }
            else {
                // With no file, an empty source is still passed to the parser loop.
                truearg = "";
            }
            Operations op = new Operations(409600);
            Console.WriteLine("[ASM] System started!");
            op.EquParserLoop(truearg);
        }
    }
}
