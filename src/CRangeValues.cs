/*
 * Turns a record into period values by subtracting the previous record's totals, with each kind of
 * counter wrapping at its own limit. It also derives per-channel average temperatures and
 * pressures from the sums and counts stored in the record. The protected AvgTemper caches the raw
 * sums, counts, weights and period masses. The public AvgTemper can then recompute the
 * temperatures for other system schemes without the bytes. The protected overload must run first,
 * or the cached arrays are null.
 */
using System;
using System.Linq;

namespace USBDataViewer
{
    /// <summary>
    /// класс показаний за диапазон
    /// </summary>
    public partial class CRangeValues : CCurrentValues
    {
        /// <summary>
        /// Stays null until AvgTemper runs, and it is replaced by a new array on every
        /// recalculation.
        /// </summary>
        public float[] avgTemper { get; protected set; }
        public PressureUnit[] avgPressure { get; protected set; }

        /// <summary>
        /// These caches are filled only by the protected AvgTemper and are read by the public
        /// overload when it recalculates.
        /// </summary>
        float[] sumTemper;
        ushort[] count;
        float[] wghtTemper;
        float[] massKg;

        /// <summary>
        /// rangeValue holds the differences from valueOld, each counter with its own wrap point;
        /// with no previous record every difference is zero.
        /// </summary>
        public CRangeValues(in byte[] byData, in CBaseValues valueOld) : base(in byData)
        {
            // rangeValue is created before the null check, so it is never null; without a previous
            // record all its differences stay zero.
            rangeValue = new CBaseValues();
            if (valueOld == null) return;

            for (int i = 0; i < energy.Length; i++)
                rangeValue.energy[i].GJ = DiffValue(energy[i].GJ, valueOld.energy[i].GJ, CConst.LIMIT_ENERGY_GJ);
            for (int i = 0; i < volume.Length; i++)
                rangeValue.volume[i] = DiffValue(volume[i], valueOld.volume[i], CConst.LIMIT_VOLUME);
            for (int i = 0; i < reverseVolume.Length; i++)
                rangeValue.reverseVolume[i] = DiffValue(reverseVolume[i], valueOld.reverseVolume[i], CConst.LIMIT_VOLUME);
            for (int i = 0; i < mass.Length; i++)
                rangeValue.mass[i] = DiffValue(mass[i], valueOld.mass[i], CConst.LIMIT_MASS);
            for (int i = 0; i < reverseMass.Length; i++)
                rangeValue.reverseMass[i] = DiffValue(reverseMass[i], valueOld.reverseMass[i], CConst.LIMIT_MASS);
            rangeValue.tsTurnOnTime = DiffTime(tsTurnOnTime, valueOld.tsTurnOnTime);
            for (int i = 0; i < tsTurnOnTimeSys.Length; i++)
                rangeValue.tsTurnOnTimeSys[i] = DiffTime(tsTurnOnTimeSys[i], valueOld.tsTurnOnTimeSys[i]);
            rangeValue.tsDownTime = DiffTime(tsDownTime, valueOld.tsDownTime);

            // Applies the 16-bit wrap rule element by element; range, current and old are expected
            // to have equal lengths.
            void DiffCounters(ushort[] range, ushort[] current, ushort[] old)
            {
                for (int i = 0; i < range.Length; i++) range[i] = DiffTime(current[i], old[i]);
            }
            DiffCounters(rangeValue.timeLowDiffTemper, timeLowDiffTemper, valueOld.timeLowDiffTemper);
            DiffCounters(rangeValue.timeOverDiffMass, timeOverDiffMass, valueOld.timeOverDiffMass);
            DiffCounters(rangeValue.timeNegativeEnergy, timeNegativeEnergy, valueOld.timeNegativeEnergy);
            DiffCounters(rangeValue.timeLowFlowChs, timeLowFlowChs, valueOld.timeLowFlowChs);
            DiffCounters(rangeValue.timeOverFlowChs, timeOverFlowChs, valueOld.timeOverFlowChs);
            DiffCounters(rangeValue.timeErrTemperChs, timeErrTemperChs, valueOld.timeErrTemperChs);
            DiffCounters(rangeValue.timeErrPressureChs, timeErrPressureChs, valueOld.timeErrPressureChs);
            DiffCounters(rangeValue.timeErrFlowChs, timeErrFlowChs, valueOld.timeErrFlowChs);
            DiffCounters(rangeValue.timeRevFlowChs, timeRevFlowChs, valueOld.timeRevFlowChs);
            DiffCounters(rangeValue.timeZeroFlowChs, timeZeroFlowChs, valueOld.timeZeroFlowChs);
        }

        /// <summary>
        /// A current value smaller than the old one means the counter wrapped at maxValue, so with
        /// a limit of 1000, old 990 and current 5 give 1000 - 990 + 5 = 15.
        /// </summary>
        decimal DiffValue(decimal currentValue, decimal oldValue, decimal maxValue)
        {
            if (oldValue > currentValue)
                return maxValue - oldValue + currentValue;
            return currentValue - oldValue;
        }
        float DiffValue(float currentValue, float oldValue, float maxValue)
        {
            if (oldValue > currentValue)
                return maxValue - oldValue + currentValue;
            return currentValue - oldValue;
        }
        /// <summary>
        /// Time counters wrap at CConst.LIMIT_TIME seconds, using the same rule as DiffValue.
        /// </summary>
        TimeSpan DiffTime(TimeSpan currentValue, TimeSpan oldValue)
        {
            if (oldValue > currentValue)
                return TimeSpan.FromSeconds(CConst.LIMIT_TIME) - oldValue + currentValue;
            return currentValue - oldValue;
        }
        ushort DiffTime(ushort currentValue, ushort oldValue)
        {
            // The arithmetic is done in int, so nothing overflows before the cast; old 65530 and
            // current 4 give 65535 - 65530 + 4 + 1 = 10.
            if (oldValue > currentValue)
                return (ushort)(ushort.MaxValue - oldValue + currentValue + 1);
            return (ushort)(currentValue - oldValue);
        }

        /// <summary>
        /// Средневзвешанная температура по схеме
        /// </summary>
        public void AvgTemper(string mdnSys1, string mdnSys2)
        {
            // Gives the plain mean sum / count, or 0 when there were no samples.
            void AvgTemper(int Index)
            {
                if (count[Index] == 0) avgTemper[Index] = 0;
                else avgTemper[Index] = sumTemper[Index] / count[Index];
            }
            // Weights by period mass, for example 5000 / 100 = 50, and falls back to the plain
            // mean when that mass is zero.
            void WghtTemper(int IndexWght, int IndexMass)
            {
                if (massKg[IndexMass] == 0) AvgTemper(IndexWght);
                else avgTemper[IndexWght] = wghtTemper[IndexWght] / massKg[IndexMass];
            }

            avgTemper = new float[CConst.NUM_SENSORS_TEMPER];

            // The scheme string of the first system picks which mass weights channel 0; "U2" uses
            // mass 1, and every other string uses mass 0.
            if (mdnSys1 == "U2") WghtTemper(0, 1);
            else WghtTemper(0, 0);

            // Depending on the scheme, channel 1 gets a plain mean or is weighted by mass 0 or
            // mass 1.
            if (mdnSys1 == "A3" || mdnSys1 == "A11" || mdnSys1 == "A12") AvgTemper(1);
            else if (mdnSys1 == "U1" || mdnSys1 == "U3" || mdnSys1 == "A2" || mdnSys1 == "A7" || mdnSys1 == "A10") WghtTemper(1, 0);
            else WghtTemper(1, 1);

            // Channels 2 to 5 follow the second system's scheme and masses 2 to 5.
            if (mdnSys2 == "U2" || mdnSys2 == "U5" || mdnSys2 == "A15") WghtTemper(2, 3);
            else WghtTemper(2, 2);

            if (mdnSys2 == "A11" || mdnSys2 == "A12") AvgTemper(3);
            else if (mdnSys2 == "U1" || mdnSys2 == "U4" || mdnSys2 == "A8") WghtTemper(3, 2);
            else WghtTemper(3, 3);

            if (mdnSys2 == "U0" || mdnSys2 == "U4" || mdnSys2 == "U5" || mdnSys2 == "A6" || mdnSys2 == "A8" || mdnSys2 == "A14") WghtTemper(4, 4);
            else AvgTemper(4);

            if (mdnSys2 == "U0") WghtTemper(5, 5);
            else if (mdnSys2 == "U4" || mdnSys2 == "U5" || mdnSys2 == "A14") WghtTemper(5, 4);
            else AvgTemper(5);

            // Channel 6 always gets the plain mean.
            AvgTemper(6);
            // The event is raised because avgTemper is replaced by a new array rather than changed
            // in place.
            OnPropertyChanged("avgTemper");
        }
        protected void AvgTemper(byte[] byData, string mdnSys1, string mdnSys2, int adrSumTemper, int adrCountTemper, int adrWghtTemper)
        {
            // Select uses only the index, reading consecutive 4-byte floats; the weights array has
            // NUM_SENSORS_FLOW entries, not one per temperature sensor.
            sumTemper = new float[CConst.NUM_SENSORS_TEMPER].Select((x, i) => BitConverter.ToSingle(byData, adrSumTemper + i * 4)).ToArray();
            count = new ushort[CConst.NUM_SENSORS_TEMPER].Select((x, i) => BitConverter.ToUInt16(byData, adrCountTemper + i * 2)).ToArray();
            wghtTemper = new float[CConst.NUM_SENSORS_FLOW].Select((x, i) => BitConverter.ToSingle(byData, adrWghtTemper + i * 4)).ToArray();
            // Weights use the period mass from rangeValue, not the totals, multiplied by 1000, so
            // 0.25 becomes 250.
            massKg = rangeValue.mass.Select(x => x * 1000).ToArray();

            AvgTemper(mdnSys1, mdnSys2);
        }
        protected void AvgPressure(in byte[] byData, in int adrVal, in int adrCount)
        {
            avgPressure = new PressureUnit[CConst.NUM_SENSORS_PRESSURE];

            for (int i = 0; i < avgPressure.Length; i++)
            {
                ushort count = BitConverter.ToUInt16(byData, adrCount + 2 * i);
                avgPressure[i] = new PressureUnit();
                if (count == 0)
                    avgPressure[i].kPa = 0;
                else
                {
                    try
                    {
                        // The stored sum is divided by the count and then by 10, so 4500 over 30
                        // samples gives 15; a NaN or infinite float makes the decimal cast throw
                        // OverflowException, which is caught here.
                        avgPressure[i].kPa = ((decimal)BitConverter.ToSingle(byData, adrVal + 4 * i) / count) / 10M;
                    }
                    catch
                    {
                        avgPressure[i].kPa = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Assigned once in the constructor and holds period differences, not totals.
        /// </summary>
        public CBaseValues rangeValue { get; }
    }
}
