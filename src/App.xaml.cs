/*
 * Sets up the WPF application before any window opens: it shows the message of any fatal unhandled
 * exception and makes a period the decimal separator for every thread's default culture.
 */
using System;
using System.Globalization;
using System.Windows;

namespace USBDataViewer
{
    /// <summary>
    /// Логика взаимодействия для App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // Only a copy is changed, so the shared culture object stays as it was.
            var currentCulture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            currentCulture.NumberFormat.NumberDecimalSeparator = ".";
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = currentCulture;
        }

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Only exceptions that end the process get a message box; non-fatal reports pass
            // silently.
            if (e.IsTerminating)
            {
                MessageBox.Show(((Exception)e.ExceptionObject).Message, "Unhandled Exception", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }
    }
}
