/*
 * About window that reads the executing assembly's version into a title string and a build year,
 * then binds itself as its own data context; a command handler closes it.
 */
using System;
using System.Reflection;
using System.Windows.Input;

namespace USBDataViewer
{
    /// <summary>
    /// Логика взаимодействия для AboutApp.xaml
    /// </summary>
    public partial class AboutApp
    {
        #region Fields

        /// <summary>
        /// Название и версия приложения.
        /// </summary>
        public string sApp { get; }

        /// <summary>
        /// Год компиляции.
        /// </summary>
        public string sYear { get; }

        #endregion
        #region Constructors

        public AboutApp ()
        {
            InitializeComponent();

            // версия приложения
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            sApp = String.Format("{0}, v.{1}.{2}.{3}.{4}",
                                 "Просмотрщик USB данных СКМ-2",
                                 ver.Major, ver.Minor, ver.MajorRevision, ver.MinorRevision);
            /// дата компиляции
            DateTime dt = new DateTime(2000, 1, 1);
            // Build counts days from 1 Jan 2000 and Revision counts two-second steps since
            // midnight; for example, Build 100 gives 10 Apr 2000.
            dt = dt.AddDays(ver.Build);
            dt = dt.AddSeconds(ver.Revision * 2);
            sYear = dt.Year.ToString();

            // Set this last: the properties raise no change notice, so bindings must first see
            // their filled values.
            DataContext = this;
        }

        #endregion
        #region Command Handlers

        private void CloseCommand_Executed (object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        #endregion
    }
}
