/*
 * Checks the NoiseFunc effects on small images whose pixels can be told apart. The wave moves each
 * column up or down by a sine, and the blur weighs neighbours and divides. Glass noise only
 * rearranges pixels, and the random wave keeps column 0 without changing its input. Image sets
 * BMP.width and BMP.height before the pixels are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BMP;
using Xunit;

namespace tests
{
    public class NoiseFuncTests
    {
        /// <summary>
        /// Sets the image size and returns h rows of w pixels, each with its own colour.
        /// </summary>
        static List<List<Pixel>> Image(int w, int h)
        {
            BMP.BMP.width = (uint)w;
            BMP.BMP.height = (uint)h;
            // The pixel in row i, column j has R = i + 1, G = j + 1 and B = 7, so every pixel
            // differs at these sizes.
            return Enumerable.Range(0, h).Select(i => Enumerable.Range(0, w).Select(j => new Pixel((byte)(i + 1), (byte)(j + 1), 7)).ToList()).ToList();
        }

        static (byte, byte, byte)[][] Colours(List<List<Pixel>> pixels)
        {
            return pixels.Select(row => row.Select(p => (p.Red, p.Green, p.Blue)).ToArray()).ToArray();
        }

        [Fact]
        public void WaveShiftsEachColumnBySine()
        {
            var source = Image(20, 4);
            var expected = Enumerable.Range(0, 4).Select(_ => new (byte, byte, byte)[20]).ToArray();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 20; j++)
                {
                    // The expected model has amplitude 3 and a period of 30 columns. Column 5
                    // gives floor(3 sin(π/3)) = floor(2.598) = 2, and column 18 gives
                    // floor(-1.763) = -2. Pixels shifted outside the image are dropped, and places
                    // nothing lands on stay (0, 0, 0).
                    int row = i + (int)Math.Floor(3 * Math.Sin(2 * Math.PI * j / 30));
                    if (row >= 0 && row < 4)
                        expected[row][j] = ((byte)(i + 1), (byte)(j + 1), 7);
                }

            var waved = Colours(NoiseFunc.NoiseFunc.GetWaveNoise(source, 3));

            Assert.Equal(expected, waved);
            Assert.Equal(default, waved[0][5]);     //shift +2: nothing lands in row 0
            Assert.Equal(default, waved[3][18]);    //shift -2: nothing lands in row 3
        }

        [Fact]
        public void BlurWeighsNeighboursOneTwoOneAndDivides()
        {
            // Every pixel is black except the centre, which is 160, and each pixel is a separate
            // object.
            var source = Image(3, 3).Select(row => row.Select(_ => new Pixel(0, 0, 0)).ToList()).ToList();
            source[1][1] = new Pixel(160, 160, 160);

            var blurred = NoiseFunc.NoiseFunc.GetBlur(source, 8);

            // Corner, edge and centre weigh 1, 2 and 4, and the sum is divided by 8: 160 / 8 = 20,
            // 320 / 8 = 40 and 640 / 8 = 80.
            Assert.Equal(new byte[] { 20, 40, 20, 40, 80, 40, 20, 40, 20 }, blurred.SelectMany(row => row.Select(p => p.Green)));
        }

        [Fact]
        public void GlassNoiseOnlySwapsPixels()
        {
            var source = Image(4, 4);
            // Equal sorted colour lists mean the same pixels are present and only their positions
            // change.
            var before = Colours(source).SelectMany(row => row).OrderBy(c => c).ToArray();

            var noisy = Colours(NoiseFunc.NoiseFunc.GetGlassNoise(source, 1));

            Assert.Equal(before, noisy.SelectMany(row => row).OrderBy(c => c));
            Assert.NotEqual(((byte)1, (byte)1, (byte)7), noisy[0][0]);
        }

        [Fact]
        public void RandomWaveLeavesColumnZeroInPlace()
        {
            var source = Image(6, 5);
            var before = Colours(source);

            var noisy = NoiseFunc.NoiseFunc.GetRandomWave(source, 3);

            Assert.Equal(Enumerable.Range(1, 5).Select(i => (byte)i), noisy.Select(row => row[0].Red));
            Assert.Equal(before, Colours(source));     //shifted colours are not written into pixels still to be read
        }
    }
}
