using System;
using System.Collections.Generic;

namespace BMP
{
    /// <summary>
    /// Пиксель изображения. Это класс: списки пикселей могут делить одни и те же объекты.
    /// </summary>
    public class Pixel
    {
        public byte Red { get; set; }
        public byte Green { get; set; }
        public byte Blue { get; set; }

        public Pixel(byte r, byte g, byte b)
        {
            Red = r;
            Green = g;
            Blue = b;
        }

        public void SetRed(byte value) { Red = value; }
        public void SetGreen(byte value) { Green = value; }
        public void SetBlue(byte value) { Blue = value; }
    }

    /// <summary>
    /// Сигнатура BMP: первые два байта файла, прочитанные как ushort (little-endian).
    /// </summary>
    public enum BMPType : ushort
    {
        Windows = 0x4D42,   //"BM"
        os2 = 0x4142        //"BA", массив изображений OS/2
    }

    public class BMP
    {
        public static uint width;                   //Ширина изображения в пикселях
        public static uint height;                  //Высота изображения в пикселях
        public static int additional;               //Байты выравнивания в конце каждой строки
        public static uint totalPixelsBytesCount;   //Размер области пикселей в байтах
        public static uint pixelsOffset;            //Смещение области пикселей от начала файла

        public static ushort CheckBMPType(byte[] data)
        {
            return BitConverter.ToUInt16(data, 0);
        }

        /// <summary>
        /// Возвращает число бит на пиксель
        /// </summary>
        public static ushort GetBitcount(byte[] data)
        {
            return BitConverter.ToUInt16(data, 28);
        }

        /// <summary>
        /// Возвращает размер области пикселей, записанный в заголовке
        /// </summary>
        public static uint GetSizeimage(byte[] data)
        {
            return BitConverter.ToUInt32(data, 34);
        }

        /// <summary>
        /// Читает ширину и высоту изображения и вычисляет выравнивание строки
        /// </summary>
        public static void GetPictureData(byte[] data)
        {
            width = BitConverter.ToUInt32(data, 18);
            height = BitConverter.ToUInt32(data, 22);
            additional = (int)(width % 4);
        }

        /// <summary>
        /// Возвращает байты от начала области пикселей до конца файла
        /// </summary>
        public static byte[] GetPixelsByteArray(byte[] data)
        {
            pixelsOffset = BitConverter.ToUInt32(data, 10);
            totalPixelsBytesCount = (uint)(data.Length - pixelsOffset);
            byte[] pixels = new byte[totalPixelsBytesCount];
            Array.Copy(data, pixelsOffset, pixels, 0, totalPixelsBytesCount);
            return pixels;
        }

        /// <summary>
        /// Строит height строк по width пикселей из байтов B, G, R, пропуская выравнивание строк
        /// </summary>
        public static List<List<Pixel>> BuildPixels(byte[] pixelsBytes)
        {
            List<List<Pixel>> pixels = new List<List<Pixel>>();
            int k = 0;
            for (uint i = 0; i < height; i++)
            {
                List<Pixel> row = new List<Pixel>();
                for (uint j = 0; j < width; j++)
                {
                    row.Add(new Pixel(pixelsBytes[k + 2], pixelsBytes[k + 1], pixelsBytes[k]));
                    k += 3;
                }
                k += additional;
                pixels.Add(row);
            }
            return pixels;
        }

        /// <summary>
        /// Записывает пиксели в область пикселей RowData. Если RowData короче, чем требуют
        /// width, height и totalPixelsBytesCount, она заменяется более длинной копией, а размеры
        /// в заголовке берутся из этих полей.
        /// </summary>
        public static void SavePixels(ref byte[] RowData, List<List<Pixel>> pixels)
        {
            int fileSize = (int)(pixelsOffset + totalPixelsBytesCount);
            if (RowData.Length < fileSize)
            {
                Array.Resize(ref RowData, fileSize);
                BitConverter.GetBytes((uint)fileSize).CopyTo(RowData, 2);
                BitConverter.GetBytes(width).CopyTo(RowData, 18);
                BitConverter.GetBytes(height).CopyTo(RowData, 22);
                BitConverter.GetBytes(totalPixelsBytesCount).CopyTo(RowData, 34);
            }

            int k = (int)pixelsOffset;
            foreach (var row in pixels)
            {
                foreach (var pixel in row)
                {
                    RowData[k++] = pixel.Blue;
                    RowData[k++] = pixel.Green;
                    RowData[k++] = pixel.Red;
                }
                for (int a = 0; a < additional; a++)
                    RowData[k++] = 0;
            }
        }

        /// <summary>
        /// Собирает изображение 2x2 размером 2*width на 2*height: в строках 0..height-1 лежат
        /// first и second, в строках height..2*height-1 лежат third и orig
        /// </summary>
        public static List<List<Pixel>> ConcatPixels(List<List<Pixel>> first, List<List<Pixel>> second, List<List<Pixel>> third, List<List<Pixel>> orig)
        {
            List<List<Pixel>> all = new List<List<Pixel>>();
            foreach (var (left, right) in new[] { (first, second), (third, orig) })
            {
                for (int i = 0; i < height; i++)
                {
                    List<Pixel> row = new List<Pixel>(left[i]);
                    row.AddRange(right[i]);
                    all.Add(row);
                }
            }
            return all;
        }
    }
}

namespace BMP_implementation______
{
    public class BMP_implementation______
    {
        public static void ar()
        {
        }
    }
}
