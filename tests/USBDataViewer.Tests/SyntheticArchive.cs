using System;
using System.Globalization;
using System.IO;
using USBDataViewer;
using Xunit;

// AppViewModel points CGlobal's unit functions at itself, so the tests must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace USBDataViewer.Tests
{
    /// <summary>
    /// Builds an archive of 528 x 3841 bytes in memory: the configuration block, the hourly area
    /// from DataAdress.HourlyOffset and the daily area from DataAdress.DaylyOffset, empty lines
    /// all 0xFF.
    /// </summary>
    public class SyntheticArchive
    {
        public byte[] Data { get; } = new byte[CConst.DATA_LINE_LENGTH * 3841];

        public SyntheticArchive()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Array.Fill(Data, (byte)0xFF);
            Array.Clear(Data, 0, DataAdress.HourlyOffset);
        }

        public static void Put(byte[] buffer, int adr, object value)
        {
            byte[] bytes = value switch
            {
                byte b => new[] { b },
                ushort u => BitConverter.GetBytes(u),
                int i => BitConverter.GetBytes(i),
                uint u => BitConverter.GetBytes(u),
                ulong u => BitConverter.GetBytes(u),
                float f => BitConverter.GetBytes(f),
                _ => throw new ArgumentException(value.GetType().Name)
            };
            bytes.CopyTo(buffer, adr);
        }

        /// <summary>
        /// A record line with its time stamp and energy channels in GJ; everything else zero.
        /// </summary>
        public static byte[] Record(DateTime time, params decimal[] energyGJ)
        {
            byte[] line = new byte[CConst.DATA_LINE_LENGTH];
            Put(line, DataAdress.time, (uint)(time - CConst.dtSpan).TotalSeconds);
            for (int i = 0; i < energyGJ.Length; i++)
            {
                Put(line, DataAdress.totalEnergy + 8 * i, (ulong)(energyGJ[i] * 1000000));
            }
            return line;
        }

        public static void PutMass(byte[] line, int channel, float tonnes) => Put(line, DataAdress.totalMass + 8 * channel, (ulong)Math.Round(tonnes * 100000));

        public void Hourly(int slot, byte[] line) => line.CopyTo(Data, DataAdress.HourlyOffset + slot * CConst.DATA_LINE_LENGTH);
        public void Daily(int slot, byte[] line) => line.CopyTo(Data, DataAdress.DaylyOffset + slot * CConst.DATA_LINE_LENGTH);

        public string Save()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".vgz");
            File.WriteAllBytes(path, Data);
            return path;
        }

        /// <summary>
        /// Opens the archive as the program does, through AppViewModel.OpenFile.
        /// </summary>
        public AppViewModel Open()
        {
            string path = Save();
            try
            {
                AppViewModel appViewModel = new AppViewModel();
                Assert.Equal(1, appViewModel.OpenFile(path));
                return appViewModel;
            }
            finally
            {
                File.Delete(path);
            }
        }

        public static readonly DateTime Day = new DateTime(2024, 1, 10);

        /// <summary>
        /// The archive the tests share. Configuration: factory number 123456, subscriber 42,
        /// firmware 3.30, energy in MWh, system 1 scheme U1 algorithm 1, system 2 scheme U1
        /// algorithm 3, every channel enabled, channel 1 pulse weight 2.5 l, DN 50.
        /// Hourly (written out of order): 10.01 01:00, 02:00, 03:00 and 11.01 01:00, channel 1
        /// energy 100, 101.5, 5 (a rollover), 6 GJ. Daily: 08.01 to 11.01 at 00:00, channel 1
        /// energy 90, 95, 99, 106 GJ and channel 2 energy 10, 12, 15, 20 GJ.
        /// </summary>
        public static SyntheticArchive Standard()
        {
            SyntheticArchive archive = new SyntheticArchive();
            byte[] cfg = archive.Data;
            Put(cfg, DataAdress.factoryNumber, 123456u);
            Put(cfg, DataAdress.sbrNumber, 42);
            Put(cfg, DataAdress.verFirmware, (ushort)330);
            Put(cfg, DataAdress.unitEnergy, (byte)1);
            Put(cfg, DataAdress.mdnSystem, (byte)1);
            Put(cfg, DataAdress.mdnSystem + 1, (byte)1);
            Put(cfg, DataAdress.algSystem + 1, (byte)2);
            Put(cfg, DataAdress.uart1 + 2, (byte)4);
            for (int i = 0; i < 7; i++)
            {
                if (i < 6)
                {
                    Put(cfg, DataAdress.enableFlowChs + i, (byte)1);
                    Put(cfg, DataAdress.diameterFlowMeter + 2 * i, (ushort)50);
                    Put(cfg, DataAdress.pulseWeightFlowChs + 4 * i, 2.5f);
                    Put(cfg, DataAdress.maxFlowChs + 4 * i, 10f);
                }
                Put(cfg, DataAdress.enablePressureChs + i, (byte)1);
                Put(cfg, DataAdress.enableTemperChs + i, (byte)1);
            }
            Put(cfg, DataAdress.rtnChannelFault + 2, (byte)2);

            byte[] h1 = Record(Day.AddHours(1), 100M);
            byte[] h2 = Record(Day.AddHours(2), 101.5M);
            // Masses of channels 1 and 2 grow by 2 t and 4 t in the second hour.
            PutMass(h1, 0, 10f);
            PutMass(h1, 1, 10f);
            PutMass(h2, 0, 12f);
            PutMass(h2, 1, 14f);
            Put(h2, DataAdress.wghtTemperHour, 140000f);
            Put(h2, DataAdress.wghtTemperHour + 4, 200000f);
            Put(h2, DataAdress.sumTemperHour + 4, 600f);
            Put(h2, DataAdress.countTemperHour + 2, (ushort)10);
            Put(h2, DataAdress.avgPressureHour, 6000f);
            Put(h2, DataAdress.countPressureHour, (ushort)10);
            archive.Hourly(0, Record(Day.AddHours(3), 5M));
            archive.Hourly(1, h1);
            archive.Hourly(5, Record(Day.AddHours(25), 6M));
            archive.Hourly(2, h2);

            archive.Daily(3, Record(Day.AddDays(1), 106M, 20M));
            archive.Daily(0, Record(Day.AddDays(-2), 90M, 10M));
            archive.Daily(1, Record(Day.AddDays(-1), 95M, 12M));
            archive.Daily(2, Record(Day, 99M, 15M));
            return archive;
        }
    }
}
