namespace USBDataViewer
{
    /// <summary>
    /// Настройки приложения, сохраняемые в SettingsApp.json
    /// </summary>
    public class CSettingsApp
    {
        public double Left { get; set; } = 100;
        public double Top { get; set; } = 100;
        public double Width { get; set; } = 1000;
        public double Height { get; set; } = 700;
    }
}
