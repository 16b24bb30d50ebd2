using System;
using System.Globalization;

namespace USBDataViewer
{
    /// <summary>
    /// Текст исполнения системы: схема и номер алгоритма, например "U1-1"
    /// </summary>
    public class ConvMdnAlg
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CConfigDevice.CSystem system = (CConfigDevice.CSystem)value;
            return string.Format(culture, "{0}-{1}", system.MdnSys.sValue, system.iAlg + 1);
        }
    }
}
