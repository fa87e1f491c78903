// Stand-in for the PABCSystem runtime library's console input and output; no package registry
// serves that runtime. It reads Console.In and writes Console.Out as they are at each call, so a
// caller may redirect them.
using System;
using System.Globalization;
using System.Text;

namespace PABCSystem
{
    public class ConsoleIOSystem : IOSystem
    {
        public int peek() { return Console.In.Peek(); }

        public char read_symbol()
        {
            int c = Console.In.Read();
            if (c < 0)
                throw new System.IO.EndOfStreamException();
            return (char)c;
        }

        /// <summary>
        /// Skips white space and takes the characters up to the next white space or the end of
        /// the input.
        /// </summary>
        string token()
        {
            while (peek() >= 0 && char.IsWhiteSpace((char)peek()))
                read_symbol();
            var text = new StringBuilder();
            while (peek() >= 0 && !char.IsWhiteSpace((char)peek()))
                text.Append(read_symbol());
            return text.ToString();
        }

        public void read(ref int x) { x = int.Parse(token(), CultureInfo.InvariantCulture); }
        public void read(ref double x) { x = double.Parse(token(), CultureInfo.InvariantCulture); }
        public void read(ref char x) { x = read_symbol(); }
        public void read(ref byte x) { x = byte.Parse(token(), CultureInfo.InvariantCulture); }
        public void read(ref sbyte x) { x = sbyte.Parse(token(), CultureInfo.InvariantCulture); }
        public void read(ref short x) { x = short.Parse(token(), CultureInfo.InvariantCulture); }
        public void read(ref ushort x) { x = ushort.Parse(token(), CultureInfo.InvariantCulture); }
        public void read(ref uint x) { x = uint.Parse(token(), CultureInfo.InvariantCulture); }
        public void read(ref long x) { x = long.Parse(token(), CultureInfo.InvariantCulture); }
        public void read(ref ulong x) { x = ulong.Parse(token(), CultureInfo.InvariantCulture); }
        public void read(ref float x) { x = float.Parse(token(), CultureInfo.InvariantCulture); }
        public void read(ref bool x) { x = bool.Parse(token()); }

        /// <summary>
        /// Reads the rest of the line, leaving its end for readln.
        /// </summary>
        public void read(ref string x)
        {
            var text = new StringBuilder();
            while (peek() >= 0 && peek() != '\n' && peek() != '\r')
                text.Append(read_symbol());
            x = text.ToString();
        }

        /// <summary>
        /// Drops the rest of the line, its end included. A terminal gives '\r' for Enter, a file
        /// '\n' or "\r\n", whose '\n' the next token skips as white space.
        /// </summary>
        public void readln()
        {
            while (peek() >= 0)
            {
                char c = read_symbol();
                if (c == '\n' || c == '\r')
                    break;
            }
        }

        public void write(object obj) { Console.Out.Write(obj); }
        public unsafe void write(void* p) { Console.Out.Write("$" + ((IntPtr)p).ToString("X")); }
        public void writeln() { Console.Out.WriteLine(); }
    }
}
