/*
 * Holds the viewer's fixed data: channel and bit counts, masks and value limits, two tables of
 * metering schemes and a table of error descriptions. A scheme (StructMdn) pairs a short name, a
 * description and formula text with rows of channel numbers (StructChanelMdn). eMdnSystem1 lists
 * schemes built on channels 1, 2 and sometimes 7, and eMdnSystem2 lists those built on channels 3
 * to 6 and sometimes 7. CodeToolTip tags each error description with a byte whose bits follow the
 * same channel split, and its row lengths match the NUM_BITS_CODE counts.
 */
using System;
using System.Windows;

namespace USBDataViewer
{
    public static class CConst
    {
        /// <summary>
        /// точка отсчёта
        /// </summary>
        public static DateTime dtSpan { get; } = new DateTime(2000, 3, 1);
        /// <summary>
        /// Evaluates to 528. Like the counts below, it is a public static field rather than a
        /// const, so the value is read at run time and is not copied into other assemblies'
        /// compiled code.
        /// </summary>
        public static int DATA_LINE_LENGTH = (384 + 144);
        /// <summary>
        /// Flow has 6 channels while pressure and temperature have 7. In the scheme tables, channel
        /// 7 only ever gets pressure and temperature numbers, never a flow number, and CodeToolTip
        /// likewise lists pressure and temperature channels 1–7 but flow channels 1–6.
        /// </summary>
        public static int NUM_ENERGY_CHANNELS = 5;
        public static int NUM_SENSORS_FLOW = 6;
        public static int NUM_SENSORS_PRESSURE = 7;
        public static int NUM_SENSORS_TEMPER = 7;
        public static int NUM_REV_CHANNELS = 2;
        /// <summary>
        /// NUM_BITS_CODE1, NUM_BITS_CODE2 and NUM_BITS_CODE3 (32, 12 and 7) equal the lengths of
        /// the three CodeToolTip rows. If an entry is added to or removed from a row, the matching
        /// count no longer equals that row's length.
        /// </summary>
        public static int NUM_BITS_CODE1 = 32;
        public static int NUM_BITS_CODE2 = 12;
        public static int NUM_BITS_CODE3 = 7;
        /// <summary>
        /// The literal has 49 one-bits, so ANDing a 64-bit value with it keeps bits 0–48 and clears
        /// the top 15 bits.
        /// </summary>
        public const ulong MaskEnergy = 0b1_11111111_11111111_11111111_11111111_11111111_11111111;
        /// <summary>
        /// The literal has 46 one-bits, so ANDing keeps bits 0–45 and clears bits 46–63; this is
        /// three bits narrower than MaskEnergy.
        /// </summary>
        public const ulong MaskMass = 0b111111_11111111_11111111_11111111_11111111_11111111;

        /// <summary>
        /// The M suffix makes this a decimal, which holds the value exactly and keeps its
        /// three-place scale, so ToString gives "500000000000.000".
        /// </summary>
        public static readonly decimal LIMIT_ENERGY_GJ = 500000000000.000M;
        public const float LIMIT_MASS = 700000000000.0F;
        public const float LIMIT_VOLUME = 700000000000.0F;
        /// <summary>
        /// 3600000000 is greater than int.MaxValue (2147483647), so it needs the unsigned 32-bit
        /// type. It still fits below uint.MaxValue (4294967295).
        /// </summary>
        public const UInt32 LIMIT_TIME = 3600000000;

        /// <summary>
        /// One row of a scheme, giving four channel numbers in the order pressure, temperature,
        /// flow, energy. In the tables, 0 marks a quantity that the row has no channel for. For
        /// example, U3 of eMdnSystem1 adds the row (7, 0, 0, 0), which gives channel 7 a pressure
        /// number only.
        /// </summary>
        public class StructChanelMdn
        {
            public StructChanelMdn(short pressure, short temperature, short flow, short energy)
            {
                this.pressure = pressure;
                this.temperature = temperature;
                this.flow = flow;
                this.energy = energy;
            }
            public short pressure;
            public short temperature;
            public short flow;
            /// <summary>
            /// In the tables, the energy numbers line up with the Q subscripts in the formula text.
            /// Rows in eMdnSystem1 use 1 and 3 (Q₁, Q₃), and rows in eMdnSystem2 use 2 and 4 (Q₂,
            /// Q₄). For example, A1 of eMdnSystem1 puts 1 on channel 1 and 3 on channel 2, and its
            /// text defines Q₁ and Q₃.
            /// </summary>
            public short energy;
        }
        /// <summary>
        /// One selectable scheme. name is the short code, comment is a description that may span
        /// several lines, formulas holds the formula text, and chsMdn holds its channel rows. In
        /// every entry except the two U0 schemes, a \n separates the mass formulas from the energy
        /// formulas.
        /// </summary>
        public class StructMdn
        {
            public StructMdn(string name, string comment, string formulas, StructChanelMdn[] chsMdn)
            {
                this.name = name;
                this.comment = comment;
                this.formulas = formulas;
                // The array reference is stored as given, so later changes to the caller's array
                // show up in this object.
                this.chsMdn = chsMdn;
            }
            public string name;
            public string comment;
            public string formulas;
            /// <summary>
            /// Rows are listed in ascending channel order. An eMdnSystem1 scheme has two rows
            /// without channel 7 and three with it; an eMdnSystem2 scheme has four without it and
            /// five with it.
            /// </summary>
            public StructChanelMdn[] chsMdn;
        }
        #region MDN_System1
        /// <summary>
        /// This is a getter, not a field. Each read builds a new array with new entry objects, so a
        /// caller can change what it receives without affecting later reads, but the whole table is
        /// rebuilt on every access. Names are distinct within this table but repeat in eMdnSystem2
        /// (U0, A1, A5 and others), so a name identifies a scheme only together with its system.
        /// </summary>
        public static StructMdn[] eMdnSystem1
        { 
            get
            {
                // The rows here use only channels 1, 2 and 7. Flow numbers are 1 or 2 and energy
                // numbers are 0, 1 or 3. Channel 7 appears either as pressure only (U3) or as
                // pressure and temperature.
                return new StructMdn[] {
                new StructMdn("U0", "Счётчик воды",
                    "M₁ = V₁ ∙ ρ₁, M₂ = V₂ ∙ ρ₂", 
                    new StructChanelMdn[] {
                        new StructChanelMdn(1, 1, 1, 0),
                        new StructChanelMdn(2, 2, 2, 0) }),
                new StructMdn("U1", "Закрытая СТ с суммарной тепловой нагрузкой до 9 ГДж/ч", 
                    "M₁ = V₁ ∙ ρ₁\nQ₁ = M₁ ∙ (h₁ - h₂)", 
                    new StructChanelMdn[] {
                        new StructChanelMdn(1, 1, 1, 1),
                        new StructChanelMdn(2, 2, 2, 0) }),
                new StructMdn("U2", "Закрытая СТ с суммарной тепловой нагрузкой до 9 ГДж/ч", 
                    "M₂ = V₂ ∙ ρ₂\nQ₁ = M₂ ∙ (h₁ - h₂)", 
                    new StructChanelMdn[] {
                        new StructChanelMdn(1, 1, 1, 1),
                        new StructChanelMdn(2, 2, 2, 0) }),
                new StructMdn("U3", "Закрытая СТ с суммарной тепловой нагрузкой до 9 ГДж/ч", 
                    "M₁ = V₁ ∙ ρ₇\nQ₁ = M₁ ∙ (h₁ - h₂)",
                    new StructChanelMdn[] {
                        new StructChanelMdn(1, 1, 1, 1),
                        new StructChanelMdn(2, 2, 2, 0),
                        new StructChanelMdn(7, 0, 0, 0) }),
                new StructMdn("A1", "Открытая СТ\nили закрытая СТ с суммарной тепловой нагрузкой более 9 ГДж/ч", 
                    "M₁ = V₁ ∙ ρ₁, M₂ = V₂ ∙ ρ₂\nQ₁ = M₂ ∙ (h₁ - h₂) + (M₁ - M₂) ∙ (h₁ - h₇), Q₃ = M₂ ∙ (h₁ - h₂)",
                    new StructChanelMdn[] {
                        new StructChanelMdn(1, 1, 1, 1),
                        new StructChanelMdn(2, 2, 2, 3),
                        new StructChanelMdn(7, 7, 0, 0) }),
                new StructMdn("A2", "Теплоисточник с индивидуальной подпиткой", 
                    "M₁ = V₁ ∙ ρ₂, M₂ = V₂ ∙ ρ₇\nQ₁ = M₁ ∙ (h₁ - h₂) + M₂ ∙ (h₁ - h₇), Q₃ = M₁ ∙ (h₁ - h₂)",
                    new StructChanelMdn[] {
                        new StructChanelMdn(1, 1, 1, 1),
                        new StructChanelMdn(2, 2, 2, 3),
                        new StructChanelMdn(7, 7, 0, 0) }),
                new StructMdn("A3", "ГВС потребителей без циркуляционной линии при зависимой схеме присоединения", 
                    "M₁ = V₁ ∙ ρ₁\nQ₁ = M₁ ∙ (h₁ - h₇)", 
                    new StructChanelMdn[] {
                        new StructChanelMdn(1, 1, 1, 1),
                        new StructChanelMdn(2, 2, 2, 0),
                        new StructChanelMdn(7, 7, 0, 0) }),
                new StructMdn("A4", "Теплоисточник с индивидуальной подпиткой",
                    "M₁ = V₁ ∙ ρ₁, M₂ = V₂ ∙ ρ₂\nQ₁ = M₂ ∙ (h₁ - h₂) + (M₁ - M₂) ∙ (h₁ - h₇), Q₃ = M₂ ∙ (h₁ - h₂)", 
                    new StructChanelMdn[] {
                        new StructChanelMdn(1, 1, 1, 1),
                        new StructChanelMdn(2, 2, 2, 3),
                        new StructChanelMdn(7, 7, 0, 0) }),
                new StructMdn("A5", "Открытая СТ\nили закрытая СТ с суммарной тепловой нагрузкой более 9 ГДж/ч\nили ГВС потребителей с циркуляционной линией при зависимой (независимой) схеме присоединения", 
                    "M₁ = V₁ ∙ ρ₁, M₂ = V₂ ∙ ρ₂\nQ₁ = M₁ ∙ (h₁ - h₇) - M₂ ∙ (h₂ - h₇), Q₃ = M₁ ∙ (h₁ - h₇)", 
                    new StructChanelMdn[] {
                        new StructChanelMdn(1, 1, 1, 1),
                        new StructChanelMdn(2, 2, 2, 3),
                        new StructChanelMdn(7, 7, 0, 0) }),
                new StructMdn("A7", "Закрытая СТ с суммарной тепловой нагрузкой до 9 ГДж/ч (соотв. ТКП 411-2012, устарел)",
                    "M₁ = V₁ ∙ ρ₁, M₂ = V₂ ∙ ρ₂\nQ₁ = M₁ ∙ (h₁ - h₂) + M₂ ∙ (h₂ - h₇), Q₃ = M₁ ∙ (h₁ - h₂)",
                    new StructChanelMdn[] {
                        new StructChanelMdn(1, 1, 1, 1),
                        new StructChanelMdn(2, 2, 2, 3),
                        new StructChanelMdn(7, 7, 0, 0) }),
                new StructMdn("A10", "Закрытая СТ с суммарной тепловой нагрузкой до 9 ГДж/ч (соотв. ТКП 411-2012, устарел)", 
                    "M₁ = V₁ ∙ ρ₂, M₂ = V₂ ∙ ρ₂\nQ₁ = M₁ ∙ (h₁ - h₂) + M₂ ∙ (h₁ - h₇), Q₃ = M₁ ∙ (h₁ - h₂)", 
                    new StructChanelMdn[] {
                        new StructChanelMdn(1, 1, 1, 1),
                        new StructChanelMdn(2, 2, 2, 3),
                        new StructChanelMdn(7, 7, 0, 0) }),
                new StructMdn("A11", "Теплоисточник",
                    "M₁ = V₁ ∙ ρ₁\nQ₁ = M₁ ∙ h₁", 
                    new StructChanelMdn[] {
                        new StructChanelMdn(1, 1, 1, 1),
                        new StructChanelMdn(2, 2, 2, 0) }),
                new StructMdn("A12", "Теплоисточник",
                    "M₁ = V₁ ∙ ρ₁\nQ₁ = M₁ ∙ h₇", 
                    new StructChanelMdn[] {
                        new StructChanelMdn(1, 1, 1, 1),
                        new StructChanelMdn(2, 2, 2, 0),
                        new StructChanelMdn(7, 7, 0, 0) }),
                new StructMdn("A13", "Открытая СТ\nили закрытая СТ с суммарной тепловой нагрузкой более 9 ГДж/ч",
                    "M₁ = V₁ ∙ ρ₁, M₂ = V₂ ∙ ρ₂\nQ₁ = M₁ ∙ (h₁ - h₂) + (M₁ - M₂) ∙ (h₂ - h₇), Q₃ = M₁ ∙ (h₁ - h₂)", 
                    new StructChanelMdn[] {
                        new StructChanelMdn(1, 1, 1, 1),
                        new StructChanelMdn(2, 2, 2, 3),
                        new StructChanelMdn(7, 7, 0, 0) })
            };}
        }
        #endregion
        #region MDN_System2
        /// <summary>
        /// This getter rebuilds its table on every read, just as eMdnSystem1 does. Its schemes use
        /// channels 3–6 and, in some, channel 7. Channel 6 has a flow number only in U0, and the
        /// energy numbers used are 0, 2 and 4.
        /// </summary>
        public static StructMdn[] eMdnSystem2
        {
            get
            {
                // As an example of the channel-to-formula match, U4 gives channel 3 energy number
                // 2 and channel 4 energy number 4, and its formula text defines Q₂ and Q₄.
                return new StructMdn[] {
                new StructMdn("U0", "Счётчик воды", 
                    "M₃ = V₃ ∙ ρ₃, M₄ = V₄ ∙ ρ₄, M₅ = V₅ ∙ ρ₅, M₆ = V₆ ∙ ρ₆",
                    new StructChanelMdn[] {
                        new StructChanelMdn(3, 3, 3, 0),
                        new StructChanelMdn(4, 4, 4, 0),
                        new StructChanelMdn(5, 5, 5, 0),
                        new StructChanelMdn(6, 6, 6, 0) }),
                new StructMdn("U1", "Закрытая СТ с суммарной тепловой нагрузкой до 9 ГДж/ч", 
                    "M₃ = V₃ ∙ ρ₃\nQ₂ = M₃ ∙ (h₃ - h₄)",
                    new StructChanelMdn[] {
                        new StructChanelMdn(3, 3, 3, 2),
                        new StructChanelMdn(4, 4, 4, 0),
                        new StructChanelMdn(5, 5, 5, 0),
                        new StructChanelMdn(6, 6, 0, 0) }),
                new StructMdn("U2", "Закрытая СТ с суммарной тепловой нагрузкой до 9 ГДж/ч", 
                    "M₄ = V₄ ∙ ρ₄\nQ₂ = M₄ ∙ (h₃ - h₄)", 
                    new StructChanelMdn[] {
                        new StructChanelMdn(3, 3, 3, 2),
                        new StructChanelMdn(4, 4, 4, 0),
                        new StructChanelMdn(5, 5, 5, 0),
                        new StructChanelMdn(6, 6, 0, 0) }),
                new StructMdn("U4", "Две закрытые СТ с суммарной тепловой нагрузкой до 9 ГДж/ч каждая", 
                    "M₃ = V₃ ∙ ρ₃, M₅ = V₅ ∙ ρ₅\nQ₂ = M₃ ∙ (h₃ - h₄), Q₄ = M₅ ∙ (h₅ - h₆)",
                    new StructChanelMdn[] {
                        new StructChanelMdn(3, 3, 3, 2),
                        new StructChanelMdn(4, 4, 4, 4),
                        new StructChanelMdn(5, 5, 5, 0),
                        new StructChanelMdn(6, 6, 0, 0) }),
                new StructMdn("U5", "Две закрытые СТ с суммарной тепловой нагрузкой до 9 ГДж/ч каждая", 
                    "M₄ = V₄ ∙ ρ₄, M₅ = V₅ ∙ ρ₅\nQ₂ = M₄ ∙ (h₃ - h₄), Q₄ = M₅ ∙ (h₅ - h₆)",
                    new StructChanelMdn[] {
                        new StructChanelMdn(3, 3, 3, 2),
                        new StructChanelMdn(4, 4, 4, 4),
                        new StructChanelMdn(5, 5, 5, 0),
                        new StructChanelMdn(6, 6, 0, 0) }),
                new StructMdn("A1", "Открытая СТ\nили закрытая СТ с суммарной тепловой нагрузкой более 9 ГДж/ч", 
                    "M₃ = V₃ ∙ ρ₃, M₄ = V₄ ∙ ρ₄\nQ₂ = M₄ ∙ (h₃ - h₄) + (M₃ - M₄) ∙ (h₃ - h₇), Q₄ = M₄ ∙ (h₃ - h₄)",
                    new StructChanelMdn[] {
                        new StructChanelMdn(3, 3, 3, 2),
                        new StructChanelMdn(4, 4, 4, 4),
                        new StructChanelMdn(5, 5, 5, 0),
                        new StructChanelMdn(6, 6, 0, 0),
                        new StructChanelMdn(7, 7, 0, 0) }),
                new StructMdn("A5", "Открытая СТ\nили закрытая СТ с суммарной тепловой нагрузкой более 9 ГДж/ч\nили ГВС потребителей с циркуляционной линией при зависимой (независимой) схеме присоединения",
                    "M₃ = V₃ ∙ ρ₃, M₄ = V₄ ∙ ρ₄\nQ₂ = M₃ ∙ (h₃ - h₇) - M₄ ∙ (h₄ - h₇), Q₄ = M₃ ∙ (h₃ - h₇)", 
                    new StructChanelMdn[] {
                        new StructChanelMdn(3, 3, 3, 2),
                        new StructChanelMdn(4, 4, 4, 4),
                        new StructChanelMdn(5, 5, 5, 0),
                        new StructChanelMdn(6, 6, 0, 0),
                        new StructChanelMdn(7, 7, 0, 0) }),
                new StructMdn("A6", "Теплоисточник с индивидуальной подпиткой", 
                    "M₃ = V₃ ∙ ρ₃, M₄ = V₄ ∙ ρ₄, M₅ = V₅ ∙ ρ₅\nQ₂ = M₃ ∙ h₃ - M₄ ∙ h₄ - M₅ ∙ h₅", 
                    new StructChanelMdn[] {
                        new StructChanelMdn(3, 3, 3, 2),
                        new StructChanelMdn(4, 4, 4, 4),
                        new StructChanelMdn(5, 5, 5, 0),
                        new StructChanelMdn(6, 6, 0, 0) }),
                new StructMdn("A8", "Теплоисточник с индивидуальной подпиткой и макс. удельным отпуском тепловой энергии менее 50 ГДж/ч", 
                    "M₃ = V₃ ∙ ρ₃, M₅ = V₅ ∙ ρ₅\nQ₂ = M₃ ∙ (h₃ - h₄) + M₅ ∙ (h₅ - h₇), Q₄ = M₃ ∙ (h₃ - h₄)",
                    new StructChanelMdn[] {
                        new StructChanelMdn(3, 3, 3, 2),
                        new StructChanelMdn(4, 4, 4, 4),
                        new StructChanelMdn(5, 5, 5, 0),
                        new StructChanelMdn(6, 6, 0, 0),
                        new StructChanelMdn(7, 7, 0, 0) }),
                new StructMdn("A9", "Теплоисточник с индивидуальной подпиткой",
                    "M₃ = V₃ ∙ ρ₃, M₄ = V₄ ∙ ρ₄, M₅ = V₅ ∙ ρ₅\nQ₂ = M₃ ∙ h₃ - M₄ ∙ h₄ - M₅ ∙ h₇",
                    new StructChanelMdn[] {
                        new StructChanelMdn(3, 3, 3, 2),
                        new StructChanelMdn(4, 4, 4, 0),
                        new StructChanelMdn(5, 5, 5, 0),
                        new StructChanelMdn(6, 6, 0, 0),
                        new StructChanelMdn(7, 7, 0, 0) }),
                new StructMdn("A11", "Теплоисточник",
                    "M₃ = V₃ ∙ ρ₃\nQ₂ = M₃ ∙ h₃",
                    new StructChanelMdn[] {
                        new StructChanelMdn(3, 3, 3, 2),
                        new StructChanelMdn(4, 4, 4, 0),
                        new StructChanelMdn(5, 5, 5, 0),
                        new StructChanelMdn(6, 6, 0, 0) }),
                new StructMdn("A12", "Теплоисточник", 
                    "M₃ = V₃ ∙ ρ₃\nQ₂ = M₃ ∙ h₇", 
                    new StructChanelMdn[] {
                        new StructChanelMdn(3, 3, 3, 2), 
                        new StructChanelMdn(4, 4, 4, 0), 
                        new StructChanelMdn(5, 5, 5, 0), 
                        new StructChanelMdn(6, 6, 0, 0), 
                        new StructChanelMdn(7, 7, 0, 0) }),
                new StructMdn("A13", "Открытая СТ\nили закрытая СТ с суммарной тепловой нагрузкой более 9 ГДж/ч", 
                    "M₃ = V₃ ∙ ρ₃, M₄ = V₄ ∙ ρ₄\nQ₂ = M₃ ∙ (h₃ - h₄) + (M₃ - M₄) ∙ (h₄ - h₇), Q₄ = M₃ ∙ (h₃ - h₄)",
                    new StructChanelMdn[] {
                        new StructChanelMdn(3, 3, 3, 2), 
                        new StructChanelMdn(4, 4, 4, 4), 
                        new StructChanelMdn(5, 5, 5, 0), 
                        new StructChanelMdn(6, 6, 0, 0), 
                        new StructChanelMdn(7, 7, 0, 0) }),
                new StructMdn("A14", "Открытая СТ и закрытая СТ с тепловой нагрузкой до 9 ГДж/ч\nили закрытая СТ с суммарной тепловой нагрузкой более 9 ГДж/ч и закрытая СТ с тепловой нагрузкой до 9 ГДж/ч\nили ГВС потребителей с циркуляционной линией при зависимой (независимой) схеме присоединения и закрытыя СТ с тепловой нагрузкой до 9 ГДж/ч",
                    "M₃ = V₃ ∙ ρ₃, M₄ = V₄ ∙ ρ₄, M₅ = V₅ ∙ ρ₅\nQ₂ = M₃ ∙ (h₃ - h₇) - M₄ ∙ (h₄ - h₇), Q₄ = M₅ ∙ (h₅ - h₆)",
                    new StructChanelMdn[] {
                        new StructChanelMdn(3, 3, 3, 2),
                        new StructChanelMdn(4, 4, 4, 4),
                        new StructChanelMdn(5, 5, 5, 0),
                        new StructChanelMdn(6, 6, 0, 0),
                        new StructChanelMdn(7, 7, 0, 0) }),
                new StructMdn("A15", "Теплоисточник с индивидуальной подпиткой и макс. удельным отпуском тепловой энергии менее 50 ГДж/ч\nили ГВС потребителей (ЦТП, ИТП) при независимой схеме присоединения и нагрузке более 9 ГДж/ч",
                    "M₄ = V₄ ∙ ρ₄, M₅ = V₅ ∙ ρ₅\nQ₂ = M₄ ∙ (h₃ - h₄) + M₅ ∙ (h₃ - h₇), Q₄ = M₄ ∙ (h₃ - h₄)",
                    new StructChanelMdn[] {
                        new StructChanelMdn(3, 3, 3, 2),
                        new StructChanelMdn(4, 4, 4, 4),
                        new StructChanelMdn(5, 5, 5, 0),
                        new StructChanelMdn(6, 6, 0, 0),
                        new StructChanelMdn(7, 7, 0, 0) }),
            };}
        }
        #endregion
        /// <summary>
        /// Pairs an error description with bySystems, a byte that marks which measuring systems the
        /// description concerns.
        /// </summary>
        public class StructCodeErr
        {
            public StructCodeErr(byte bySystems, string sErrDescription)
            {
                this.bySystems = bySystems;
                this.sErrDescription = sErrDescription;
            }
            /// <summary>
            /// The values follow the channel split of the scheme tables. Channels 1–2 and Q₁ carry
            /// 0b001, channels 3–6 and Q₂ carry 0b010, and channel 7, which both tables use,
            /// carries 0b011. So testing a value with &amp; against 0b001 or 0b010 selects the
            /// entries for one system; no entry sets 0b100.
            /// </summary>
            public byte bySystems;
            public string sErrDescription;
        }
        /// <summary>
        /// The three rows have 32, 12 and 7 entries. In the first row, temperature channels 1–7 sit
        /// at indices 0–6, pressure channels 1–7 at 7–13, then three flow conditions per channel
        /// 1–6 (КЗ, over-limit, low). Flow channel n therefore starts at index 14 + 3·(n − 1); for
        /// example, channel 3 starts at 20. The second row has reverse flow for channels 1–6 at
        /// indices 0–5 and dry pipe at 6–11. The third row has temperature differences at 0–2, mass
        /// differences at 3–4, and negative Q₁ and Q₂ at 5–6.
        /// </summary>
        public static StructCodeErr[][] CodeToolTip = new StructCodeErr[][] { 
            new StructCodeErr[] 
            { 
                 new StructCodeErr(0b001, "КЗ канала 1 температуры"), 
                 new StructCodeErr(0b001, "КЗ канала 2 температуры"), 
                 new StructCodeErr(0b010, "КЗ канала 3 температуры"), 
                 new StructCodeErr(0b010, "КЗ канала 4 температуры"), 
                 new StructCodeErr(0b010, "КЗ канала 5 температуры"), 
                 new StructCodeErr(0b010, "КЗ канала 6 температуры"), 
                 new StructCodeErr(0b011, "КЗ канала 7 температуры"),

                 new StructCodeErr(0b001, "КЗ канала 1 давления"), 
                 new StructCodeErr(0b001, "КЗ канала 2 давления"), 
                 new StructCodeErr(0b010, "КЗ канала 3 давления"), 
                 new StructCodeErr(0b010, "КЗ канала 4 давления"), 
                 new StructCodeErr(0b010, "КЗ канала 5 давления"), 
                 new StructCodeErr(0b010, "КЗ канала 6 давления"), 
                 new StructCodeErr(0b011, "КЗ канала 7 давления"),

                 new StructCodeErr(0b001, "КЗ канала 1 расхода"), 
                 new StructCodeErr(0b001, "Превышение расхода канала 1"), 
                 new StructCodeErr(0b001, "Низкий расход канала 1"), 
                 new StructCodeErr(0b001, "КЗ канала 2 расхода"), 
                 new StructCodeErr(0b001, "Превышение расхода канала 2"), 
                 new StructCodeErr(0b001, "Низкий расход канала 2"), 
                 new StructCodeErr(0b010, "КЗ канала 3 расхода"), 
                 new StructCodeErr(0b010, "Превышение расхода канала 3"), 
                 new StructCodeErr(0b010, "Низкий расход канала 3"), 
                 new StructCodeErr(0b010, "КЗ канала 4 расхода"), 
                 new StructCodeErr(0b010, "Превышение расхода канала 4"), 
                 new StructCodeErr(0b010, "Низкий расход канала 4"), 
                 new StructCodeErr(0b010, "КЗ канала 5 расхода"), 
                 new StructCodeErr(0b010, "Превышение расхода канала 5"), 
                 new StructCodeErr(0b010, "Низкий расход канала 5"), 
                 new StructCodeErr(0b010, "КЗ канала 6 расхода"), 
                 new StructCodeErr(0b010, "Превышение расхода канала 6"), 
                 new StructCodeErr(0b010, "Низкий расход канала 6")
            },
            new StructCodeErr[]
            {
                 new StructCodeErr(0b001, "Реверсивный расход канала 1"), 
                 new StructCodeErr(0b001, "Реверсивный расход канала 2"), 
                 new StructCodeErr(0b010, "Реверсивный расход канала 3"), 
                 new StructCodeErr(0b010, "Реверсивный расход канала 4"), 
                 new StructCodeErr(0b010, "Реверсивный расход канала 5"), 
                 new StructCodeErr(0b010, "Реверсивный расход канала 6"),

                 new StructCodeErr(0b001, "«Сухая» труба канала 1"), 
                 new StructCodeErr(0b001, "«Сухая» труба канала 2"), 
                 new StructCodeErr(0b010, "«Сухая» труба канала 3"), 
                 new StructCodeErr(0b010, "«Сухая» труба канала 4"), 
                 new StructCodeErr(0b010, "«Сухая» труба канала 5"), 
                 new StructCodeErr(0b010, "«Сухая» труба канала 6")
            },
            new StructCodeErr[]
            {
                 new StructCodeErr(0b001, "Низкая разность температур каналов 1 и 2"), 
                 new StructCodeErr(0b010, "Низкая разность температур каналов 3 и 4"), 
                 new StructCodeErr(0b010, "Низкая разность температур каналов 5 и 6"),
                 new StructCodeErr(0b001, "Высокая разность масс каналов 1 и 2"),
                 new StructCodeErr(0b010, "Высокая разность масс каналов 3 и 4"),
                 new StructCodeErr(0b001, "Отрицательная энергия Q₁"),
                 new StructCodeErr(0b010, "Отрицательная энергия Q₂")
            }
        };
    }
}
