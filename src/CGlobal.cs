/*
 * Shared helpers: option lists for device settings, numeric format strings chosen by the selected
 * unit, message-box shortcuts, and date labels for hourly and daily intervals. GetUnitEnergy and
 * GetUnitPressure are delegates that some other part of the program must assign before the
 * matching format method is called without an argument.
 */
using System;
using System.Windows;

namespace USBDataViewer
{
    public static class CGlobal
    {
        /// <summary>
        /// These delegates are null until assigned, and they are invoked without a null check.
        /// </summary>
        public static Func<int> GetSystem;
        public static Func<int> GetUnitEnergy;
        public static Func<int> GetUnitPressure;
        public static bool IS_DEBUG { get; } = false;
        public static readonly string[] eManufacturer = { "ООО\"Jallavo\"", "ПК\"Северприбор\"" };
        public static readonly string[] eNameDevice = { "Теплосчётчик и счётчик воды СКМ-2", "Теплосчётчик ТСВ-1" };
        public static readonly string[] eProtocol = { "MBus", "ModBus RTU", "ModBus TCP" };
        public static readonly uint[] eBaudRate = { 600, 1200, 2400, 4800, 9600, 19200, 57600, 115200 };
        public static readonly string[] eParity = { "Нет", "Четный", "Нечетный" };
        public static readonly string[] eUnitEnergy = { "ГДж", "МВт∙ч", "ГКал" };
        public static readonly string[] eUnitFlow = { "м³", " т"};
        public static readonly string[] eUnitPressure = { "кПа", "кгс/см²" };
        public static readonly string[] eOutSensorPressure = { "4-20 мА", "0-20 мА", "0-5 мА" };
        public static readonly string[] eTypeSensorTemper = { "Pt500", "500П", "Pt100", "100П" };
        public static readonly string[] eTypeCoolant = { "Вода", "Этл.гликоль 20", "Этл.гликоль 36", "Этл.гликоль 54" };
        public static readonly string[] eREV = { "Нет", "G1", "G2", "G3", "G4", "G5", "G6" };
        public static readonly string[] eOnOff = { "Откл", "Вкл" };
        public static readonly string[] eNoYes = { "Нет", "Да" };
        public static readonly string[] eReaction = { "Нет", "Договорное значение", "Останов счёта" };

        public static readonly int[] eDiameterFlowMeter = { 15, 20, 25, 32, 40, 50, 65, 80, 100, 125, 150, 200, 250, 300, 350, 400, 450, 500, 600, 700, 800, 900, 1000, 1200, 1400, 1600, 1800, 2000 };
        /// <summary>
        /// Both branches return "F3", so the unit argument never changes the result.
        /// </summary>
        public static string StringFormatFlow(int iUnit)
        {
            switch (iUnit)
            {
                case 0: return "F3";
                default: return "F3";
            }
        }
        /// <summary>
        /// Unit 0 gets one decimal place and any other unit gets three. With no argument,
        /// GetUnitPressure supplies the unit; for example, unit 1 formats 1.5 as "1.500".
        /// </summary>
        public static string StringFormatPressure(int? iUnit = null)
        {
            if (iUnit == null) iUnit = GetUnitPressure();
            switch (iUnit)
            {
                case 0: return "F1";
                default: return "F3";
            }
        }
        public static string StringFormatTemper()
        {
            return "F2";
        }
        /// <summary>
        /// Unit 0 gives four decimal places and any other unit gives five; when no argument is
        /// passed, GetUnitEnergy decides.
        /// </summary>
        public static string StringFormatEnergy(int? iUnit = null)
        {
            if (iUnit == null) iUnit = GetUnitEnergy();
            switch (iUnit)
            {
                case 0: return "F4";
                default: return "F5";
            }
        }
        public static void InfoMessageBox(string message)
        {
            _ = MessageBox.Show(message, "Информация", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
        public static void ErrorMessageBox(string message)
        {
            _ = MessageBox.Show(message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
        /// <summary>
        /// Labels the hour that ends at dt. A dt at 14:00 gives "13:00 - 14:00" followed by the
        /// date. The date is taken from the start time, so at midnight the previous day's date is
        /// shown.
        /// </summary>
        public static string HourlyDateConverter(in DateTime dt)
        {
            return string.Format("{0:HH:mm} - {1:HH:mm} {0:dd.MM.yyyy}г.",
                dt - (new TimeSpan(1, 0, 0)), // -1h
                dt);
        }
        public static string DaylyDateConverter(in DateTime value)
        {
            DateTime dt = value;
            // A value exactly at midnight counts as the end of the previous day and prints that
            // day's date. Any later time keeps its own date.
            if (dt == dt.Date) dt -= (new TimeSpan(1, 0, 0, 0));
            return dt.ToString("dd.MM.yy");
        }
    }
}
