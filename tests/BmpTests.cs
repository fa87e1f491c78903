/*
 * Checks the static BMP routines on a 5 x 3 image from ProgramTests.MakeBmp. GetPictureData and
 * GetPixelsByteArray run first, because the other routines read the sizes and offsets they store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BMP;
using Xunit;

namespace tests
{
    public class BmpTests
    {
        /// <summary>
        /// Red tells the four tiles apart after ConcatPixels.
        /// </summary>
        static List<List<Pixel>> Filled(int w, int h, byte red)
        {
            return Enumerable.Range(0, h).Select(_ => Enumerable.Range(0, w).Select(_ => new Pixel(red, 0, 0)).ToList()).ToList();
        }

        [Fact]
        public void PaddedRowsAreReadAndWrittenBackByteForByte()
        {
            var data = ProgramTests.MakeBmp(5, 3);
            BMP.BMP.GetPictureData(data);
            var pixels = BMP.BMP.BuildPixels(BMP.BMP.GetPixelsByteArray(data));

            Assert.Equal(3, pixels.Count);
            Assert.All(pixels, row => Assert.Equal(5, row.Count));
            // Pixel (4, 2) holds R = 10 * 4 + 1 = 41, G = 10 * 2 + 1 = 21 and B = 200.
            var last = pixels[2][4];
            Assert.Equal((41, 21, 200), (last.Red, last.Green, last.Blue));

            // The header is kept and the pixel area is set to 0xFF, so SavePixels must rewrite
            // every pixel byte and padding byte.
            var copy = data.Select((b, i) => i < 54 ? b : (byte)0xFF).ToArray();
            BMP.BMP.SavePixels(ref copy, pixels);
            Assert.Equal(data, copy);
        }

        [Fact]
        public void DoubledImageGetsItsHeaderAndTilesInOrder()
        {
            var data = ProgramTests.MakeBmp(5, 3);
            BMP.BMP.GetPictureData(data);
            BMP.BMP.GetPixelsByteArray(data);

            var all = BMP.BMP.ConcatPixels(Filled(5, 3, 1), Filled(5, 3, 2), Filled(5, 3, 3), Filled(5, 3, 4));
            Assert.Equal(6, all.Count);
            Assert.All(all, row => Assert.Equal(10, row.Count));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, new[] { all[0][0], all[2][5], all[3][4], all[5][9] }.Select(p => p.Red));

            // ConcatPixels still needed height 3, so these fields are changed only now. They
            // describe the 10 x 6 result, whose rows are 30 + 2 = 32 bytes.
            BMP.BMP.width = 10;
            BMP.BMP.height = 6;
            BMP.BMP.additional = 2;
            BMP.BMP.totalPixelsBytesCount = 32 * 6;
            BMP.BMP.SavePixels(ref data, all);
            Assert.Equal(54 + 32 * 6, data.Length);
            Assert.Equal(new uint[] { 54 + 32 * 6, 10, 6, 32 * 6 }, new[] { 2, 18, 22, 34 }.Select(offset => BitConverter.ToUInt32(data, offset)));
            // This is row 5, pixel 9, red byte (order B, G, R), which comes from the orig tile.
            Assert.Equal(4, data[54 + 5 * 32 + 9 * 3 + 2]);
        }
    }
}
