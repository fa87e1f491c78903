/*
 * Loads example.bmp into bytes, checks its signature and builds a separate Pixel grid for each
 * effect, then asks the console for four nonzero coefficients. Each NoiseFunc effect runs on its
 * own grid. Its result is passed with the shared RowData buffer to BMP.SavePixels and saved under
 * its own file name. The glass, wave, blur and untouched grids are then joined by
 * BMP.ConcatPixels. The shared BMP size fields are doubled to match, and the result goes to
 * output.bmp. Main runs InitializeProgram first, which sets the console mode and locale and calls
 * each unit's initializer.
 */
using PABCSystem;
using BMP;
using NoiseFunc;
using System;
using System.Collections.Generic;

namespace test
{
    [TestEntry]
    public class test
    {
        public const string SOURCE = "example.bmp";    //Исходное изображение
        /// <summary>
        /// RowData doubles as the output buffer: each SavePixels call below receives it by ref, and
        /// SaveToFile writes it straight after.
        /// </summary>
        public static byte[] RowData;                  //Байтовый массив изображения
        /// <summary>
        /// Filled as a separate copy right after loading, so it keeps the bytes as read while
        /// RowData is reused.
        /// </summary>
        public static byte[] originalRowData;          //Оригинальный байтовый массив изображения
        public static byte[] pixelsRowArray;           //Байтовы массив пикселей
        public static byte[,] pixelsArray;             //массив пикселей изображения
        public static List<List<Pixel>> glassPixels;   //пиксели с шумом стекла
        public static List<List<Pixel>> wavePixels;    //пиксели с шумом волны
        public static List<List<Pixel>> randomPixels;  //пиксели с шумом случайной волны
        public static List<List<Pixel>> blurPixels;    //пиксели с шумом размытия

        /// <summary>
        /// orig is never given to a noise function, so it stays the unmodified picture and becomes
        /// one piece of the combined image.
        /// </summary>
        public static List<List<Pixel>> orig;        //масива пикселей первого квадратика
        public static List<List<Pixel>> GlassNoisePixels;          //масива пикселей второго квадратика
        public static List<List<Pixel>> wave;        //масива пикселей третьего квадратика
        public static List<List<Pixel>> RandomWavePixels;         //масива пикселей четвёртого квадратика
        public static List<List<Pixel>> blur;        //масива пикселей пятого квадратика
        public static List<List<Pixel>> all;         //масива итогового изображения

        /// <summary>
        /// Guards InitializeProgram so a second call repeats none of its setup.
        /// </summary>
        public static bool IsInitialized;

        /// <summary>
        /// Returns null when the file does not exist. Otherwise it reads the file one byte at a
        /// time into an array sized from FileSize; an empty file gives a zero-length array.
        /// </summary>
        public static byte[] LoadFile(string Filename)
        {
            BinaryFile load = default(BinaryFile);
            PABCSystem.PABCSystem.BinaryFileInit(ref load);
            if (!PABCSystem.PABCSystem.FileExists(Filename)) { return null; }    //Если файла не существует - вывести null
            PABCSystem.PABCSystem.Writeln("Reading ", Filename, " file...");
            PABCSystem.PABCSystem.Assign(load, Filename);
            PABCSystem.PABCSystem.Reset(load);
            long FileSize = PABCSystem.PABCSystem.FileSize(load);
            PABCSystem.PABCSystem.Writeln("Filesize: ", FileSize, " bytes");
            byte[] data = null;
            // Array.Resize on a null array allocates a new one of the requested length.
            Array.Resize(ref data, (int)(FileSize));       //Выделяем нужное количество ячеек
            for (int i = 0; i <= FileSize - 1; i++)
            {       //Цикл чтения всего файла
                data[i] = (byte)PABCSystem.PABCSystem.BinaryFileRead(ref load, typeof(byte));                //Прочитать один байт
            }
            PABCSystem.PABCSystem.Close(load);                                               //Закрыть файл
            PABCSystem.PABCSystem.Writeln("File has been read");
            return data;                  //Вывести содержимое массива байт
        }
        /// <summary>
        /// Сохраняет байтовое представление bmp в файл
        /// </summary>
        /// <param name="Filename">Имя файла для сохранения</param>
        /// <param name="bmp">Байтовое представление изображения</param>
        public static void SaveToFile(string Filename, byte[] bmp)
        {
            BinaryFile saveFile = default(BinaryFile);     //Создать переменную для сохранения файла
            PABCSystem.PABCSystem.BinaryFileInit(ref saveFile);
            PABCSystem.PABCSystem.Assign(saveFile, Filename);               //Связываем бин.файл с именем
            // Rewrite opens the file for writing from the start, so an existing file is replaced
            // rather than appended to.
            PABCSystem.PABCSystem.Rewrite(saveFile);                         //Открываем бин.файл
            for (int i = 0; i <= bmp.Length - 1; i++)
            {       //Цикл записи массива байтов в файл
                PABCSystem.PABCSystem.Write(saveFile, bmp[i]);
            }
            PABCSystem.PABCSystem.Close(saveFile);                  //Закрыть бинарный файл сохранения
            PABCSystem.PABCSystem.Writeln("BMP saved to ", Filename);
        }

        /// <summary>
        /// Each stage depends on the previous one: a missing file or a wrong signature prints a
        /// message and ends processing, and nothing after that is read, asked for or saved.
        /// </summary>
        public static void ProcessBmpFile()
        {
            #region Получаем байтовое представление изображения, создаем дубликат

            RowData = LoadFile(SOURCE);                     //Получаем байтовый массив
            int glassCoeff = 0;                             //Коэффициент шума стекла
            int waveCoeff = 0;                              //Коэффициент шума волны
            int randomWaveCoeff = 0;                        //Коэффциент шума случайной волны
            int blurDiv = 0;                                           //Делитель для вычисления размытия

            if (RowData != null)
            {
                // Copied before any processing, because RowData is handed by ref to SavePixels for
                // every output below.
                Array.Resize(ref originalRowData, RowData.Length);
                Array.Copy(RowData, 0, originalRowData, 0, RowData.Length);
            }

            if (RowData == null)
            {                     //Если массив байтов не существует - выводим ошибку
                PABCSystem.PABCSystem.Writeln("File example.bmp does not exist");
            }
            else
            {                                     //Иначе - продолжаем обработку
                PABCSystem.PABCSystem.Writeln("Got row byte array");

                // Either of the two BMPType signatures is accepted; anything else ends with a
                // message.
                if (BMP.BMP.CheckBMPType(RowData) != (ushort)(BMPType.Windows) && BMP.BMP.CheckBMPType(RowData) != (ushort)(BMPType.os2))
                {
                    PABCSystem.PABCSystem.Writeln("This is not BMP file! Fail");  //сигнатура не совпала
                }
                else
                {                                                //Распознаём тип .bmp
                    PABCSystem.PABCSystem.Writeln("BMP file detected. Bits per pixel: ", BMP.BMP.GetBitcount(RowData), ". Pixel data size: ", BMP.BMP.GetSizeimage(RowData), '.');        //вывод указанных данных
                    // The NoiseFunc loops are bounded by BMP.BMP.width and BMP.BMP.height, which
                    // are printed here after GetPictureData, so this step must come before any
                    // effect runs.
                    BMP.BMP.GetPictureData(RowData);            //Получаем данные об изображении ширину и высоту
                    PABCSystem.PABCSystem.Writeln("Width = ", BMP.BMP.width, " | Height = ", BMP.BMP.height);         //Выводим ширину и высоту
                    pixelsRowArray = BMP.BMP.GetPixelsByteArray(RowData);  //Получить байтовый массив, включающий данные о пикселях

                    // Each effect gets its own BuildPixels copy, because GetGlassNoise changes
                    // the Pixel objects it is given.
                    orig = BMP.BMP.BuildPixels(pixelsRowArray);    //Получаем двумерный массив, составленный из структуры пикселей
                    glassPixels = BMP.BMP.BuildPixels(pixelsRowArray);
                    wavePixels = BMP.BMP.BuildPixels(pixelsRowArray);               //Получаем двумерный массив, составленный из структуры пикселей
                    randomPixels = BMP.BMP.BuildPixels(pixelsRowArray);
                    blurPixels = BMP.BMP.BuildPixels(pixelsRowArray);
                    #endregion

                    #region Накладываем шумы


                    PABCSystem.PABCSystem.Write("Enter glass coefficient: ");
                    // Repeats until a nonzero value is read: a read that throws prints the message
                    // and asks again, and an entered 0 is asked for again with no message;
                    // negative values pass.
                    do
                    {
                        try
                        {
                            PABCSystem.PABCSystem.Read(ref glassCoeff);
                            PABCSystem.PABCSystem.Readln();
                        }
                        catch (Exception)
                        {
                            PABCSystem.PABCSystem.Writeln("This is an invalid value! Try again.");
                        }
                    } while (glassCoeff == 0);

                    PABCSystem.PABCSystem.Write("Enter wave coefficient: ");
                    do
                    {
                        try
                        {
                            PABCSystem.PABCSystem.Read(ref waveCoeff);
                            PABCSystem.PABCSystem.Readln();
                        }
                        catch (Exception)
                        {
                            PABCSystem.PABCSystem.Writeln("This is an invalid value! Try again.");
                        }
                    } while (waveCoeff == 0);

                    PABCSystem.PABCSystem.Write("Enter randomWave coefficient: ");
                    do
                    {
                        try
                        {
                            PABCSystem.PABCSystem.Read(ref randomWaveCoeff);
                            PABCSystem.PABCSystem.Readln();
                        }
                        catch (Exception)
                        {
                            PABCSystem.PABCSystem.Writeln("This is an invalid value! Try again.");
                        }
                    } while (randomWaveCoeff == 0);

                    PABCSystem.PABCSystem.Write("Enter blur division: ");
                    // The nonzero check also keeps GetPixelByMask from dividing by zero; 16 equals
                    // the blur kernel's weight total.
                    do
                    {
                        try
                        {
                            PABCSystem.PABCSystem.Read(ref blurDiv);
                            PABCSystem.PABCSystem.Readln();
                        }
                        catch (Exception)
                        {
                            PABCSystem.PABCSystem.Writeln("This is an invalid value(default: 16)! Try again.");
                        }
                    } while (blurDiv == 0);


                    // Each effect's result goes to SavePixels with the one shared RowData and is
                    // saved at once, before the next effect reuses the buffer.
                    GlassNoisePixels = NoiseFunc.NoiseFunc.GetGlassNoise(glassPixels, glassCoeff);
                    BMP.BMP.SavePixels(ref RowData, GlassNoisePixels);
                    SaveToFile("newG.bmp", RowData);

                    wave = NoiseFunc.NoiseFunc.GetWaveNoise(wavePixels, waveCoeff);    //получаем пиксели с шумом волны
                    BMP.BMP.SavePixels(ref RowData, wave);         //меняем байтовый массив изображениея
                    SaveToFile("newW.bmp", RowData);

                    // The random-wave result is saved to newC.bmp but is not one of the grids
                    // passed to ConcatPixels.
                    RandomWavePixels = NoiseFunc.NoiseFunc.GetRandomWave(randomPixels, randomWaveCoeff);
                    BMP.BMP.SavePixels(ref RowData, RandomWavePixels);
                    SaveToFile("newC.bmp", RowData);

                    blur = NoiseFunc.NoiseFunc.GetBlur(blurPixels, blurDiv);
                    BMP.BMP.SavePixels(ref RowData, blur);
                    SaveToFile("newB.bmp", RowData);
                    #endregion

                    #region Собираем общее изображение из 4 кусочков
                    // Arguments are passed in the order glass, wave, blur, original; their
                    // placement is decided by ConcatPixels.
                    all = BMP.BMP.ConcatPixels(GlassNoisePixels, wave, blur, orig);
                    // The shared size fields are changed to describe the combined picture before
                    // SavePixels receives it.
                    BMP.BMP.width *= 2;
                    BMP.BMP.height *= 2;
                    // The doubled width is always even, so width % 4 is 0 or 2, which is the
                    // padding that brings a row of 3·width bytes to a multiple of four; e.g. a
                    // 101×50 source gives width 202, padding 2 and (606 + 2)·100 = 60800 pixel
                    // bytes.
                    BMP.BMP.additional = (int)(BMP.BMP.width % 4);
                    BMP.BMP.totalPixelsBytesCount = (uint)((BMP.BMP.width * 3 + BMP.BMP.additional) * BMP.BMP.height);
                    BMP.BMP.SavePixels(ref RowData, all);
                    SaveToFile("output.bmp", RowData);
                    #endregion
                }

            }
        }

        public static void InitializeProgram()
        {
            if (!IsInitialized)
            {
                IsInitialized = true;
                PABCSystem.PABCSystem.IsConsoleApplication = true;
                PABCSystem.PABCSystem.__CONFIG__.Add("locale", "ru");
                PABCSystem.PABCSystem.__CONFIG__.Add("full_locale", "ru-RU");
                // Each used unit's initializer is called once, in this order.
                PABCSystem_implementation______.PABCSystem_implementation______.an();
                PABCExtensions_implementation______.PABCExtensions_implementation______.ap();
                Memory_implementation______.Memory_implementation______.aq();
                BMP_implementation______.BMP_implementation______.ar();
                NoiseFunc_implementation______.NoiseFunc_implementation______.InitializeNoiseFunc();
            }
        }

        public static void Main()
        {
            // Must come before ProcessBmpFile, which does all its file and console work through
            // PABCSystem.
            InitializeProgram();
            ProcessBmpFile();
        }

        public static void DoNothing()
        {
        }
    }

    public class TestEntryAttribute : Attribute
    {
    }
}
