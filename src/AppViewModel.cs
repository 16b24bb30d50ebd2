using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace USBDataViewer
{
    /// <summary>
    /// ViewModel главного окна: открытый архив, выбранные единицы и период
    /// </summary>
    public class AppViewModel : BasePropertyChanged
    {
        readonly USBData usbData = new USBData();
        int _iUnitEnergy;
        int _iUnitPressure;

        public AppViewModel()
        {
            CGlobal.GetUnitEnergy = () => iUnitEnergy;
            CGlobal.GetUnitPressure = () => iUnitPressure;
        }

        /// <summary>
        /// Returns USBData.OpenFile's code: 1 read, 0 cancelled, -1 unreadable or not an archive.
        /// A read archive is shown whole.
        /// </summary>
        public int OpenFile(string filePath)
        {
            int result = usbData.OpenFile(filePath);
            if (result == 1)
            {
                usbData.values.beginTimeSort = usbData.values.beginTime;
                usbData.values.endTimeSort = usbData.values.endTime;
                OnPropertyChanged(string.Empty);
            }
            else if (result == -1)
            {
                CGlobal.ErrorMessageBox("Файл не прочитан или не является архивом USB данных!");
            }
            return result;
        }

        public bool IsOpenFile => usbData.values.IsFileUploaded;
        public CConfigDevice config => usbData.values.config;
        public ObservableCollection<CCurrentValues> currentValues => usbData.values.currentValues;
        public ObservableCollection<CHourlyValues> hourlyValues => usbData.values.hourlyValues;
        public ObservableCollection<CDailyValues> dailyValues => usbData.values.dailyValues;
        public CCurrentValues currentValueLast => usbData.values.currentValueLast;

        /// <summary>
        /// Индекс единицы энергии в CGlobal.eUnitEnergy
        /// </summary>
        public int iUnitEnergy
        {
            get { return _iUnitEnergy; }
            set { _iUnitEnergy = value; OnPropertyChanged("iUnitEnergy"); }
        }
        /// <summary>
        /// Индекс единицы давления в CGlobal.eUnitPressure
        /// </summary>
        public int iUnitPressure
        {
            get { return _iUnitPressure; }
            set { _iUnitPressure = value; OnPropertyChanged("iUnitPressure"); }
        }

        /// <summary>
        /// The dates are clamped into the archive by CValues; the stored value is announced again.
        /// </summary>
        public DateTime beginTimeSort
        {
            get { return usbData.values.beginTimeSort; }
            set { usbData.values.beginTimeSort = value; OnPropertyChanged("beginTimeSort"); }
        }
        public DateTime endTimeSort
        {
            get { return usbData.values.endTimeSort; }
            set { usbData.values.endTimeSort = value; OnPropertyChanged("endTimeSort"); }
        }

        /// <summary>
        /// Адрес установки для ведомости, хранится до закрытия программы
        /// </summary>
        public string sAddress { get; set; } = "";

        public int[] iAlgSystems => config.System.Select(s => s.iAlg).ToArray();

        /// <summary>
        /// A channel is shown when the system's chosen scheme names it (number = index + 1) and it
        /// is enabled in the configuration.
        /// </summary>
        bool[] VisibilityChs(int iSystem, int count, Func<CConst.StructChanelMdn, short> channel, Func<int, CListValue> enable)
        {
            CConst.StructChanelMdn[] chsMdn = ((iSystem == 0) ? CConst.eMdnSystem1 : CConst.eMdnSystem2)[config.System[iSystem].MdnSys.Index].chsMdn;
            return Enumerable.Range(0, count).Select(i => chsMdn.Any(ch => channel(ch) == i + 1) && enable(i).Index != 0).ToArray();
        }
        public bool[] VisibilityFlowChs(int iSystem) => VisibilityChs(iSystem, CConst.NUM_SENSORS_FLOW, ch => ch.flow, i => config.flowMeterChs[i].Enable);
        public bool[] VisibilityPressureChs(int iSystem) => VisibilityChs(iSystem, CConst.NUM_SENSORS_PRESSURE, ch => ch.pressure, i => config.sensorsPressureChs[i].Enable);
        public bool[] VisibilityTemperChs(int iSystem) => VisibilityChs(iSystem, CConst.NUM_SENSORS_TEMPER, ch => ch.temperature, i => config.sensorsTemperChs[i].Enable);
        public bool[] VisibilityEnergyChs(CConst.StructChanelMdn[] chsMdn)
        {
            return Enumerable.Range(0, CConst.NUM_ENERGY_CHANNELS).Select(i => chsMdn.Any(ch => ch.energy == i + 1)).ToArray();
        }
    }
}
