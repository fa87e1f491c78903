// Stand-in for the PABCSystem runtime library that the program was written against; no package
// registry serves it. It holds only the members the program calls, done with .NET's own console,
// files and maths.
using System;
using System.Collections.Generic;
using System.IO;

namespace PABCSystem
{
    /// <summary>
    /// A typed binary file: a name bound by Assign and the stream opened by Reset or Rewrite.
    /// </summary>
    public class AbstractBinaryFile
    {
        public string Name;
        public FileStream Stream;
    }

    public class BinaryFile : AbstractBinaryFile
    {
    }

    public class PABCSystem
    {
        public static bool IsConsoleApplication;
        public static Dictionary<string, string> __CONFIG__ = new Dictionary<string, string>();
        public static IOSystem CurrentIO;
        static System.Random RandomGenerator = new System.Random();

        public static void Write(params object[] values)
        {
            foreach (var value in values)
                CurrentIO.write(value);
        }

        public static void Writeln(params object[] values)
        {
            Write(values);
            CurrentIO.writeln();
        }

        public static void Read(ref int x)
        {
            CurrentIO.read(ref x);
        }

        public static void Readln()
        {
            CurrentIO.readln();
        }

        public static void BinaryFileInit(ref BinaryFile f)
        {
            f = new BinaryFile();
        }

        public static void Assign(AbstractBinaryFile f, string name)
        {
            f.Name = name;
        }

        public static void Reset(AbstractBinaryFile f)
        {
            f.Stream = new FileStream(f.Name, FileMode.Open, FileAccess.Read);
        }

        public static void Rewrite(AbstractBinaryFile f)
        {
            f.Stream = new FileStream(f.Name, FileMode.Create, FileAccess.Write);
        }

        public static long FileSize(AbstractBinaryFile f)
        {
            return f.Stream.Length;
        }

        /// <summary>
        /// Reads one value of type t. The program reads only bytes, so that is the one type this
        /// stand-in knows.
        /// </summary>
        public static object BinaryFileRead(ref BinaryFile f, Type t)
        {
            if (t != typeof(byte))
                throw new NotSupportedException("Only byte files are supported, not " + t.Name);
            int b = f.Stream.ReadByte();
            if (b < 0)
                throw new EndOfStreamException(f.Name);
            return (byte)b;
        }

        /// <summary>
        /// Writes the values, which must be bytes, one byte each.
        /// </summary>
        public static void Write(AbstractBinaryFile f, params object[] values)
        {
            foreach (var value in values)
                f.Stream.WriteByte((byte)value);
        }

        public static void Close(AbstractBinaryFile f)
        {
            f.Stream.Dispose();
            f.Stream = null;
        }

        public static bool FileExists(string name)
        {
            return File.Exists(name);
        }

        public static void Randomize()
        {
            RandomGenerator = new System.Random();
        }

        /// <summary>
        /// A random integer from a to b, both ends included.
        /// </summary>
        public static int Random(int a, int b)
        {
            return RandomGenerator.Next(a, b + 1);
        }

        /// <summary>
        /// A random integer from 0 to n - 1.
        /// </summary>
        public static int Random(int n)
        {
            return RandomGenerator.Next(n);
        }

        /// <summary>
        /// The largest integer not above x, as an int, so that callers add it to unsigned indices
        /// in integer arithmetic.
        /// </summary>
        public static int Floor(double x)
        {
            return (int)Math.Floor(x);
        }

        public static double Sin(double x)
        {
            return Math.Sin(x);
        }
    }
}

namespace PABCSystem_implementation______
{
    public class PABCSystem_implementation______
    {
        /// <summary>
        /// Initializes the runtime: console input and output go through a ConsoleIOSystem.
        /// </summary>
        public static void an()
        {
            PABCSystem.PABCSystem.CurrentIO = new PABCSystem.ConsoleIOSystem();
        }
    }
}

namespace PABCExtensions_implementation______
{
    public class PABCExtensions_implementation______
    {
        public static void ap()
        {
        }
    }
}
