/*
 * Loads source text from the last command-line argument or from main.asm, writes a dump file
 * beside it, and passes the text to Operations.EquParserLoop.
 */
using System;
using Core;


namespace MathApp {
    class Program {
        static void Main(string[] args) {

            string source;
            // The last argument is the file path, so both "prog.asm" and "run prog.asm" work.
            if (args.Length > 0) {
                source = System.IO.File.ReadAllText(args[args.Length - 1]);
                // The suffix is appended without a dot, so "prog.asm" gives "prog.asmdump".
                DebugDumper.GenerateDumpFile(source, args[args.Length - 1] + "dump");
            }
            else if (System.IO.File.Exists("main.asm")) {
                source = System.IO.File.ReadAllText("main.asm");
                DebugDumper.GenerateDumpFile(source, "main.asmdump");
            }
            else {
                // With no argument and no main.asm, no dump file is written and an empty string is
                // passed on.
                source = "";
            }
            Operations op = new Operations(409600);
            Console.WriteLine("[ASM] System started!");
            op.EquParserLoop(source);
        }
    }
}
