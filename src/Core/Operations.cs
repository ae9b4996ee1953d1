/*
 * Interprets a small assembly language over a fixed array of double cells. EquParserLoop drops
 * everything after ';' on each line and splits the rest on spaces and tabs. Step runs the
 * resulting words as one instruction and returns the 1-based number of the next line, using Cell
 * and Value to parse operands. Parse and range problems raise FormatException, which the loop
 * reports with the current line number before stopping.
 */
using System;
using System.Globalization;

namespace Core {
    /// <summary>
    /// A machine of memory cells that runs an assembly source line by line.
    /// </summary>
    public class Operations {
        private static readonly string[] TwoOperands = { "mov", "add", "sub", "mul", "div", "jnz" };
        private readonly double[] memory;

        /// <summary>
        /// Creates a machine of size memory cells, all 0.
        /// </summary>
        public Operations(int size) {
            memory = new double[size];
        }

        /// <summary>
        /// Runs the source from its first line until after its last one or the first error.
        /// </summary>
        public void EquParserLoop(string source) {
            string[] lines = SplitLines(source);
            int line = 1;
            try {
                while (line <= lines.Length) {
                    // Step throws before line is reassigned, so the catch reports the failing
                    // line. A jump past the last line ends the loop just like running off the end.
                    line = Step(lines[line - 1].Split(';')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries), line);
                }
            }
            catch (FormatException e) {
                Console.WriteLine("[ASM] Error in line " + line + ": " + e.Message);
            }
        }

        /// <summary>
        /// Drops one trailing '\r' per line, so CRLF and LF sources give the same lines. An empty
        /// source gives one empty line, which Step skips.
        /// </summary>
        internal static string[] SplitLines(string source) {
            return Array.ConvertAll(source.Split('\n'), line => line.EndsWith('\r') ? line[..^1] : line);
        }

        private int Step(string[] words, int line) {
            if (words.Length == 0) {
                return line + 1;
            }
            string op = words[0];
            int count = op == "out" ? 1 : Array.IndexOf(TwoOperands, op) >= 0 ? 2 : -1;
            if (count < 0) {
                throw new FormatException("unknown instruction '" + op + "'");
            }
            if (words.Length != count + 1) {
                throw new FormatException("'" + op + "' takes " + count + " operand(s)");
            }
            if (op == "out") {
                Console.WriteLine(Value(words[1]).ToString(CultureInfo.InvariantCulture));
                return line + 1;
            }
            if (op == "jnz") {
                double target = Value(words[2]);
                // The target is checked even when no jump is taken. For example, jnz [0] 4 returns
                // 4 while cell 0 is 3, and returns line + 1 once cell 0 is 0.
                if (target < 1 || target != Math.Floor(target)) {
                    throw new FormatException("no line " + words[2]);
                }
                return Value(words[1]) != 0 ? (int)target : line + 1;
            }
            // The first operand must be a cell, while the second may be a cell or a literal.
            // Division by zero follows double rules, giving infinity or NaN rather than an error.
            int cell = Cell(words[1]);
            double x = Value(words[2]);
            switch (op) {
                case "mov": memory[cell] = x; break;
                case "add": memory[cell] += x; break;
                case "sub": memory[cell] -= x; break;
                case "mul": memory[cell] *= x; break;
                case "div": memory[cell] /= x; break;
            }
            return line + 1;
        }

        private int Cell(string word) {
            // Only [n] with an optional sign passes here, so [] fails at once and [-1] fails on
            // the range check.
            if (word.Length < 3 || word[0] != '[' || word[^1] != ']' || !int.TryParse(word[1..^1], NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int cell)) {
                throw new FormatException("malformed memory cell '" + word + "'");
            }
            if (cell < 0 || cell >= memory.Length) {
                throw new FormatException("memory cell " + cell + " is outside the memory");
            }
            return cell;
        }

        private double Value(string word) {
            if (word.StartsWith('[')) {
                return memory[Cell(word)];
            }
            // Float style has no thousands separators and uses the invariant culture, so 1,5 is
            // rejected while 1.5 and 1e3 parse.
            if (!double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out double x)) {
                throw new FormatException("malformed number '" + word + "'");
            }
            return x;
        }
    }
}
