namespace USBDataViewer
{
    /// <summary>
    /// Настройки экспорта ведомости
    /// </summary>
    public class CStnsExport
    {
        public string sAddress { get; set; } = "";
        /// <summary>
        /// 0 - система 1, 1 - система 2
        /// </summary>
        public int iSystem { get; set; }
        public bool IsHourly { get; set; }
        /// <summary>
        /// Индекс в CGlobal.eUnitFlow: 0 - объём, 1 - масса
        /// </summary>
        public int iUnitFlow { get; set; }
        public int iUnitPressure { get; set; }
        public int iUnitEnergy { get; set; }
    }
}
