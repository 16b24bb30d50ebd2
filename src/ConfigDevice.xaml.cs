using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DocumentViewer;

namespace USBDataViewer
{
    /// <summary>
    /// Конфигурация прибора из открытого архива; выбор схемы измерений каждой системы
    /// </summary>
    public partial class ConfigDevice : Window
    {
        readonly AppViewModel appViewModel;

        public ConfigDevice(AppViewModel appViewModel)
        {
            this.appViewModel = appViewModel;
            InitializeComponent();
            // The lists come before the DataContext, so the bound Index selects an existing item.
            cmbMdnSystem1.ItemsSource = CConst.eMdnSystem1.Select(m => m.name).ToArray();
            cmbMdnSystem2.ItemsSource = CConst.eMdnSystem2.Select(m => m.name).ToArray();
            DataContext = appViewModel;
        }

        /// <summary>
        /// Shows the chosen scheme's comment and formulas beside its list.
        /// </summary>
        private void MdnSystem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            bool isSystem1 = sender == cmbMdnSystem1;
            ComboBox cmb = (ComboBox)sender;
            TextBlock txt = isSystem1 ? txtMdnSystem1 : txtMdnSystem2;
            if (cmb.SelectedIndex < 0)
            {
                txt.Text = string.Empty;
                return;
            }
            CConst.StructMdn mdn = (isSystem1 ? CConst.eMdnSystem1 : CConst.eMdnSystem2)[cmb.SelectedIndex];
            txt.Text = mdn.comment + "\n" + mdn.formulas;
        }

        private void Print_Click(object sender, RoutedEventArgs e)
        {
            new PrintPreview(ExportDocuments.CreateReport(appViewModel)) { Owner = this, ShowInTaskbar = false }.ShowDialog();
        }
    }
}
