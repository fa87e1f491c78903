/*
 * Applies picture distortions to a grid of Pixel rows. Each function takes the grid and one
 * integer strength and returns a grid for the caller to save. Glass noise swaps each pixel's
 * colours with a partner at a random multiple of the coefficient. The two wave effects move each
 * pixel up or down its column by a sine offset. The blur weights each 3x3 neighbourhood through
 * GetPixelByMask. Every loop is bounded by the shared static BMP.BMP.width and BMP.BMP.height
 * rather than the list sizes, so those must already describe the grid passed in, and targets
 * outside the grid throw in the indexer and are dropped by the empty catch blocks.
 */
using System;
using System.Collections.Generic;
using BMP;
using PABCSystem;

namespace NoiseFunc
{
    [NoiseModule]
    public class NoiseFunc
    {
        /// <summary>
        /// Накладывает noise на картинку в основе которого лежит искажение на 1 либо 2 глубины
        /// </summary>
        /// <param name="pixels">Пиксели картинки</param>
        /// <param name="GlassMultiplex">Множитель глубины искажения</param>
        public static List<List<Pixel>> GetGlassNoise(List<List<Pixel>> pixels, int GlassMultiplex)
        {
            // Reseeds the PABCSystem generator used by the Random(1, 2) draws below.
            PABCSystem.PABCSystem.Randomize();

            // Only the outer list is copied; the row lists, and so every Pixel, are the caller's
            // own, so the swaps below change the caller's grid in place.
            List<List<Pixel>> NoisePixels = new List<List<Pixel>>(pixels);
            uint columnNumber;
            uint rowNumber;

            for (uint i = 0; i <= BMP.BMP.height - 1; i++)
            {
                for (uint j = 0; j <= BMP.BMP.width - 1; j++)
                {
                    // A pixel already moved as someone's partner is swapped again when the loop
                    // reaches its new position, so colours can travel more than one step.
                    try
                    {
                        // The row and column offsets are drawn separately; e.g. with
                        // GlassMultiplex 3 and draws of 1 and 2, pixel (10, 20) pairs with (13,
                        // 26).
                        rowNumber = (uint)(i + PABCSystem.PABCSystem.Random(1, 2) * GlassMultiplex);
                        columnNumber = (uint)(j + PABCSystem.PABCSystem.Random(1, 2) * GlassMultiplex);

                        // The colours of (i, j) are kept first because the next line overwrites
                        // them before they are handed to the partner.
                        Pixel temp = new Pixel(NoisePixels[(int)i][(int)j].Red, NoisePixels[(int)i][(int)j].Green, NoisePixels[(int)i][(int)j].Blue);//Запоминаем временный пиксель

                        // If the partner lies outside the grid, its indexer throws on this read
                        // before anything is written, so the catch leaves both pixels whole rather
                        // than half-swapped.
                        NoisePixels[(int)i][(int)j].SetRed(NoisePixels[(int)rowNumber][(int)columnNumber].Red);//Заменяем  красный первого пикселя
                        NoisePixels[(int)rowNumber][(int)columnNumber].SetRed(temp.Red);//Заменяем красный второго пикселя

                        NoisePixels[(int)i][(int)j].SetGreen(NoisePixels[(int)rowNumber][(int)columnNumber].Green);//зел первого пикселя
                        NoisePixels[(int)rowNumber][(int)columnNumber].SetGreen(temp.Green);//зел второго  пикселя

                        NoisePixels[(int)i][(int)j].SetBlue(NoisePixels[(int)rowNumber][(int)columnNumber].Blue);//син первого 
                        NoisePixels[(int)rowNumber][(int)columnNumber].SetBlue(temp.Blue);//син второго 
                    }
                    catch (Exception) { }
                }
            }
            // The returned outer list is new, but it holds the caller's row lists.
            return NoisePixels;
        }
        /// <summary>
        /// Накладывает noise на картинку в основе которого лежит искажение, связанное с волной
        /// </summary>
        /// <param name="pixels">Пиксели картинки</param>
        /// <param name="amplitude">Амплитуда волны</param>
        public static List<List<Pixel>> GetWaveNoise(List<List<Pixel>> pixels, int amplitude)
        {
            uint rowNumber;
            // Output starts as a black grid of new Pixel objects shaped like the input, so the
            // input stays untouched and any target no source reaches stays black.
            List<List<Pixel>> NoisePixels = new List<List<Pixel>>();
            foreach (var row in pixels)
            {
                var newRow = new List<Pixel>();
                foreach (var pixel in row)
                    newRow.Add(new Pixel(0, 0, 0));
                NoisePixels.Add(newRow);
            }

            //Волна: y = amplitude*sin(2pi*x/30)

            for (uint i = 0; i <= BMP.BMP.height - 1; i++)
            {
                for (uint j = 0; j <= BMP.BMP.width - 1; j++)
                {
                    // The offset depends only on the column and repeats every 30 columns, so a
                    // whole column shifts without collisions; e.g. amplitude 10, column 7:
                    // sin(2π·7/30) ≈ 0.9945, Floor(9.945) = 9, so row i lands in row i+9 and rows
                    // 0–8 of that column stay black, while column 22 gives Floor(−9.945) = −10.
                    rowNumber = (uint)(i + PABCSystem.PABCSystem.Floor(amplitude * PABCSystem.PABCSystem.Sin(((2 * Math.PI) * j) / 30)));
                    // A target row past either end of the grid makes the indexer throw, and the
                    // catch drops that pixel.
                    try
                    {
                        NoisePixels[(int)rowNumber][(int)j].Red = pixels[(int)i][(int)j].Red;
                        NoisePixels[(int)rowNumber][(int)j].Green = pixels[(int)i][(int)j].Green;
                        NoisePixels[(int)rowNumber][(int)j].Blue = pixels[(int)i][(int)j].Blue;
                    }
                    catch (Exception) { }
                }
            }
            return NoisePixels;
        }
        /// <summary>
        /// Накладывает noise на картинку, основанный случайной волне
        /// </summary>
        /// <param name="pixels">Пиксели картинки</param>
        /// <param name="amplitude">Амплитуда волны</param>
        public static List<List<Pixel>> GetRandomWave(List<List<Pixel>> pixels, int amplitude)
        {
            // Reseeds the generator used by the per-pixel Random(512) draws below.
            PABCSystem.PABCSystem.Randomize();

            uint rowNumber;

            // The output starts as a copy of the input with its own Pixel objects, so the writes
            // below never change source pixels that have not been read yet.
            List<List<Pixel>> NoisePixels = new List<List<Pixel>>();
            foreach (var row in pixels)
            {
                var newRow = new List<Pixel>();
                foreach (var pixel in row)
                    newRow.Add(new Pixel(pixel.Red, pixel.Green, pixel.Blue));
                NoisePixels.Add(newRow);
            }
            //Волна y = amplitude*sin(random * 2pi * x / 127)

            for (uint i = 0; i <= BMP.BMP.height - 1; i++)
            {
                for (uint j = 0; j <= BMP.BMP.width - 1; j++)
                {
                    // Random(512) is drawn anew for every pixel, so pixels of one column get
                    // unrelated frequencies and offsets from Floor(amplitude·sin), between
                    // −amplitude and amplitude. Several sources can then land on one target, where
                    // the one visited later wins, and targets no source reaches keep the copied
                    // original colour.
                    rowNumber = (uint)(i + PABCSystem.PABCSystem.Floor(amplitude * PABCSystem.PABCSystem.Sin(PABCSystem.PABCSystem.Random(512) * 2 * Math.PI * j / 127))); //Амплитуда по высоте

                    // Targets outside the grid throw here and the catch drops them.
                    try
                    {
                        NoisePixels[(int)rowNumber][(int)j].Red = pixels[(int)i][(int)j].Red;
                        NoisePixels[(int)rowNumber][(int)j].Green = pixels[(int)i][(int)j].Green;
                        NoisePixels[(int)rowNumber][(int)j].Blue = pixels[(int)i][(int)j].Blue;
                    }
                    catch (Exception) { }
                }
            }
            return NoisePixels;
        }
        /// <summary>
        /// Возвращает значение пикселя по маске
        /// </summary>
        /// <param name="mask">Маска</param>
        /// <param name="pixels">Пиксели</param>
        /// <param name="divisionNumber">Число, деление на которое является частью шума</param>
        public static Pixel GetPixelByMask(byte[,] mask, Pixel[,] pixels, int divisionNumber)
        {
            // Sums mask weight times channel over a 3x3 window, divides by divisionNumber with
            // integer truncation and clamps to 0–255; e.g. red 100 throughout under GetBlur's
            // weights (total 16) sums to 1600, giving 100 for divisor 16, 200 for 8, and 400
            // clamped to 255 for 4.
            int R = 0, G = 0, B = 0;
            // With n = 2 both loops cover indices 0 to 2, so mask and pixels must each be at least
            // 3x3.
            int n = 2;

            for (var i = 0; i <= n; i++)
            {
                for (var j = 0; j <= n; j++)
                {
                    R += mask[i, j] * pixels[i, j].Red;
                    G += mask[i, j] * pixels[i, j].Green;
                    B += mask[i, j] * pixels[i, j].Blue;
                }
            }

            // A divisionNumber of 0 throws DivideByZeroException; a negative one makes the
            // non-negative sums zero or below, which the clamp turns into 0.
            R /= divisionNumber;
            G /= divisionNumber;
            B /= divisionNumber;


            return new Pixel((byte)Math.Clamp(R, 0, 255), (byte)Math.Clamp(G, 0, 255), (byte)Math.Clamp(B, 0, 255));
        }

        /// <summary>
        /// Blurs with a 3x3 kernel and writes each result into a separate grid, so every
        /// neighbourhood is read from the unblurred input.
        /// </summary>
        public static List<List<Pixel>> GetBlur(List<List<Pixel>> pixels, int blurCoeff)
        {
            byte[,] mask = new byte[3, 3];
            // temp is refilled for each pixel with references to the input's Pixel objects, not
            // copies, and only read from.
            Pixel[,] temp = new Pixel[3, 3];
            List<List<Pixel>> blurPixels = new List<List<Pixel>>();
            foreach (var row in pixels)
            {
                var newRow = new List<Pixel>();
                foreach (var pixel in row)
                    newRow.Add(new Pixel(0, 0, 0));
                blurPixels.Add(newRow);
            }

            for (var i = 0; i <= 2; i++)
                for (var j = 0; j <= 2; j++)
                    mask[i, j] = 1;

            // The weights form the 1-2-1 kernel: 4 at the centre, 2 on the edges, 1 in the
            // corners, 16 in total, so blurCoeff 16 keeps brightness and smaller divisors
            // brighten.
            mask[1, 1] = 4;
            mask[0, 1] = 2;
            mask[1, 0] = 2;
            mask[1, 2] = 2;
            mask[2, 1] = 2;

            for (uint i = 0; i <= BMP.BMP.height - 1; i++)
            {
                for (uint j = 0; j <= BMP.BMP.width - 1; j++)
                {
                    // i and j are uint, so i − 1 at zero wraps to uint.MaxValue, and the int cast
                    // turns that into −1, which the ≥ 0 test rejects. Any neighbour outside the
                    // picture is replaced by the centre pixel, so edge results lean toward the
                    // centre's colour.
                    if (((int)(i - 1) >= 0) && ((int)(j - 1) >= 0))
                        temp[0, 0] = pixels[(int)(i - 1)][(int)(j - 1)];
                    else
                        temp[0, 0] = pixels[(int)i][(int)j];

                    if ((int)(i - 1) >= 0)
                        temp[0, 1] = pixels[(int)(i - 1)][(int)j];
                    else
                        temp[0, 1] = pixels[(int)i][(int)j];

                    if (((int)(i - 1) >= 0) && ((int)(j + 1) >= 0) && ((int)(i - 1) < BMP.BMP.height) && ((int)(j + 1) < BMP.BMP.width))
                        temp[0, 2] = pixels[(int)(i - 1)][(int)(j + 1)];
                    else
                        temp[0, 2] = pixels[(int)i][(int)j];

                    if ((int)(j - 1) >= 0)
                        temp[1, 0] = pixels[(int)i][(int)(j - 1)];
                    else
                        temp[1, 0] = pixels[(int)i][(int)j];

                    temp[1, 1] = pixels[(int)i][(int)j];

                    if (((int)(j + 1) >= 0) && ((int)(j + 1) < BMP.BMP.width))
                        temp[1, 2] = pixels[(int)i][(int)(j + 1)];
                    else
                        temp[1, 2] = pixels[(int)i][(int)j];

                    if (((int)(i + 1) >= 0) && ((int)(j - 1) >= 0) && ((int)(i + 1) < BMP.BMP.height) && ((int)(j - 1) < BMP.BMP.width))
                        temp[2, 0] = pixels[(int)(i + 1)][(int)(j - 1)];
                    else
                        temp[2, 0] = pixels[(int)i][(int)j];

                    if (((int)(i + 1) >= 0) && ((int)(i + 1) < BMP.BMP.height))
                        temp[2, 1] = pixels[(int)(i + 1)][(int)j];
                    else
                        temp[2, 1] = pixels[(int)i][(int)j];

                    if (((int)(i + 1) >= 0) && ((int)(j + 1) >= 0) && ((int)(i + 1) < BMP.BMP.height) && ((int)(j + 1) < BMP.BMP.width))
                        temp[2, 2] = pixels[(int)(i + 1)][(int)(j + 1)];
                    else
                        temp[2, 2] = pixels[(int)i][(int)j];

                    // Every cell of blurPixels is replaced here by a new Pixel, so the black
                    // placeholders are all overwritten when the grid matches width and height.
                    blurPixels[(int)i][(int)j] = GetPixelByMask(mask, temp, blurCoeff);
                }
            }

            return blurPixels;
        }
    }

    /// <summary>
    /// Marker attribute with no members, applied to NoiseFunc.
    /// </summary>
    public class NoiseModuleAttribute : Attribute
    {
    }
}

namespace NoiseFunc_implementation______
{
    [Implementation]
    public class NoiseFunc_implementation______
    {
        /// <summary>
        /// Has an empty body; test.InitializeProgram calls it after the other units' initializers.
        /// </summary>
        public static void InitializeNoiseFunc()
        {
        }
    }

    /// <summary>
    /// Marker attribute with no members, applied to NoiseFunc_implementation______.
    /// </summary>
    public class ImplementationAttribute : System.Attribute
    {
    }
}
