/*
 * Checks AppViewModel against the standard synthetic archive: unit choices change values already
 * taken from the tables, and the chosen period filters the tables and is clamped to the archive's
 * span.
 */
using System;
using System.Linq;
using Xunit;

namespace USBDataViewer.Tests
{
    public class AppViewModelTests
    {
        static readonly DateTime Day = SyntheticArchive.Day;

        [Fact]
        public void ChosenUnits_ConvertTheValuesTheTablesRead()
        {
            AppViewModel app = SyntheticArchive.Standard().Open();
            EnergyUnit energy = app.currentValueLast.energy[0];
            PressureUnit pressure = app.hourlyValues[1].avgPressure[0];
            Assert.Equal(6M, energy.value);
            Assert.Equal(60M, pressure.value);

            // energy was fetched before this change yet shows the new unit, so the conversion
            // happens on each read of value.
            app.iUnitEnergy = 1;
            Assert.Equal(6M / 3.6M, energy.value);
            app.iUnitEnergy = 2;
            Assert.Equal(6M / 4.1868M, energy.value);
            app.iUnitPressure = 1;
            Assert.Equal(60M * 0.0101971621297793M, pressure.value);
        }

        [Fact]
        public void Period_NarrowsTheTablesAndClampsToTheArchive()
        {
            AppViewModel app = SyntheticArchive.Standard().Open();

            app.beginTimeSort = Day;
            app.endTimeSort = Day;
            Assert.Equal(new[] { 1, 2, 3 }.Select(h => Day.AddHours(h)), app.hourlyValues.Select(v => v.time));
            Assert.Equal(new[] { Day.AddDays(1) }, app.dailyValues.Select(v => v.time));
            Assert.Equal(new[] { 0, 1, 2, 3 }.Select(h => Day.AddHours(h)), app.currentValues.Select(v => v.time));

            // Dates outside the archive are pulled back to its first daily and last hourly record,
            // and the whole archive shows again.
            app.beginTimeSort = new DateTime(2001, 1, 1);
            app.endTimeSort = new DateTime(2030, 1, 1);
            Assert.Equal(Day.AddDays(-2), app.beginTimeSort);
            Assert.Equal(Day.AddHours(25), app.endTimeSort);
            Assert.Equal(4, app.hourlyValues.Count);
            Assert.Equal(3, app.dailyValues.Count);
        }
    }
}
