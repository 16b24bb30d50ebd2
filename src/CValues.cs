/*
 * Reads a whole memory image of the device, downloaded over USB, into archives of hourly and daily
 * records. It also builds a combined list of current readings and filters them into bindable
 * tables by a date range. The byte-array constructor does all the parsing in one pass: the device
 * configuration, then the hourly lines, then the daily lines, then the merge into the current
 * list. The three private lists keep every record. The observable collections are cleared and
 * refilled from them whenever a clamped sort bound changes. Changes to either system's MdnSys
 * "Index" cause the averages to be recomputed on every stored record.
 */
namespace USBDataViewer {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    public class CValues: BasePropertyChanged {
        #region Поля класса
        /// <summary>
        /// Конфигурация устройств сохранённая в архиве
        /// </summary>
        public CConfigDevice config { get; } = new CConfigDevice();
        /// <summary>
        /// Загружать данные из архива начиная с
        /// </summary>
        public DateTime beginTime {
            // Set at the end of the byte-array constructor to the time of the first current
            // record, and used as the lower clamp for the sort bounds.
            get; private set;
        } = CConst.dtSpan;
        /// <summary>
        /// Загружать данные из архива заканчивая
        /// </summary>
        public DateTime endTime {
            get; private set;
        } = DateTime.Now;
        /// <summary>
        /// Full parsed archives. Both hourly and daily records also go into listCurrentValues, so
        /// those types must derive from CCurrentValues.
        /// </summary>
        List<CCurrentValues> listCurrentValues = new List<CCurrentValues>();
        List<CHourlyValues> listHourlyValues = new List<CHourlyValues>();
        List<CDailyValues> listDailyValues = new List<CDailyValues>();

        /// <summary>
        /// Значения для таблицы мгновенных значений
        /// </summary>
        public ObservableCollection<CCurrentValues> currentValues { get; private set; } = new ObservableCollection<CCurrentValues>();
        /// <summary>
        /// Значения для таблицы часовых значений
        /// </summary>
        public ObservableCollection<CHourlyValues> hourlyValues { get; private set; } = new ObservableCollection<CHourlyValues>();
        /// <summary>
        /// Значения для таблицы суточных значений
        /// </summary>
        public ObservableCollection<CDailyValues> dailyValues { get; private set; } = new ObservableCollection<CDailyValues>();

        /// <summary>
        /// Backing fields for the sort bounds. They start unclamped and are only clamped into
        /// [beginTime, endTime] when a setter runs.
        /// </summary>
        DateTime _beginTimeSort = CConst.dtSpan;
        DateTime _endTimeSort = DateTime.Now;
        #endregion
        #region Конструкторы класса
        public CValues() { }
        /// <summary>
        /// Any buffer length other than the expected one returns at once. The object is then left
        /// empty, with IsFileUploaded false.
        /// </summary>
        public CValues(in byte[] byBufData) {
            List<byte[]> listData = new List<byte[]>();

            if(byBufData.Length != (CConst.DATA_LINE_LENGTH * 3841)) {
                return;
            }
            config = new CConfigDevice(byBufData);

            // Hourly lines lie between HourlyOffset and DaylyOffset. Each line index i maps to the
            // byte offset i * DATA_LINE_LENGTH.
            int firstLineArchive = DataAdress.HourlyOffset / CConst.DATA_LINE_LENGTH;
            int lastLineArchive = DataAdress.DaylyOffset / CConst.DATA_LINE_LENGTH;
            for(int i = firstLineArchive; i < lastLineArchive; i++) {
                int idx = i * CConst.DATA_LINE_LENGTH;
                if(IsData(byBufData, idx)) {
                    listData.Add(new byte[CConst.DATA_LINE_LENGTH]);
                    Array.Copy(byBufData, idx, listData.Last(), 0, CConst.DATA_LINE_LENGTH);
                }
            }
            if(listData.Any()) {
                // The lines are sorted before conversion so that each record receives the record
                // built just before it as its predecessor. The first record receives null.
                listData.Sort(new ComparerLineData());
                foreach(var item in listData) {
                    listHourlyValues.Add(
                        new CHourlyValues(item,
                            listHourlyValues.Any() ? listHourlyValues.Last() : null,
                            config.System[0].MdnSys.sValue,
                            config.System[1].MdnSys.sValue
                        )
                    );
                }
            }

            firstLineArchive = DataAdress.DaylyOffset / CConst.DATA_LINE_LENGTH;
            // Daily lines run from DaylyOffset to the end of the buffer.
            lastLineArchive = byBufData.Length / CConst.DATA_LINE_LENGTH;
            listData.Clear();
            for(int i = firstLineArchive; i < lastLineArchive; i++) {
                int idx = i * CConst.DATA_LINE_LENGTH;
                if(IsData(byBufData, idx)) {
                    listData.Add(new byte[CConst.DATA_LINE_LENGTH]);
                    Array.Copy(byBufData, idx, listData.Last(), 0, CConst.DATA_LINE_LENGTH);
                }
            }
            if(listData.Any()) {
                listData.Sort(new ComparerLineData());
            }
            for(int i = 0; i < listData.Count; i++) {
                listDailyValues.Add(new CDailyValues(
                        listData[i],
                        listDailyValues.Any() ? listDailyValues.Last() : null,
                        config.System[0].MdnSys.sValue,
                        config.System[1].MdnSys.sValue
                    )
                );
            }
            if(listHourlyValues.Any()) {
                listCurrentValues.AddRange(listHourlyValues);
            }

            if(listDailyValues.Any()) {
                // The loop stops at the first daily record whose time is not earlier than the
                // first hourly record. With the daily list in ascending time order, only daily
                // records older than the hourly archive are added. The combined list is then
                // re-sorted.
                DateTime dtBeginCurrent = listCurrentValues.Any() ? listCurrentValues.First().time : DateTime.MaxValue;
                foreach(var item in listDailyValues) {
                    if(item.time >= dtBeginCurrent) {
                        break;
                    }
                    listCurrentValues.Add(item);
                }
                listCurrentValues.Sort(new ComparerValues());
            }
            if(listCurrentValues.Any()) {
                beginTime = listCurrentValues.First().time;
                endTime = listCurrentValues.Last().time;
            }

            // Without these subscriptions, a change of MdnSys index would leave the stored
            // averages computed with the old values.
            config.System[0].MdnSys.PropertyChanged += MdnSys_PropertyChanged;
            config.System[1].MdnSys.PropertyChanged += MdnSys_PropertyChanged;

            IsFileUploaded = true;
        }

        /// <summary>
        /// Only the "Index" property triggers the recomputation. It runs over all stored records,
        /// not just the filtered tables.
        /// </summary>
        private void MdnSys_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if(e.PropertyName == "Index") {
                foreach(var item in listHourlyValues) {
                    item.AvgTemper(config.System[0].MdnSys.sValue, config.System[1].MdnSys.sValue);
                }
                foreach(var item in listDailyValues) {
                    item.AvgTemper(config.System[0].MdnSys.sValue, config.System[1].MdnSys.sValue);
                }
            }
        }
        #endregion
        #region Свойства класса
        /// <summary>
        /// True only when the byte-array constructor got past the length check.
        /// </summary>
        public bool IsFileUploaded { get; }
        #endregion
        #region Методы
        /// <summary>
        /// Reads the 8 bytes at startIndex as a UInt64. All bits set means an empty line.
        /// startIndex + 8 must not exceed the buffer length.
        /// </summary>
        public static bool IsData(in byte[] byData, int startIndex) {
            if(BitConverter.ToUInt64(byData, startIndex) == ulong.MaxValue) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Последнее показание
        /// </summary>
        public CCurrentValues currentValueLast { get { return listCurrentValues.Last(); } }
        /// <summary>
        /// Clamps value into [beginTime, endTime], stores it in timeSort, and reports whether the
        /// stored value changed. For example, with beginTime 5 Mar, a value of 1 Mar stores 5 Mar.
        /// Setting 1 Mar again returns false, so the tables are not refilled.
        /// </summary>
        private bool IsSortArhive(in DateTime value, ref DateTime timeSort) {
            DateTime _timeSort = timeSort;

            if(value < beginTime) {
                timeSort = beginTime;
            } else if(value > endTime) {
                timeSort = endTime;
            } else {
                timeSort = value;
            }
            return _timeSort != timeSort;
        }
        /// <summary>
        /// Сортировка архива по времени c
        /// </summary>
        public DateTime beginTimeSort {
            get {
                return _beginTimeSort;
            }
            set {
                // All three tables are refilled only when the clamped bound actually changed.
                if(IsSortArhive(value, ref _beginTimeSort)) {
                    SortByDateCurrentArhive();
                    SortByDateHourlyArhive();
                    SortByDateDailyArhive();
                }
            }
        }
        /// <summary>
        /// Сортировка архива по времени до
        /// </summary>
        public DateTime endTimeSort {
            get {
                return _endTimeSort;
            }
            set {
                if(IsSortArhive(value, ref _endTimeSort)) {
                    SortByDateCurrentArhive();
                    SortByDateHourlyArhive();
                    SortByDateDailyArhive();
                }
            }
        }
        /// <summary>
        /// Сортировка мнгновенных архивов по дате
        /// </summary>
        public void SortByDateCurrentArhive() {
            currentValues.Clear();
            foreach(var item in listCurrentValues) {
                // The window runs from midnight of the start date through midnight after the end
                // date, both inclusive. For example, with a start of 10 Mar 14:30 and an end of 12
                // Mar, times from 10 Mar 00:00 to 13 Mar 00:00 pass.
                if(item.time >= beginTimeSort.Date) {
                    if(item.time <= (endTimeSort.Date + new TimeSpan(1, 0, 0, 0))) {
                        currentValues.Add(item);
                    }
                }
            }
        }
        /// <summary>
        /// Сортировка часовых архивов по дате
        /// </summary>
        private void SortByDateHourlyArhive() {
            hourlyValues.Clear();
            foreach(var item in listHourlyValues) {
                // The hourly window starts one hour later than the current one. For example, with
                // a start on 10 Mar, the first accepted time is 10 Mar 01:00.
                if(item.time >= (beginTimeSort.Date + new TimeSpan(1, 0, 0))) {
                    if(item.time <= (endTimeSort.Date + new TimeSpan(1, 0, 0, 0))) {
                        hourlyValues.Add(item);
                    }
                }
            }
        }
        /// <summary>
        /// Сортировка суточных архивов по дате
        /// </summary>
        void SortByDateDailyArhive() {
            dailyValues.Clear();
            foreach(var item in listDailyValues) {
                // The daily window starts one day after the start date. For example, with a start
                // on 10 Mar, daily records from 11 Mar 00:00 through midnight after the end date
                // pass.
                if(item.time >= (beginTimeSort.Date + new TimeSpan(1, 0, 0, 0))) {
                    if(item.time <= (endTimeSort.Date + new TimeSpan(1, 0, 0, 0))) {
                        dailyValues.Add(item);
                    }
                }
            }
        }
        #endregion
    }

}
