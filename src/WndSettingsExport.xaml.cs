using System.Windows;

namespace USBDataViewer
{
    /// <summary>
    /// Настройки ведомости учёта: адрес, система, часовые или суточные данные, единицы
    /// </summary>
    public partial class WndSettingsExport : Window
    {
        /// <summary>
        /// Filled by the bindings; read by the caller after OK.
        /// </summary>
        public CStnsExport stnsExport { get; } = new CStnsExport();

        public WndSettingsExport(string sAddress)
        {
            InitializeComponent();
            stnsExport.sAddress = sAddress;
            DataContext = stnsExport;
        }

        /// <summary>
        /// Cancel is the IsCancel button, which closes with DialogResult false.
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
