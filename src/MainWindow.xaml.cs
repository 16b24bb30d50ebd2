/*
 * Runs the viewer's main window. It builds the columns of six grids that show current, hourly and
 * daily records and their error flags from AppViewModel, and it handles the open, close,
 * configuration, info and print commands. Window placement is kept in the static stnApp: the
 * constructor loads it from a JSON file under the user's local application data folder, or uses
 * defaults if that fails, and Window_Closing writes it back. A data file reaches
 * AppViewModel.OpenFile from the command line when the window loads, or through the open command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Data;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

using System.ComponentModel.Design.Serialization;
using System.Windows.Controls.Primitives;


namespace USBDataViewer
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        ///////////////////////////////////////////////////////////////////////////////////////////
        /// Статические и константные поля //

        internal static CSettingsApp stnApp { get; set; }       //настройки приложения
        internal const string sSerializeExtension = ".json";    //файл сериалиазции
        internal const string sConfigExtension = ".cng";        //файл конфигурации
        /// <summary>
        /// Window_Loaded opens a command-line argument only when its extension, lowercased, equals
        /// this value.
        /// </summary>
        internal const string sFileExtension = ".vgz";          //файл данных

        //абсолютный путь каталога для работы из в папке данного пользователя для работы
        internal static string sPathFiles => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Path.GetFileNameWithoutExtension(Application.ResourceAssembly.Location));
        //абсолютный путь файла настроек приложения в папке данного пользователя для работы
        internal static string sSettingsFile => Path.Combine(sPathFiles, "SettingsApp.json");


        ///////////////////////////////////////////////////////////////////////////////////////////
        /// Открытые и закрытые поля //

        public AppViewModel AppViewModel { get; } = new AppViewModel();     //ссылка на ViewModel

        ///////////////////////////////////////////////////////////////////////////////////////////
        /// Открытые методы //

        public MainWindow()
        {
            // Both routed commands are created before InitializeComponent, so the static
            // properties already hold them when the window's markup is loaded and its command
            // bindings are set up.
            ConfigCommand = new RoutedCommand("ConfigCommand", typeof(MainWindow));
            InfoCommand = new RoutedCommand("InfoCommand", typeof(MainWindow));

            InitializeComponent();

            // CreateColumns must follow InitializeComponent, because the named grids it fills are
            // assigned there; the DataContext makes AppViewModel the source of the window's
            // bindings.
            DataContext = AppViewModel;
            CreateColumns();

            // The folder is created before the settings file is read here or written on close. If
            // creation fails, a message is shown and startup goes on, so the read below fails and
            // defaults are used.
            if (!Directory.Exists(sPathFiles))
            {
                try { Directory.CreateDirectory(sPathFiles); }
                catch { CGlobal.InfoMessageBox("Папка " + sPathFiles + "не создана!"); }
            }
            //открываем файл конфигурации или создаём новый
            if (!OpenSettingsApp())
            {
                // With no readable settings, a new default CSettingsApp is shared through stnApp,
                // and the window is centred instead of placed at saved bounds.
                stnApp = new CSettingsApp();
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            else
            {
                // Saved bounds are applied as stored, without checking them against the current
                // screens.
                Left = stnApp.Left;
                Top = stnApp.Top;
                Width = stnApp.Width;
                Height = stnApp.Height;
            }
        }      

        ~MainWindow()
        {
        }

        /// <summary>
        /// Returns true only when the file was read and deserialized without an exception. A
        /// missing file, an unreadable file or invalid JSON is caught and gives false, and stnApp
        /// is not assigned.
        /// </summary>
        public bool OpenSettingsApp()
        {
            try
            {
                //читаем файл настроек приложения
                string sBuf; //содержимое файла настроек
                using (StreamReader sr = new StreamReader(sSettingsFile, System.Text.Encoding.UTF8)) { sBuf = sr.ReadToEnd(); }                

                //Deserialize JSON file to object
                stnApp = JsonSerializer.Deserialize<CSettingsApp>(sBuf);
            }
            catch { return false; }
            return true;
        }

        /// <summary>
        /// Any exception during serialization or writing is caught and reported as false, and
        /// Window_Closing turns that into a warning box.
        /// </summary>
        internal bool SaveSettingsApp()
        {
            try
            {
                string sBuf; //содержимое файла настроек

                JsonSerializerOptions options = new JsonSerializerOptions
                {
                    WriteIndented = true,
                    IncludeFields = true,                            
                    Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
                };

                //Serialize object to JSON file
                sBuf = JsonSerializer.Serialize<CSettingsApp>(stnApp, options);

                //создаём файл настроек
                using (StreamWriter sw = new StreamWriter(sSettingsFile, false, System.Text.Encoding.UTF8))
                {
                    // The writer was opened with append set to false, so the previous settings
                    // file is replaced in full.
                    sw.Write(sBuf);
                    sw.Close();
                }
            }
            catch { return false; }

            return true;
        }


        /// <summary>
        /// Formats through a delegate each time a cell is shown, so the energy and pressure cells
        /// follow the units chosen at that moment.
        /// </summary>
        class FuncConverter : IValueConverter
        {
            readonly Func<object, object> convert;
            public FuncConverter(Func<object, object> convert) { this.convert = convert; }
            /// <summary>
            /// The value is cast inside each delegate, so the bound property must have the type
            /// that delegate expects.
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => convert(value);
            /// <summary>
            /// Columns are display-only; writing back through this converter throws
            /// NotSupportedException.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
        }

        /// <summary>
        /// Columns of the six tables: one per value that the records hold.
        /// </summary>
        private void CreateColumns()
        {
            // Builds a text column whose binding path is relative to each row item. A converter
            // formats the whole value, and a format string is used for columns that need no
            // converter.
            DataGridTextColumn Column(string header, string path, IValueConverter converter = null, string format = null)
            {
                return new DataGridTextColumn { Header = header, Binding = new Binding(path) { Converter = converter, StringFormat = format } };
            }
            // Maps a zero-based index to a subscript digit for headers: 0 gives ₁, 1 gives ₂, and
            // so on up to 8, which gives ₉.
            char Sub(int i) => (char)('₁' + i);
            IValueConverter energy = new FuncConverter(v => ((decimal)v).ToString(CGlobal.StringFormatEnergy()));
            IValueConverter pressure = new FuncConverter(v => ((decimal)v).ToString(CGlobal.StringFormatPressure()));
            // Shows a TimeSpan as decimal hours with two places: 1 h 30 min is 5400 s, and 5400 /
            // 3600 = 1.5, shown as 1.50.
            IValueConverter hours = new FuncConverter(v => (((TimeSpan)v).TotalSeconds / 3600).ToString("F2"));
            // Unlike energy and pressure, the flow and temperature formats are read once here, so
            // they stay fixed for the life of the window.
            string flow = "{0:" + CGlobal.StringFormatFlow(0) + "}";
            string temper = "{0:" + CGlobal.StringFormatTemper() + "}";

            IValueConverter currentTime = new FuncConverter(v => ((DateTime)v).ToString("HH:mm dd.MM.yyyy"));
            IValueConverter hourlyTime = new FuncConverter(v => CGlobal.HourlyDateConverter((DateTime)v));
            IValueConverter dailyTime = new FuncConverter(v => CGlobal.DaylyDateConverter((DateTime)v));

            // The current table shows, for each record, cumulative energy, volume, mass and
            // reverse totals, plus running time, per-system normal time and down time.
            dgCurrent.Columns.Add(Column("Время", "time", currentTime));
            for (int i = 0; i < CConst.NUM_ENERGY_CHANNELS; i++) dgCurrent.Columns.Add(Column($"Q{Sub(i)}", $"energy[{i}].value", energy));
            for (int i = 0; i < CConst.NUM_SENSORS_FLOW; i++) dgCurrent.Columns.Add(Column($"V{Sub(i)}, м³", $"volume[{i}]", null, flow));
            for (int i = 0; i < CConst.NUM_SENSORS_FLOW; i++) dgCurrent.Columns.Add(Column($"M{Sub(i)}, т", $"mass[{i}]", null, flow));
            for (int i = 0; i < CConst.NUM_REV_CHANNELS; i++) dgCurrent.Columns.Add(Column($"Vрев{Sub(i)}, м³", $"reverseVolume[{i}]", null, flow));
            for (int i = 0; i < CConst.NUM_REV_CHANNELS; i++) dgCurrent.Columns.Add(Column($"Mрев{Sub(i)}, т", $"reverseMass[{i}]", null, flow));
            dgCurrent.Columns.Add(Column("Траб, ч", "tsTurnOnTime", hours));
            for (int i = 0; i < 2; i++) dgCurrent.Columns.Add(Column($"Тнорм сист. {i + 1}, ч", $"tsTurnOnTimeSys[{i}]", hours));
            dgCurrent.Columns.Add(Column("Тпрст, ч", "tsDownTime", hours));

            // The hourly and daily tables share one layout and differ only in how the time is
            // written. Their totals sit under rangeValue, while average temperatures and pressures
            // are on the record itself.
            foreach (var (grid, time) in new[] { (dgHourly, hourlyTime), (dgDaily, dailyTime) })
            {
                grid.Columns.Add(Column("Время", "time", time));
                for (int i = 0; i < CConst.NUM_ENERGY_CHANNELS; i++) grid.Columns.Add(Column($"Q{Sub(i)}", $"rangeValue.energy[{i}].value", energy));
                for (int i = 0; i < CConst.NUM_SENSORS_FLOW; i++) grid.Columns.Add(Column($"V{Sub(i)}, м³", $"rangeValue.volume[{i}]", null, flow));
                for (int i = 0; i < CConst.NUM_SENSORS_FLOW; i++) grid.Columns.Add(Column($"M{Sub(i)}, т", $"rangeValue.mass[{i}]", null, flow));
                grid.Columns.Add(Column("Траб, ч", "rangeValue.tsTurnOnTime", hours));
                for (int i = 0; i < CConst.NUM_SENSORS_TEMPER; i++) grid.Columns.Add(Column($"t{Sub(i)}, °C", $"avgTemper[{i}]", null, temper));
                for (int i = 0; i < CConst.NUM_SENSORS_PRESSURE; i++) grid.Columns.Add(Column($"p{Sub(i)}", $"avgPressure[{i}].value", pressure));
            }

            // The three error tables show two per-system flags and one text column for each entry
            // of CConst.CodeToolTip.
            foreach (var (grid, time) in new[] { (dgCurrentErr, currentTime), (dgHourlyErr, hourlyTime), (dgDailyErr, dailyTime) })
            {
                grid.Columns.Add(Column("Время", "time", time));
                for (int i = 0; i < 2; i++) grid.Columns.Add(new DataGridCheckBoxColumn { Header = $"НС сист. {i + 1}", Binding = new Binding($"IsError[{i}]") });
                for (int code = 0; code < CConst.CodeToolTip.Length; code++)
                {
                    // A copy of the loop variable is captured, because a for loop shares one
                    // variable and every lambda would otherwise see its final value. With bits 0
                    // and 2 set, the cell shows descriptions 0 and 2 separated by "; ".
                    int c = code;
                    // The descriptions of the set bits, in bit order.
                    grid.Columns.Add(Column($"Код {code + 1}", $"code{code + 1}Err", new FuncConverter(v => string.Join("; ",
                        ((BitArray)v).Cast<bool>().Select((bit, i) => bit ? CConst.CodeToolTip[c][i].sErrDescription : null).Where(d => d != null)))));
                }
            }
        }

        /// <summary>
        /// Re-runs every binding and converter of the six grids, so energy and pressure cells pick
        /// up units chosen since they were drawn. The ?. lets the handler run while some grids are
        /// still unassigned during loading.
        /// </summary>
        private void RefreshDataGrids(object sender, SelectionChangedEventArgs e)
        {
            dgCurrent?.Items.Refresh();
            dgHourly?.Items.Refresh();
            dgDaily?.Items.Refresh();
            dgCurrentErr?.Items.Refresh();
            dgHourlyErr?.Items.Refresh();
            dgDailyErr?.Items.Refresh();
        }

        /// <summary>
        /// Keeps at most one ConfigDevice owned by this window. It returns false without opening
        /// anything when one exists; otherwise it shows a new modeless one bound to the same
        /// AppViewModel.
        /// </summary>
        public bool OpenConfigWin()
        {
            foreach (Window w in OwnedWindows)
            {
                if (w is ConfigDevice) return false;
            }
            new ConfigDevice(AppViewModel) { Owner = this }.Show();
            return true;
        }

        private void OpenCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Only a result of 1 from OpenFile goes on. Any open ConfigDevice is then closed, and
            // OpenConfigWin is called to show a new one.
            if (AppViewModel.OpenFile(null) == 1)
            {
                foreach (Window w in OwnedWindows)
                {
                    if (w is ConfigDevice)
                    {
                        w.Close();
                        OpenConfigWin();
                    }
                }
            }

        }

        private void CloseCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Создаём в этом же окне команду для кнопки "Конфигурации",
        /// и её обработку.
        /// </summary>
        public static RoutedCommand ConfigCommand { get; set; }
        private void ConfigCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            OpenConfigWin();
        }
        /// <summary>
        /// Mirrors OpenConfigWin: the command is disabled while a ConfigDevice is open, and
        /// otherwise enabled only when a file is open.
        /// </summary>
        private void ConfigCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            foreach (Window w in OwnedWindows)
            {
                if (w is ConfigDevice)
                {
                    e.CanExecute = false;
                    return;
                }
            }
            e.CanExecute = AppViewModel.IsOpenFile;
        }


        /// <summary>
        /// Создаём в этом же окне команду для кнопки "Вызов окна с информацией о приложении",
        /// и её обработку.
        /// </summary>
        public static RoutedCommand InfoCommand { get; set; }
        private void InfoCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            new AboutApp() { Owner = this, ShowInTaskbar = false }.ShowDialog();
        }

        /// <summary>
        /// Создаём в этом же окне команду для кнопки "Печать",
        /// и её обработку.
        /// </summary>                               
        private void PrintCommand_Execute(object sender, RoutedEventArgs e)
        {
            //проверяем есть ли данные для печати
            if (!AppViewModel.IsOpenFile)
            {
                return;
            }

            // The dialog is prefilled with the last address, and after OK that address is stored
            // back into AppViewModel for the next print.
            WndSettingsExport wOptions = new WndSettingsExport(AppViewModel.sAddress) { Owner = this, ShowInTaskbar = false };
            if (wOptions.ShowDialog() == true)
            {
                //запоминаем настройки экспорта
                AppViewModel.sAddress = wOptions.stnsExport.sAddress;

                // The wait cursor covers only building the preview. It is cleared before the modal
                // ShowDialog so the preview gets a normal cursor.
                Mouse.OverrideCursor = Cursors.Wait;
                PrintPreview wPrintPreview = new PrintPreview(AppViewModel, wOptions.stnsExport) { Owner = this, ShowInTaskbar = false};
                Mouse.OverrideCursor = null;
                wPrintPreview.ShowDialog();                
            }

        }
        private void PrintCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            //в XAML требуется подключить <Window.CommandBindings>
            e.CanExecute = AppViewModel.IsOpenFile;
        }


        /// <summary>
        /// Сразу после запуска окна открываем файл данных, если он был задан в командной строке.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //список аргументов
            List<string> lsArgs = Environment.GetCommandLineArgs().Select(s => { return s.Trim(); }).Where(s => !String.IsNullOrWhiteSpace(s)).ToList();
            //открываем файл, если он был задан при запуске приложения
            if (lsArgs.Any())
            {
                // The first argument is the program path, which fails the extension test. Only the
                // first existing data file is opened, and later ones are ignored.
                foreach (string sPath in lsArgs)
                {
                    if (Path.GetExtension(sPath).ToLower() == sFileExtension && File.Exists(sPath))
                    {
                        AppViewModel.OpenFile(sPath);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Сохраняем настройки приложения по окончании работы приложения.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The window geometry is copied into stnApp before it is serialized; a minimized window
            // keeps its placeholder position in Left/Top, so its restore bounds are saved instead.
            Rect rcWindow = WindowState == WindowState.Minimized ? RestoreBounds : new Rect(Left, Top, Width, Height);
            // These values are what the constructor applies at the next start, if the file is read
            // back successfully.
            stnApp.Left = rcWindow.Left;
            stnApp.Top = rcWindow.Top;
            stnApp.Width = rcWindow.Width;
            stnApp.Height = rcWindow.Height;
            //сохраняем файл настроек настроек
            if (!SaveSettingsApp()) MessageBox.Show("Файл настроек приложения не сохранён!", "Предупреждение", MessageBoxButton.OK, MessageBoxImage.Warning);            
        }
    }
}
