/*
 * Opens synthetic archives through AppViewModel and USBData and checks the parsed results. It
 * covers record order, ranges between successive counters, configuration fields, temperature
 * averages, refusal of files that are no archive, and error flags per system.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace USBDataViewer.Tests
{
    public class DataModelTests
    {
        static readonly DateTime Day = SyntheticArchive.Day;

        [Fact]
        public void OpenFile_ReadsRecordsInTimeOrderWithRangesAndConfiguration()
        {
            AppViewModel app = SyntheticArchive.Standard().Open();

            Assert.True(app.IsOpenFile);
            Assert.Equal(new[] { 1, 2, 3, 25 }.Select(h => Day.AddHours(h)), app.hourlyValues.Select(v => v.time));
            // The daily records join the current series only before the first hourly one.
            Assert.Equal(new[] { -48, -24, 0, 1, 2, 3, 25 }.Select(h => Day.AddHours(h)), app.currentValues.Select(v => v.time));
            Assert.Equal(Day.AddHours(25), app.currentValueLast.time);
            // The daily view starts at midnight after the first day.
            Assert.Equal(new[] { -1, 0, 1 }.Select(d => Day.AddDays(d)), app.dailyValues.Select(v => v.time));

            // The first hourly record's range is expected as 0, and the second as 1.5 GJ on energy
            // channel 1.
            CBaseValues[] ranges = app.hourlyValues.Select(v => v.rangeValue).ToArray();
            Assert.Equal(0M, ranges[0].energy[0].GJ);
            Assert.Equal(1.5M, ranges[1].energy[0].GJ);
            // This hour crosses the counter limit, so its range is expected as LIMIT_ENERGY_GJ
            // less the earlier reading plus the later one, rather than a negative difference.
            Assert.Equal(CConst.LIMIT_ENERGY_GJ - 101.5M + 5M, ranges[2].energy[0].GJ);
            Assert.Equal(2f, ranges[1].mass[0], 3);
            Assert.Equal(4f, ranges[1].mass[1], 3);
            // The daily ranges on energy channel 2 are 2, 3 and 5 GJ for the three days.
            Assert.Equal(new[] { 2M, 3M, 5M }, app.dailyValues.Select(v => v.rangeValue.energy[1].GJ));

            CConfigDevice config = app.config;
            Assert.Equal("123456", config.sFactoryNumber);
            Assert.Equal(42, config.iSbrNumber);
            Assert.Equal(3.3, config.Manufacturer.ver, 6);
            Assert.Equal("МВт∙ч", config.UnitEnergy.sValue);
            // These sValue texts come from the lookup lists, so the checks also pin the order of
            // those lists.
            Assert.Equal("9600", config.uart1.Speed.sValue);
            Assert.Equal("50", config.flowMeterChs[5].diameterFlowMeter.sValue);
            Assert.Equal(2.5M, config.flowMeterChs[0].dPulseWeight);
            Assert.Equal("U1", config.System[1].MdnSys.sValue);
            // iAlgSystems gives the raw zero-based algorithm numbers: 0 for system 1 and 2 for
            // system 2.
            Assert.Equal(new[] { 0, 2 }, app.iAlgSystems);
            Assert.Equal(CGlobal.eReaction[2], config.reaction.reactionSystem.rtnChannelFault[2].sValue);
        }

        [Fact]
        public void AvgTemper_WeightsEachSensorByTheMassTheSchemeNames()
        {
            // Scheme U1 of system 1 weights sensors 1 and 2 by the mass of channel 1 (2000 kg);
            // sensor 3 with no mass and sensor 7 are plain averages of their samples.
            CHourlyValues hour = SyntheticArchive.Standard().Open().hourlyValues[1];

            Assert.Equal(70f, hour.avgTemper[0], 3);
            Assert.Equal(100f, hour.avgTemper[1], 3);
            Assert.Equal(0f, hour.avgTemper[6]);
            Assert.Equal(60M, hour.avgPressure[0].kPa);
        }

        [Fact]
        public void OpenFile_RefusesFilesThatAreNoArchive()
        {
            // A unique name in the temp folder keeps parallel runs apart, and finally deletes the
            // file even when an assert fails.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".vgz");
            // Zero-filled content of 3840 data lines must still be refused with -1 and leave
            // nothing uploaded.
            File.WriteAllBytes(path, new byte[CConst.DATA_LINE_LENGTH * 3840]);
            try
            {
                USBData usbData = new USBData();
                Assert.Equal(-1, usbData.OpenFile(path));
                Assert.False(usbData.values.IsFileUploaded);
            }
            finally
            {
                File.Delete(path);
            }
            // Once the file is deleted, a fresh USBData also returns -1 for the missing path.
            Assert.Equal(-1, new USBData().OpenFile(path));
        }

        [Fact]
        public void CodeError_FlagsEverySystemOfTheSetBits()
        {
            SyntheticArchive archive = new SyntheticArchive();
            // Code 1: bit 0 (temperature channel 1, system 1), then bit 2 (channel 3, system 2).
            byte[] both = SyntheticArchive.Record(Day.AddHours(1));
            SyntheticArchive.Put(both, DataAdress.code1ErrHour, 0b101u);
            // Code 2 only: bit 2 (reverse flow of channel 3, system 2).
            byte[] second = SyntheticArchive.Record(Day.AddHours(2));
            SyntheticArchive.Put(second, DataAdress.code2ErrHour, (ushort)0b100);
            archive.Hourly(0, both);
            archive.Hourly(1, second);

            CHourlyValues[] hours = archive.Open().hourlyValues.ToArray();

            // IsError has one flag per system: 0b101 in code 1 marks channels of both systems,
            // while bit 2 of code 2 alone marks only system 2.
            Assert.Equal(new[] { true, true }, hours[0].IsError);
            Assert.Equal(new[] { false, true }, hours[1].IsError);
        }
    }
}
