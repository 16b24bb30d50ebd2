namespace USBDataViewer
{
    /// <summary>
    /// Byte offsets within one record; each reader must use the width stated beside it.
    /// </summary>
    public static class DataAdress
    {
        /// <summary>
        /// Смещение внутри файла к началу блока с часовыми показаниями
        /// </summary>
        public static int HourlyOffset { get; } = 1056;
        /// <summary>
        /// Смещение внутри файла до блока с суточными показаниями
        /// </summary>
        public static int DaylyOffset { get; } = 1081872;
        /// <summary>
        /// Внутренний диаметр преобразователей расхода (мм)
        /// </summary>
        public static int diameterFlowMeter { get; } = 300;

        /// <summary>
        /// Адрес количественных значений(номер блока с часовыми показаниями, количество записей)
        /// </summary>
        public static int numRecord { get; } = 0;

        //**************************************Offset of: total values*********************************

        public static int totalEnergy { get; } = 8;//размерность - 8 байт unsigned __int64
        /// <summary>
        /// Energy occupies 8 to 47, which gives five 8-byte channels before this offset.
        /// </summary>
        public static int totalVolume { get; } = 48;//размерность - 8 байт unsigned __int64
        public static int totalReversVolume { get; } = 96;//размерность - 8 байт unsigned __int64
        /// <summary>
        /// Reverse volume spans 96 to 111, so there are two 8-byte channels.
        /// </summary>
        public static int totalMass { get; } = 112;//размерность - 8 байт unsigned __int64
        /// <summary>
        /// Mass spans 112 to 159, which gives six channels.
        /// </summary>
        public static int totalReversMass { get; } = 160;//размерность - 8 байт unsigned __int64

        //************************************************************************************************

        /// <summary>
        /// Адрес времени часовой записи(относительно начала блока часовых значений)
        /// </summary>
        public static int time { get; } = 176;//размерность - 4 байт int

        /// <summary> 
        /// Адрес суммарного счетного времени. Применяется только для наработки при включенном питании
        /// </summary>
        public static int tsTotalTurnOnTime { get; } = 180;//размерность - 4 байт int

        /// <summary>
        /// Адрес суммарного счетного времени наработки системы. Применяется при включенном питании. Особенности: если в одной из систем время наработки достигло своего 
        /// максимального значения = 1000 ч, при этом во второй системе не достигнут - в первой наработка сбрасывается
        /// </summary>
        public static int tsTotalTurnOnTimeSystem { get; } = 184;//размерность - 8 байт TimeSpan. 2 массива по 4 байта

        /// <summary>
        /// Адрес суммарного счетного времени простоя. Начинает считаться только тогда, когда наработка = 0
        /// </summary>
        public static int tsTotalErrorTime { get; } = 192;//размерность - 4 байт int

        //**************************************Offset of: hourly values*********************************

        public static int sumTemperHour { get; } = 204;//размерность - 4 байт float
        public static int countTemperHour { get; } = 364;//размерность - 2 байт ushort
        /// <summary>
        /// Pressure sums run from 232 to 259, which is seven floats.
        /// </summary>
        public static int avgPressureHour { get; } = 232;//размерность - 4 байт float
        public static int countPressureHour { get; } = 378;//размерность - 2 байт ushort

        /// <summary>
        /// Weighted sums run from 260 to 283, six floats, one per flow channel.
        /// </summary>
        public static int wghtTemperHour { get; } = 260;//размерность - 4 байт float

        //************************************************************************************************

        //**************************************Offset of: daily values*********************************

        public static int sumTemperDay { get; } = 284;//размерность - 4 байт float
        public static int countTemperDay { get; } = 392;//размерность - 2 байт ushort
        public static int avgPressureDay { get; } = 312;//размерность - 4 байт float
        public static int countPressureDay { get; } = 406;//размерность - 2 байт ushort

        public static int wghtTemperDay { get; } = 340;//размерность - 4 байт float

        //************************************************************************************************

        //**************************************Offset of: CODE-errors************************************

        public static int code1ErrHour { get; } = 196;//размерность - 4 байт int
        public static int code1ErrDay { get; } = 200;//размерность - 4 байт int
        /// <summary>
        /// A 2-byte field; CodeError copies NUM_BITS_CODE2 / 8 + 1 bytes from here.
        /// </summary>
        public static int code2ErrHour { get; } = 522;//размерность - 2 байт int
        public static int code2ErrDay { get; } = 524;//размерность - 2 байт int
        /// <summary>
        /// The hourly and daily byte codes are adjacent single bytes.
        /// </summary>
        public static int code3ErrHour { get; } = 526;//размерность - 1 байт int. 1 массива
        public static int code3ErrDay { get; } = 527;//размерность - 1 байт int. 1 массива

        //************************************************************************************************

        //**************************************Offset of: time---------***********************************

        public static int timeLowDiffTemper { get; } = 420;//размерность - 2 байт ushort. 3 массива по 2 байта
        /// <summary>
        /// Each duration block starts right after the previous one: 420 plus 3 × 2 gives 426.
        /// </summary>
        public static int timeOverDiffMass { get; } = 426;//размерность - 2 байт ushort. 2 массива по 2 байта
        public static int timeNegativeEnergy { get; } = 430;//размерность - 2 байт ushort. 2 массива по 2 байта
        public static int timeLowFlowChs { get; } = 434;//размерность - 2 байт ushort. 6 массива по 2 байта
        public static int timeOverFlowChs { get; } = 446;//размерность - 2 байт ushort. 6 массивов по 2 байта
        public static int timeErrTemperChs { get; } = 458;//размерность - 2 байт ushort. 7 массив по 2 байта
        /// <summary>
        /// Seven pressure entries, 472 to 485.
        /// </summary>
        public static int timeErrPressureChs { get; } = 472;//размерность - 2 байт ushort. 7 массива по 2 байта
        public static int timeErrFlowChs { get; } = 486;//размерность - 2 байт ushort. 6 массива по 2 байта
        public static int timeRevFlowChs { get; } = 498;//размерность - 2 байт ushort. 6 массива по 2 байта
        public static int timeZeroFlowChs { get; } = 510;//размерность - 2 байт ushort. 6 массива по 2 байта

        //************************************************************************************************
    }
}
