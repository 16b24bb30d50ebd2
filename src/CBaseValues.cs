/*
 * Decodes one raw record byte array into cumulative totals (energy, forward and reverse volume and
 * mass, operating and down times) and per-channel event time counters, each read from a fixed
 * DataAdress offset counted from index 0 of the array. With a null array every value keeps its
 * zero default, which is how CRangeValues builds an empty holder for period differences.
 * CCurrentValues adds the record timestamp from the same buffer. Its CodeError fills three error
 * bitfields and two per-system error flags, but only when a derived class calls it.
 */
using System;
using System.Collections;
using System.Linq;

namespace USBDataViewer
{
    /// <summary>
    /// Базовый класс текущих показаний
    /// </summary>
    public class CBaseValues : BasePropertyChanged
    {
        #region properties
        /// <summary>
        /// Select creates a separate EnergyUnit for every slot, because a plain new EnergyUnit[n]
        /// would hold only nulls and the constructor writes energy[channel].GJ directly.
        /// </summary>
        public EnergyUnit[] energy { get; } = new EnergyUnit[CConst.NUM_ENERGY_CHANNELS].Select(v => new EnergyUnit()).ToArray();
        /// <summary>
        /// These getter-only arrays keep their references, and the constructor only fills their
        /// contents, so their lengths decide how many consecutive 8-byte fields are read per total.
        /// </summary>
        public float[] volume { get; } = new float[CConst.NUM_SENSORS_FLOW];
        public float[] reverseVolume { get; } = new float[CConst.NUM_REV_CHANNELS];
        public float[] mass { get; } = new float[CConst.NUM_SENSORS_FLOW];
        public float[] reverseMass { get; } = new float[CConst.NUM_REV_CHANNELS];
        public TimeSpan tsTurnOnTime { get; set; } = new TimeSpan(0);
        /// <summary>
        /// Holds two entries read from consecutive 4-byte fields, and CRangeValues differences them
        /// index by index.
        /// </summary>
        public TimeSpan[] tsTurnOnTimeSys { get; protected set; } = new TimeSpan[2];
        public TimeSpan tsDownTime { get; set; } = new TimeSpan(0);

        /// <summary>
        /// Each counter array is filled from consecutive 2-byte fields, so its length must match
        /// the count of fields at its DataAdress offset or later reads land on neighbouring data.
        /// </summary>
        public ushort[] timeLowDiffTemper { get; } = new ushort[3];
        public ushort[] timeOverDiffMass { get; } = new ushort[2];
        public ushort[] timeNegativeEnergy { get; } = new ushort[2];
        public ushort[] timeLowFlowChs { get; } = new ushort[CConst.NUM_SENSORS_FLOW];
        public ushort[] timeOverFlowChs { get; } = new ushort[CConst.NUM_SENSORS_FLOW];
        public ushort[] timeErrTemperChs { get; } = new ushort[CConst.NUM_SENSORS_TEMPER];
        public ushort[] timeErrPressureChs { get; } = new ushort[CConst.NUM_SENSORS_PRESSURE];
        public ushort[] timeErrFlowChs { get; } = new ushort[CConst.NUM_SENSORS_FLOW];
        public ushort[] timeRevFlowChs { get; } = new ushort[CConst.NUM_SENSORS_FLOW];
        public ushort[] timeZeroFlowChs { get; } = new ushort[CConst.NUM_SENSORS_FLOW];
        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="byData">Данные достающиеся из массив байт</param>
        public CBaseValues(in byte[] byData = null)
        {
            // A null array gives an object with every total, time and counter at zero, which
            // CRangeValues uses as the starting state of rangeValue.
            if (byData == null) return;

            for (int channel = 0; channel < energy.Length; channel++)
            {
                // The channel stride is 8 bytes, so channel 2 reads at totalEnergy + 16; the raw
                // value is masked with CConst.MaskEnergy before scaling, and for example a masked
                // 2500000 becomes 2.5 GJ.
                energy[channel].GJ = (decimal)((BitConverter.ToUInt64(byData, DataAdress.totalEnergy + 8 * channel)) & CConst.MaskEnergy) / 1000000;
            }
            for (int channel = 0; channel < volume.Length; channel++)
            {
                // The unsigned raw value becomes a float and is then divided; a float keeps about
                // seven significant digits, so a raw 123456789 comes out near 1234.568.
                volume[channel] = (float)BitConverter.ToUInt64(byData, DataAdress.totalVolume + 8 * channel) / 100000;
            }
            for (int channel = 0; channel < reverseVolume.Length; channel++)
            {
                // Reverse volume is read unmasked, unlike mass, with the same scale of 100000.
                reverseVolume[channel] = (float)BitConverter.ToUInt64(byData, DataAdress.totalReversVolume + 8 * channel) / 100000;
            }
            for (int channel = 0; channel < mass.Length; channel++)
            {
                // Mass is masked with CConst.MaskMass before the same division by 100000, and the
                // reverse mass below is treated the same way.
                mass[channel] = (float)(BitConverter.ToUInt64(byData, DataAdress.totalMass + 8 * channel) & CConst.MaskMass) / 100000;
            }
            for (int channel = 0; channel < reverseMass.Length; channel++)
            {
                reverseMass[channel] = (float)(BitConverter.ToUInt64(byData, DataAdress.totalReversMass + 8 * channel) & CConst.MaskMass) / 100000;
            }
            // Times are stored as unsigned 4-byte second counts, so for example 7200 becomes two
            // hours.
            tsTurnOnTime = TimeSpan.FromSeconds(BitConverter.ToUInt32(byData, DataAdress.tsTotalTurnOnTime));
            // The second entry sits directly after the first, 4 bytes further on.
            tsTurnOnTimeSys[0] = TimeSpan.FromSeconds(BitConverter.ToUInt32(byData, DataAdress.tsTotalTurnOnTimeSystem));
            tsTurnOnTimeSys[1] = TimeSpan.FromSeconds(BitConverter.ToUInt32(byData, DataAdress.tsTotalTurnOnTimeSystem + 4));
            tsDownTime = TimeSpan.FromSeconds(BitConverter.ToUInt32(byData, DataAdress.tsTotalErrorTime));

            // Each counter is read as a 2-byte unsigned value with a stride of 2, so element i of
            // each array comes from its offset + 2 * i.
            for (int i = 0; i < timeLowDiffTemper.Length; i++)
            {
                timeLowDiffTemper[i] = BitConverter.ToUInt16(byData, DataAdress.timeLowDiffTemper + 2 * i);
            }
            for (int i = 0; i < timeOverDiffMass.Length; i++)
            {
                timeOverDiffMass[i] = BitConverter.ToUInt16(byData, DataAdress.timeOverDiffMass + 2 * i);
            }
            for (int i = 0; i < timeNegativeEnergy.Length; i++)
            {
                timeNegativeEnergy[i] = BitConverter.ToUInt16(byData, DataAdress.timeNegativeEnergy + 2 * i);
            }
            for (int i = 0; i < timeLowFlowChs.Length; i++)
            {
                timeLowFlowChs[i] = BitConverter.ToUInt16(byData, DataAdress.timeLowFlowChs + 2 * i);
            }
            for (int i = 0; i < timeOverFlowChs.Length; i++)
            {
                timeOverFlowChs[i] = BitConverter.ToUInt16(byData, DataAdress.timeOverFlowChs + 2 * i);
            }
            for (int i = 0; i < timeErrTemperChs.Length; i++)
            {
                timeErrTemperChs[i] = BitConverter.ToUInt16(byData, DataAdress.timeErrTemperChs + 2 * i);
            }
            for (int i = 0; i < timeErrPressureChs.Length; i++)
            {
                timeErrPressureChs[i] = BitConverter.ToUInt16(byData, DataAdress.timeErrPressureChs + 2 * i);
            }
            for (int i = 0; i < timeErrFlowChs.Length; i++)
            {
                timeErrFlowChs[i] = BitConverter.ToUInt16(byData, DataAdress.timeErrFlowChs + 2 * i);
            }
            for (int i = 0; i < timeRevFlowChs.Length; i++)
            {
                timeRevFlowChs[i] = BitConverter.ToUInt16(byData, DataAdress.timeRevFlowChs + 2 * i);
            }
            for (int i = 0; i < timeZeroFlowChs.Length; i++)
            {
                timeZeroFlowChs[i] = BitConverter.ToUInt16(byData, DataAdress.timeZeroFlowChs + 2 * i);
            }
        }
    }

    /// <summary>
    /// Класс текущих показаний
    /// </summary>
    public class CCurrentValues : CBaseValues
    {
        #region properties        
        /// <summary>
        /// The getter-only property can be assigned only in the constructor, so the timestamp used
        /// by ComparerValues and EqualityComparerValues cannot change after the object is built.
        /// </summary>
        public DateTime time
        {
            get;
        } = new DateTime(0);
        /// <summary>
        /// Both flags start false and are only ever raised, never cleared, by CodeError; they stay
        /// false for a plain CCurrentValues.
        /// </summary>
        public bool[] IsError { get; protected set; } = new bool[2];

        /// <summary>
        /// All three bitfields stay null until CodeError runs; the CCurrentValues constructor never
        /// calls it, while the CDailyValues and CHourlyValues constructors do.
        /// </summary>
        public BitArray code1Err { get; protected set; }    //Уровень приоритета 4
        public BitArray code2Err { get; protected set; }    //Уровень приоритета 3
        public BitArray code3Err { get; protected set; }    //Уровень приоритета 2
        #endregion
        /// <summary>
        /// The base constructor decodes the totals first, and then the timestamp is read from the
        /// same buffer.
        /// </summary>
        public CCurrentValues(in byte[] byData) : base(in byData)
        {
            time = TimeLine(in byData);
        }
        /// <summary>
        /// Adds the stored seconds as ticks to the CConst.dtSpan base date, so 3600 gives that date
        /// plus one hour; it is static so a time can be read without building a whole object.
        /// </summary>
        public static DateTime TimeLine(in byte[] byData)
        {
            TimeSpan ts = TimeSpan.FromSeconds(BitConverter.ToUInt32(byData, DataAdress.time));
            return CConst.dtSpan.AddTicks(ts.Ticks);
        }
        /// <summary>
        /// Returns the raw seconds field, which lets ComparerLineData order undecoded records
        /// cheaply.
        /// </summary>
        public static uint Second(in byte[] byData)
        {
            return BitConverter.ToUInt32(byData, DataAdress.time);
        }
        /// <summary>
        /// Copies each error bitfield and sets IsError[0] and IsError[1] from the systems masks of
        /// the set bits, by priority.
        /// </summary>
        protected void CodeError(in byte[] byData, in int adrCode1Err, in int adrCode2Err, in int adrCode3Err)
        {
            // The buffer holds NUM_BITS_CODE1 / 8 + 1 bytes, so 20 bits would give 3 bytes, and
            // the record must extend that far past adrCode1Err or Array.Copy throws.
            byte[] byte_count = new byte[CConst.NUM_BITS_CODE1 / 8 + 1];

            Array.Copy(byData, adrCode1Err, byte_count, 0, byte_count.Length);
            // BitArray takes bit 0 from the lowest bit of the first byte, so bit index i lines up
            // with entry i of CodeToolTip[0].
            code1Err = new BitArray(byte_count);
            // Trimming the length drops the padding bits, so the loop visits only defined bits and
            // CodeToolTip[0] needs at least NUM_BITS_CODE1 entries.
            code1Err.Length = CConst.NUM_BITS_CODE1;
            for (int index = 0; index < code1Err.Count; index++)
            {
                if (code1Err[index])
                {
                    // Each set bit adds the systems of its mask to the flags.
                    IsError[0] |= (CConst.CodeToolTip[0][index].bySystems & 1) != 0;
                    // Bit 0 of bySystems marks the first system and bit 1 the second, so a mask of
                    // 3 raises both flags at once.
                    IsError[1] |= (CConst.CodeToolTip[0][index].bySystems & 2) != 0;
                    // Once both flags are set, no later bit can change them, so the scan stops
                    // early.
                    if (IsError[0] && IsError[1]) break;
                }
            }

            // The second field is always decoded for display, even when the flags are already
            // complete.
            byte_count = new byte[CConst.NUM_BITS_CODE2 / 8 + 1];
            Array.Copy(byData, adrCode2Err, byte_count, 0, byte_count.Length);
            code2Err = new BitArray(byte_count);
            code2Err.Length = CConst.NUM_BITS_CODE2;
            // The scan is skipped when the higher-priority field has already raised both flags.
            if (!(IsError[0] && IsError[1]))
            {
                for (int index = 0; index < code2Err.Count; index++)
                {
                    if (code2Err[index])
                    {
                        IsError[0] |= (CConst.CodeToolTip[1][index].bySystems & 1) != 0;
                        IsError[1] |= (CConst.CodeToolTip[1][index].bySystems & 2) != 0;
                        if (IsError[0] && IsError[1]) break;
                    }
                }
            }

            byte_count = new byte[CConst.NUM_BITS_CODE3 / 8 + 1];
            // Only one byte is taken from the record, and any further bytes of byte_count stay
            // zero.
            byte_count[0] = byData[adrCode3Err];
            code3Err = new BitArray(byte_count);
            code3Err.Length = CConst.NUM_BITS_CODE3;
            // The lowest-priority field is scanned only if a system flag is still false.
            if (!(IsError[0] && IsError[1]))
            {
                for (int index = 0; index < code3Err.Count; index++)
                {
                    if (code3Err[index])
                    {
                        IsError[0] |= (CConst.CodeToolTip[2][index].bySystems & 1) != 0;
                        IsError[1] |= (CConst.CodeToolTip[2][index].bySystems & 2) != 0;
                        if (IsError[0] && IsError[1]) break;
                    }
                }
            }
        }
    }
}
