/*
 * Turns the configuration block at the head of an archive into read-only objects for display and
 * for the calculations. The CConfigDevice constructor reads each field from a fixed DataAdress
 * offset. Single bytes become CListValue indices into lookup lists from CGlobal or CConst,
 * four-byte floats become decimals, and integers are read directly. CListValue pairs such an index
 * with its list: sValue gives the text, and a later change of Index notifies bindings of both
 * Index and sValue. Channel groups are arrays of per-channel objects sized by the CConst sensor
 * counts, and each field of a group lies in its own run of adjacent bytes.
 */
using System;
using System.Collections;
using System.Linq;

namespace USBDataViewer
{
    /// <summary>
    /// Значение, выбираемое из списка: индекс и его текст
    /// </summary>
    public class CListValue : BasePropertyChanged
    {
        /// <summary>
        /// The list is kept by reference, and sValue looks the index up in it on every read.
        /// </summary>
        readonly IList list;
        int index;

        /// <summary>
        /// The index is not checked here: a byte such as 255, or -1 from a failed lookup, is stored
        /// as is, and only sValue guards the range.
        /// </summary>
        public CListValue(IList list, int index)
        {
            this.list = list;
            this.index = index;
        }
        public int Index
        {
            get { return index; }
            // Both notifications are raised so that a binding on sValue updates too. CConfigDevice
            // holds these same instances, so setting, for example, System[0].MdnSys.Index changes
            // the scheme that every reader of the config sees.
            set
            {
                index = value;
                OnPropertyChanged("Index");
                OnPropertyChanged("sValue");
            }
        }
        /// <summary>
        /// An index outside the list reads as an empty string.
        /// </summary>
        public string sValue => (Index >= 0 && Index < list.Count) ? list[Index].ToString() : string.Empty;
    }

    /// <summary>
    /// Конфигурация прибора из блока в начале архива (байты до DataAdress.HourlyOffset)
    /// </summary>
    public class CConfigDevice
    {
        public class CManufacturer
        {
            public string sFullNameDevice { get; set; }
            public string sVerFirmware { get; set; }
            public double ver { get; set; }
        }
        public class CSystem
        {
            /// <summary>
            /// Схема измерений: имена CConst.eMdnSystem1 или eMdnSystem2
            /// </summary>
            public CListValue MdnSys { get; set; }
            /// <summary>
            /// Номер алгоритма, с нуля
            /// </summary>
            public int iAlg { get; set; }
        }
        public class CUart
        {
            public CListValue Protocol { get; set; }
            public byte byAdr { get; set; }
            public CListValue Speed { get; set; }
            public CListValue Parity { get; set; }
        }
        public class CFlowMeterCh
        {
            public CListValue Enable { get; set; }
            public CListValue Filter { get; set; }
            public CListValue diameterFlowMeter { get; set; }
            public CListValue Unit { get; set; }
            public decimal dPulseWeight { get; set; }
            public decimal dMaxFlow { get; set; }
            public decimal dMinFlow { get; set; }
        }
        public class CSensorPressureCh
        {
            public CListValue Enable { get; set; }
            public CListValue Out { get; set; }
            public decimal dMaxPressure { get; set; }
            public decimal dEnthalpyPressure { get; set; }
        }
        public class CSensorTemperCh
        {
            public CListValue Enable { get; set; }
            public CListValue Type { get; set; }
        }
        public class CAgreed
        {
            public decimal[] AgreedFlow { get; set; }
            public decimal[] AgreedPressure { get; set; }
            public decimal[] AgreedTemper { get; set; }
            public decimal[] AgreedEnergy { get; set; }
        }
        public class CReactionFlowMeters
        {
            public CListValue[] rtnShortCircuit { get; set; }
            public CListValue[] rtnZeroConsumption { get; set; }
            public CListValue[] rtnLowConsumption { get; set; }
            public CListValue[] rtnExcessConsumption { get; set; }
            public CListValue[] rtnRevConsumption { get; set; }
        }
        public class CReactionSensorsPressure
        {
            public CListValue[] rtnShortCircuit { get; set; }
            public CListValue[] rtnExcessPressure { get; set; }
        }
        public class CReactionSensorsTemper
        {
            public CListValue[] rtnShortCircuit { get; set; }
            public CListValue[] rtnLowDiffTemper { get; set; }
        }
        public class CReactionSystem
        {
            public CListValue[] rtnChannelFault { get; set; }
            public CListValue[] rtnNegativeEnergy { get; set; }
        }
        public class CReaction
        {
            public CReactionFlowMeters reactionFlowMeters { get; set; }
            public CReactionSensorsPressure reactionSensorsPressure { get; set; }
            public CReactionSensorsTemper reactionSensorsTemper { get; set; }
            public CReactionSystem reactionSystem { get; set; }
        }

        #region properties
        /// <summary>
        /// Every property here is get-only and set in the constructor; afterwards only the nested
        /// objects and the CListValue indices can change.
        /// </summary>
        public string sFactoryNumber { get; }
        public int iSbrNumber { get; }
        public CManufacturer Manufacturer { get; }
        public CListValue UnitEnergy { get; }
        public CListValue UnitPressure { get; }
        public CListValue TypeCoolant { get; }
        public CSystem[] System { get; }
        public byte VerModBus { get; }
        public CUart uart1 { get; }
        public CUart uart4 { get; }
        public CListValue ShortCircuitMonitor { get; }
        public CListValue Rev1 { get; }
        public CListValue Rev2 { get; }
        public decimal dMaxDiffMassCh12 { get; }
        public decimal dMaxDiffMassCh34 { get; }
        public CFlowMeterCh[] flowMeterChs { get; }
        public CSensorPressureCh[] sensorsPressureChs { get; }
        public CSensorTemperCh[] sensorsTemperChs { get; }
        public decimal dMinDiffTemperCh12 { get; }
        public decimal dMinDiffTemperCh34 { get; }
        public decimal dMinDiffTemperCh56 { get; }
        public decimal dConstCoolWtr { get; }
        public uint uConstCoolWtr { get; }
        public uint uConstCoolWtrSummer { get; }
        public int DayBeginWinter { get; }
        public int MonthBeginWinter { get; }
        public int DayEndWinter { get; }
        public int MonthEndWinter { get; }
        public CAgreed Agreed { get; }
        public CReaction reaction { get; }
        #endregion

        /// <summary>
        /// Пустая конфигурация: все индексы и значения нулевые
        /// </summary>
        public CConfigDevice() : this(new byte[DataAdress.HourlyOffset]) { }

        /// <summary>
        /// All reads are little-endian at the configuration offsets of DataAdress.
        /// </summary>
        public CConfigDevice(byte[] byData)
        {
            // A float that is no number, or too large for decimal, reads as 0.
            decimal ToDecimal(int adr)
            {
                // The catch also turns an offset that leaves fewer than four bytes in byData into
                // 0. The byte and integer reads below throw in that case.
                try { return (decimal)BitConverter.ToSingle(byData, adr); }
                catch { return 0; }
            }
            // Reads count floats stored back to back: for count 3 at offset a, it reads the
            // offsets a, a + 4 and a + 8.
            decimal[] ToDecimals(int adr, int count) => Enumerable.Range(0, count).Select(i => ToDecimal(adr + 4 * i)).ToArray();
            // Reads count single-byte indices from adjacent bytes, each paired with the same list;
            // a byte past the list's end reads as an empty sValue.
            CListValue[] ToListValues(IList list, int adr, int count) => Enumerable.Range(0, count).Select(i => new CListValue(list, byData[adr + i])).ToArray();

            // The unsigned value is kept as decimal text without padding, so 123456 reads as
            // "123456".
            sFactoryNumber = BitConverter.ToUInt32(byData, DataAdress.factoryNumber).ToString();
            iSbrNumber = BitConverter.ToInt32(byData, DataAdress.sbrNumber);
            // The version is stored in hundredths: a stored 330 gives ver 3.3 and sVerFirmware
            // "3.30". The invariant culture puts a dot there whatever the user's locale.
            double ver = BitConverter.ToUInt16(byData, DataAdress.verFirmware) / 100.0;
            Manufacturer = new CManufacturer
            {
                sFullNameDevice = new CListValue(CGlobal.eNameDevice, byData[DataAdress.nameDevice]).sValue,
                sVerFirmware = ver.ToString("F2", global::System.Globalization.CultureInfo.InvariantCulture),
                ver = ver
            };
            // Each of these bytes is an index into its CGlobal list, and sValue reads it as text,
            // for example the energy unit name.
            UnitEnergy = new CListValue(CGlobal.eUnitEnergy, byData[DataAdress.unitEnergy]);
            UnitPressure = new CListValue(CGlobal.eUnitPressure, byData[DataAdress.unitPressure]);
            TypeCoolant = new CListValue(CGlobal.eTypeCoolant, byData[DataAdress.typeCoolant]);
            // There are exactly two systems: system 0 takes its schemes from eMdnSystem1, and
            // system 1 from eMdnSystem2.
            System = new CSystem[2];
            for (int i = 0; i < System.Length; i++)
            {
                // Only the names go into the list, in the same order as the StructMdn array.
                // MdnSys.Index therefore also picks the matching StructMdn entry, as
                // AppViewModel.VisibilityChs and ConfigDevice's selection handler do.
                string[] names = (i == 0 ? CConst.eMdnSystem1 : CConst.eMdnSystem2).Select(m => m.name).ToArray();
                // iAlg keeps the raw zero-based byte, and ConvMdnAlg adds 1 for display, so scheme
                // "U1" with a stored 2 shows as "U1-3".
                System[i] = new CSystem
                {
                    MdnSys = new CListValue(names, byData[DataAdress.mdnSystem + i]),
                    iAlg = byData[DataAdress.algSystem + i]
                };
            }
            VerModBus = byData[DataAdress.verModBus];
            // A UART block is four adjacent bytes: protocol index, bus address, speed index and
            // parity index.
            CUart Uart(int adr) => new CUart
            {
                Protocol = new CListValue(CGlobal.eProtocol, byData[adr]),
                byAdr = byData[adr + 1],
                Speed = new CListValue(CGlobal.eBaudRate, byData[adr + 2]),
                Parity = new CListValue(CGlobal.eParity, byData[adr + 3])
            };
            uart1 = Uart(DataAdress.uart1);
            uart4 = Uart(DataAdress.uart4);
            ShortCircuitMonitor = new CListValue(CGlobal.eOnOff, byData[DataAdress.shortCircuitMonitor]);
            Rev1 = new CListValue(CGlobal.eREV, byData[DataAdress.rev1]);
            Rev2 = new CListValue(CGlobal.eREV, byData[DataAdress.rev2]);
            dMaxDiffMassCh12 = ToDecimal(DataAdress.maxDiffMassCh12);
            dMaxDiffMassCh34 = ToDecimal(DataAdress.maxDiffMassCh34);

            // Each field has its own array across the channels. Enable, Filter and Unit take one
            // byte per channel, the diameter two bytes and each float four, so channel i sits at
            // base + i, base + 2 * i or base + 4 * i. For the diameter, a stored 50 is searched in
            // CGlobal.eDiameterFlowMeter, and its position becomes the index, so sValue reads
            // "50".
            flowMeterChs = Enumerable.Range(0, CConst.NUM_SENSORS_FLOW).Select(i => new CFlowMeterCh
            {
                Enable = new CListValue(CGlobal.eOnOff, byData[DataAdress.enableFlowChs + i]),
                Filter = new CListValue(CGlobal.eOnOff, byData[DataAdress.filterFlowChs + i]),
                // The diameter is stored in mm; a size not in the list reads as empty.
                diameterFlowMeter = new CListValue(CGlobal.eDiameterFlowMeter, Array.IndexOf(CGlobal.eDiameterFlowMeter, (int)BitConverter.ToUInt16(byData, DataAdress.diameterFlowMeter + 2 * i))),
                Unit = new CListValue(CGlobal.eUnitFlow, byData[DataAdress.unitFlowChs + i]),
                dPulseWeight = ToDecimal(DataAdress.pulseWeightFlowChs + 4 * i),
                dMaxFlow = ToDecimal(DataAdress.maxFlowChs + 4 * i),
                dMinFlow = ToDecimal(DataAdress.minFlowChs + 4 * i)
            }).ToArray();
            // Pressure channels use the same layout: one byte each for Enable and Out, and
            // four-byte floats for the maximum and enthalpy pressures.
            sensorsPressureChs = Enumerable.Range(0, CConst.NUM_SENSORS_PRESSURE).Select(i => new CSensorPressureCh
            {
                Enable = new CListValue(CGlobal.eOnOff, byData[DataAdress.enablePressureChs + i]),
                Out = new CListValue(CGlobal.eOutSensorPressure, byData[DataAdress.outPressureChs + i]),
                dMaxPressure = ToDecimal(DataAdress.maxPressureChs + 4 * i),
                dEnthalpyPressure = ToDecimal(DataAdress.enthalpyPressureChs + 4 * i)
            }).ToArray();
            // Temperature channels have only byte-sized Enable and Type indices.
            sensorsTemperChs = Enumerable.Range(0, CConst.NUM_SENSORS_TEMPER).Select(i => new CSensorTemperCh
            {
                Enable = new CListValue(CGlobal.eOnOff, byData[DataAdress.enableTemperChs + i]),
                Type = new CListValue(CGlobal.eTypeSensorTemper, byData[DataAdress.typeTemperChs + i])
            }).ToArray();

            // The three minimum differences are adjacent floats for the channel pairs 1-2, 3-4 and
            // 5-6.
            dMinDiffTemperCh12 = ToDecimal(DataAdress.minDiffTemper);
            dMinDiffTemperCh34 = ToDecimal(DataAdress.minDiffTemper + 4);
            dMinDiffTemperCh56 = ToDecimal(DataAdress.minDiffTemper + 8);
            dConstCoolWtr = ToDecimal(DataAdress.constCoolWtr);
            // These two constants are read as raw unsigned integers, unlike dConstCoolWtr, which
            // goes through ToDecimal and its fallback to 0.
            uConstCoolWtr = BitConverter.ToUInt32(byData, DataAdress.uConstCoolWtr);
            uConstCoolWtrSummer = BitConverter.ToUInt32(byData, DataAdress.uConstCoolWtrSummer);
            // The winter period is four bytes in the order begin day, begin month, end day, end
            // month. They are kept as plain numbers with no date check.
            DayBeginWinter = byData[DataAdress.winterPeriod];
            MonthBeginWinter = byData[DataAdress.winterPeriod + 1];
            DayEndWinter = byData[DataAdress.winterPeriod + 2];
            MonthEndWinter = byData[DataAdress.winterPeriod + 3];

            // Each agreed array holds one float per channel of its kind; the energy array has
            // three entries.
            Agreed = new CAgreed
            {
                AgreedFlow = ToDecimals(DataAdress.agreedFlow, CConst.NUM_SENSORS_FLOW),
                AgreedPressure = ToDecimals(DataAdress.agreedPressure, CConst.NUM_SENSORS_PRESSURE),
                AgreedTemper = ToDecimals(DataAdress.agreedTemper, CConst.NUM_SENSORS_TEMPER),
                AgreedEnergy = ToDecimals(DataAdress.agreedEnergy, 3)
            };
            // Each reaction is a byte index into CGlobal.eReaction, one per channel. The low
            // temperature difference, channel fault and negative energy reactions have three
            // entries each.
            reaction = new CReaction
            {
                reactionFlowMeters = new CReactionFlowMeters
                {
                    rtnShortCircuit = ToListValues(CGlobal.eReaction, DataAdress.rtnShortCircuitFlowChs, CConst.NUM_SENSORS_FLOW),
                    rtnZeroConsumption = ToListValues(CGlobal.eReaction, DataAdress.rtnZeroConsumptionFlowChs, CConst.NUM_SENSORS_FLOW),
                    rtnLowConsumption = ToListValues(CGlobal.eReaction, DataAdress.rtnLowConsumptionFlowChs, CConst.NUM_SENSORS_FLOW),
                    rtnExcessConsumption = ToListValues(CGlobal.eReaction, DataAdress.rtnExcessConsumptionFlowChs, CConst.NUM_SENSORS_FLOW),
                    rtnRevConsumption = ToListValues(CGlobal.eReaction, DataAdress.rtnRevConsumptionFlowChs, CConst.NUM_SENSORS_FLOW)
                },
                reactionSensorsPressure = new CReactionSensorsPressure
                {
                    rtnShortCircuit = ToListValues(CGlobal.eReaction, DataAdress.rtnShortCircuitPressureChs, CConst.NUM_SENSORS_PRESSURE),
                    rtnExcessPressure = ToListValues(CGlobal.eReaction, DataAdress.rtnExcessPressureChs, CConst.NUM_SENSORS_PRESSURE)
                },
                reactionSensorsTemper = new CReactionSensorsTemper
                {
                    rtnShortCircuit = ToListValues(CGlobal.eReaction, DataAdress.rtnShortCircuitTemperChs, CConst.NUM_SENSORS_TEMPER),
                    rtnLowDiffTemper = ToListValues(CGlobal.eReaction, DataAdress.rtnLowDiffTemper, 3)
                },
                reactionSystem = new CReactionSystem
                {
                    rtnChannelFault = ToListValues(CGlobal.eReaction, DataAdress.rtnChannelFault, 3),
                    rtnNegativeEnergy = ToListValues(CGlobal.eReaction, DataAdress.rtnNegativeEnergy, 3)
                }
            };
        }
    }
}
