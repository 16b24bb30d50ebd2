/*
 * Loads a whole data file in one read and hands the bytes to CValues. The path comes from the
 * argument or, when it is null, from an open-file dialog filtered to .vgz. OpenFile returns 0 if
 * the dialog is cancelled, -1 if reading fails, the file is empty or CValues reports it as not
 * loaded, and 1 on success.
 */
using Microsoft.Win32;
using System;
using System.IO;

namespace USBDataViewer
{
    public class USBData
    {
        public int OpenFile(string filePath = null)
        {
            if (filePath == null && !OpenFileDialog(out filePath)) return 0;
            Byte[] bData = null;
            try
            {
                using (FileStream fstream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    bData = new byte[fstream.Length];
                    fstream.Read(bData, 0, bData.Length);
                    fstream.Close();
                }
            }
            catch
            {
                return -1;
            }
            // FilePath is set before the bytes are parsed, so it names the file even when parsing
            // then fails.
            FilePath = filePath;
            if (!ReadBufData(bData)) return -1;
            return 1;
        }
        private bool ReadBufData(byte[] byData)
        {
            if (byData == null || byData.Length <= 0) return false;
            // values is replaced even when the new CValues reports IsFileUploaded as false, so the
            // previous data is discarded.
            values = new CValues(byData);
            return values.IsFileUploaded;
        }
        private bool OpenFileDialog(out string FilePath)
        {
            OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = string.Format("Файл данных (*{0})|*{0}", ".vgz");
                ofd.RestoreDirectory = true;
            if (ofd.ShowDialog() == true)
            {
                FilePath = ofd.FileName;
                return true;
            }
            else
            {
                FilePath = "";
                return false;
            }
        }
        public string FilePath = "";
        public CValues values { get; private set; } = new CValues();
    }
}
