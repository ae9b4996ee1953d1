/*
 * Runs the MathApp entry point in-process with chosen arguments and captures the console. The
 * tests check the printed results, the error messages and the numbered dump file written next to
 * the source.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Tests {
    // Every test here captures the console and one changes the current folder, so they stay in
    // this one class, which xunit runs one test at a time.
    public class ProgramTests {
        private const string Start = "[ASM] System started!\n";

        private static string Run(params string[] args) {
            var output = new StringWriter();
            Console.SetOut(output);
            // Loads the program assembly by name and calls its entry point with args as the single
            // argument array.
            Assembly.Load("MathApp").EntryPoint.Invoke(null, new object[] { args });
            return output.ToString();
        }

        private static string SourceFile(string source) {
            // Each source gets its own temporary folder, so the dump written beside it never meets
            // another test's files.
            string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "prog.asm");
            File.WriteAllText(path, source);
            return path;
        }

        [Fact]
        public void RunsTheGivenFileAndDumpsItsNumberedLines() {
            string path = SourceFile("mov [0] 5 ; counter\r\nmov [1] 1\r\n\r\nmul [1] [0]\r\nsub [0] 1\r\njnz [0] 4\r\nadd [1] 0.5\r\ndiv [1] 2\r\nout [1]");

            Assert.Equal(Start + "60.25\n", Run(path));
            string dump = File.ReadAllText(path + "dump");
            Assert.StartsWith("1\tmov [0] 5 ; counter\n2\t", dump);
            Assert.EndsWith("\n9\tout [1]\n", dump);
        }

        [Fact]
        public void WithoutAnArgumentRunsMainAsmOfTheCurrentFolder() {
            string before = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
            try {
                // The new folder holds no main.asm yet, so only the start line is printed.
                Assert.Equal(Start, Run());
                File.WriteAllText("main.asm", "out 7");
                Assert.Equal(Start + "7\n", Run());
                Assert.Equal("1\tout 7\n", File.ReadAllText("main.asmdump"));
            }
            finally {
                Directory.SetCurrentDirectory(before);
            }
        }

        [Fact]
        public void ABadLineEndsTheRunWithItsNumber() {
            Assert.Equal(Start + "1\n[ASM] Error in line 2: unknown instruction 'foo'\n", Run("run", SourceFile("out 1\nfoo [0] 1\nout 2")));
        }

        [Theory]
        [InlineData("mov [409600] 1", "memory cell 409600 is outside the memory")]
        [InlineData("add [0]", "'add' takes 2 operand(s)")]
        [InlineData("mov 1 2", "malformed memory cell '1'")]
        [InlineData("out 1,5", "malformed number '1,5'")]
        [InlineData("jnz 1 0", "no line 0")]
        public void ALineThatCantBeRunSaysWhy(string line, string reason) {
            Assert.Equal(Start + "[ASM] Error in line 1: " + reason + "\n", Run("run", SourceFile(line)));
        }
    }
}
