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
        public static int diameterFlowMeter { get; } = 300;//размерность - 2 байт ushort. 6 массивов по 2 байта

        /// <summary>
        /// Адрес количественных значений(номер блока с часовыми показаниями, количество записей)
        /// </summary>
        public static int numRecord { get; } = 0;

        //**************************************Offset of: configuration**********************************

        public static int factoryNumber { get; } = 4;//размерность - 4 байт uint
        public static int sbrNumber { get; } = 8;//размерность - 4 байт int
        /// <summary>
        /// Индекс в CGlobal.eNameDevice
        /// </summary>
        public static int nameDevice { get; } = 12;//размерность - 1 байт byte
        /// <summary>
        /// Версия ПО, умноженная на 100: 325 - версия 3.25
        /// </summary>
        public static int verFirmware { get; } = 14;//размерность - 2 байт ushort
        public static int unitEnergy { get; } = 16;//размерность - 1 байт byte
        public static int unitPressure { get; } = 17;//размерность - 1 байт byte
        public static int typeCoolant { get; } = 18;//размерность - 1 байт byte
        public static int mdnSystem { get; } = 20;//размерность - 1 байт byte. 2 массива по 1 байту
        public static int algSystem { get; } = 22;//размерность - 1 байт byte. 2 массива по 1 байту
        public static int verModBus { get; } = 24;//размерность - 1 байт byte
        /// <summary>
        /// Протокол, сетевой адрес, скорость, паритет; UART4 следует сразу за UART1
        /// </summary>
        public static int uart1 { get; } = 32;//размерность - 1 байт byte. 4 массива по 1 байту
        public static int uart4 { get; } = 36;//размерность - 1 байт byte. 4 массива по 1 байту
        public static int shortCircuitMonitor { get; } = 40;//размерность - 1 байт byte
        public static int rev1 { get; } = 41;//размерность - 1 байт byte
        public static int rev2 { get; } = 42;//размерность - 1 байт byte
        public static int maxDiffMassCh12 { get; } = 44;//размерность - 4 байт float
        public static int maxDiffMassCh34 { get; } = 48;//размерность - 4 байт float
        public static int minDiffTemper { get; } = 52;//размерность - 4 байт float. 3 массива по 4 байта
        public static int constCoolWtr { get; } = 64;//размерность - 4 байт float
        public static int uConstCoolWtr { get; } = 68;//размерность - 4 байт uint
        public static int uConstCoolWtrSummer { get; } = 72;//размерность - 4 байт uint
        /// <summary>
        /// День и месяц начала, день и месяц конца зимнего периода
        /// </summary>
        public static int winterPeriod { get; } = 76;//размерность - 1 байт byte. 4 массива по 1 байту
        public static int enableFlowChs { get; } = 80;//размерность - 1 байт byte. 6 массивов по 1 байту
        public static int filterFlowChs { get; } = 86;//размерность - 1 байт byte. 6 массивов по 1 байту
        public static int unitFlowChs { get; } = 92;//размерность - 1 байт byte. 6 массивов по 1 байту
        public static int pulseWeightFlowChs { get; } = 100;//размерность - 4 байт float. 6 массивов по 4 байта
        public static int maxFlowChs { get; } = 124;//размерность - 4 байт float. 6 массивов по 4 байта
        public static int minFlowChs { get; } = 148;//размерность - 4 байт float. 6 массивов по 4 байта
        public static int enablePressureChs { get; } = 172;//размерность - 1 байт byte. 7 массивов по 1 байту
        public static int outPressureChs { get; } = 179;//размерность - 1 байт byte. 7 массивов по 1 байту
        public static int maxPressureChs { get; } = 188;//размерность - 4 байт float. 7 массивов по 4 байта
        public static int enthalpyPressureChs { get; } = 216;//размерность - 4 байт float. 7 массивов по 4 байта
        public static int enableTemperChs { get; } = 244;//размерность - 1 байт byte. 7 массивов по 1 байту
        public static int typeTemperChs { get; } = 251;//размерность - 1 байт byte. 7 массивов по 1 байту
        public static int agreedFlow { get; } = 320;//размерность - 4 байт float. 6 массивов по 4 байта
        public static int agreedPressure { get; } = 344;//размерность - 4 байт float. 7 массивов по 4 байта
        public static int agreedTemper { get; } = 372;//размерность - 4 байт float. 7 массивов по 4 байта
        public static int agreedEnergy { get; } = 400;//размерность - 4 байт float. 3 массива по 4 байта
        /// <summary>
        /// Реакции на нештатные ситуации: индексы в CGlobal.eReaction
        /// </summary>
        public static int rtnShortCircuitFlowChs { get; } = 420;//размерность - 1 байт byte. 6 массивов по 1 байту
        public static int rtnZeroConsumptionFlowChs { get; } = 426;//размерность - 1 байт byte. 6 массивов по 1 байту
        public static int rtnLowConsumptionFlowChs { get; } = 432;//размерность - 1 байт byte. 6 массивов по 1 байту
        public static int rtnExcessConsumptionFlowChs { get; } = 438;//размерность - 1 байт byte. 6 массивов по 1 байту
        public static int rtnRevConsumptionFlowChs { get; } = 444;//размерность - 1 байт byte. 6 массивов по 1 байту
        public static int rtnShortCircuitPressureChs { get; } = 450;//размерность - 1 байт byte. 7 массивов по 1 байту
        public static int rtnExcessPressureChs { get; } = 457;//размерность - 1 байт byte. 7 массивов по 1 байту
        public static int rtnShortCircuitTemperChs { get; } = 464;//размерность - 1 байт byte. 7 массивов по 1 байту
        public static int rtnLowDiffTemper { get; } = 471;//размерность - 1 байт byte. 3 массива по 1 байту
        public static int rtnChannelFault { get; } = 474;//размерность - 1 байт byte. 3 массива по 1 байту
        public static int rtnNegativeEnergy { get; } = 477;//размерность - 1 байт byte. 3 массива по 1 байту

        //************************************************************************************************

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
