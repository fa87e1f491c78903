/*
 * Runs the program's Main end to end in a fresh temporary folder with the console redirected. It
 * feeds Main BMP bytes built by MakeBmp, then checks the files it writes and the messages it
 * prints. Each test gets its own instance and so its own folder, and Dispose deletes that folder
 * with its files.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// The program keeps its state in statics and uses the current folder and the console.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    public class ProgramTests : IDisposable
    {
        readonly string dir = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A 24-bit BMP of w x h whose pixel (x, y) in file order is R = 10x + 1, G = 10y + 1,
        /// B = 200, with zero row padding.
        /// </summary>
        public static byte[] MakeBmp(int w, int h)
        {
            // For w = 5 a row is 15 pixel bytes + 1 = 16, so the file is 102 bytes. The padding w
            // % 4 is the one BMP.GetPictureData computes.
            int rowSize = w * 3 + w % 4;
            var data = new byte[54 + rowSize * h];
            data[0] = (byte)'B';
            data[1] = (byte)'M';
            // Standard BMP header offsets: 2 file size, 10 pixel offset, 14 info header size, 18
            // width, 22 height, 26 planes, 28 bits per pixel, 34 image size.
            BitConverter.GetBytes(data.Length).CopyTo(data, 2);
            BitConverter.GetBytes(54).CopyTo(data, 10);
            BitConverter.GetBytes(40).CopyTo(data, 14);
            BitConverter.GetBytes(w).CopyTo(data, 18);
            BitConverter.GetBytes(h).CopyTo(data, 22);
            BitConverter.GetBytes((short)1).CopyTo(data, 26);
            BitConverter.GetBytes((short)24).CopyTo(data, 28);
            BitConverter.GetBytes(rowSize * h).CopyTo(data, 34);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int k = 54 + y * rowSize + x * 3;
                    data[k] = 200;
                    data[k + 1] = (byte)(10 * y + 1);
                    data[k + 2] = (byte)(10 * x + 1);
                }
            return data;
        }

        string Run(byte[] example, string input)
        {
            if (example != null)
                File.WriteAllBytes(Path.Combine(dir, "example.bmp"), example);
            var oldDir = Directory.GetCurrentDirectory();
            var oldIn = Console.In;
            var oldOut = Console.Out;
            var output = new StringWriter();
            // The finally block restores the folder and console even if Main throws, so later
            // tests do not keep a redirected console.
            try
            {
                Directory.SetCurrentDirectory(dir);
                Console.SetIn(new StringReader(input));
                Console.SetOut(output);
                test.test.Main();
            }
            finally
            {
                Directory.SetCurrentDirectory(oldDir);
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
            return output.ToString();
        }

        [Fact]
        public void WholeRunWritesFourEffectsAndTheCombinedImage()
        {
            const int w = 5, h = 3;
            var input = MakeBmp(w, h);
            // The test expects exactly one of these answers to be rejected with the invalid-value
            // message.
            var printed = Run(input, "abc\n0\n2\n10\n5\n16\n");

            Assert.Single(printed.Split('\n'), line => line.Contains("This is an invalid value! Try again."));
            Assert.Contains("Width = 5 | Height = 3", printed);
            foreach (var name in new[] { "newG.bmp", "newW.bmp", "newC.bmp", "newB.bmp" })
            {
                var written = File.ReadAllBytes(Path.Combine(dir, name));
                Assert.Equal(input.Length, written.Length);
                Assert.Equal(input.Take(54), written.Take(54));
            }

            var all = File.ReadAllBytes(Path.Combine(dir, "output.bmp"));
            Assert.Equal(2 * w, BitConverter.ToInt32(all, 18));
            Assert.Equal(2 * h, BitConverter.ToInt32(all, 22));
            // 2 * w % 4 is evaluated as (2 * w) % 4 = 2, so doubled rows are 32 bytes and the file
            // is 54 + 32 * 6 = 246 bytes.
            int rowSize = w * 3 + w % 4, doubledRowSize = 2 * w * 3 + 2 * w % 4;
            Assert.Equal(54 + doubledRowSize * 2 * h, all.Length);
            // Input row y must reappear in output row h + y after its first w * 3 = 15 bytes,
            // where the lower right tile holds the unchanged image.
            for (int y = 0; y < h; y++)
                Assert.Equal(input.Skip(54 + y * rowSize).Take(w * 3),
                             all.Skip(54 + (h + y) * doubledRowSize + w * 3).Take(w * 3));
        }

        [Fact]
        public void RefusesAMissingFileAndAFileThatIsNotBmp()
        {
            Assert.Contains("File example.bmp does not exist", Run(null, ""));
            // With no input file, no output file is created.
            Assert.Empty(Directory.GetFiles(dir));

            Assert.Contains("This is not BMP file! Fail", Run(new byte[] { (byte)'G', (byte)'I', (byte)'F', 0, 0, 0 }, ""));
            // A 6-byte file starting with GIF is refused, and only that file remains.
            Assert.Single(Directory.GetFiles(dir));
        }
    }
}
