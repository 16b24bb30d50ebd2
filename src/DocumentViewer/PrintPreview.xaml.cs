using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Docnet.Core;
using Docnet.Core.Models;
using Docnet.Core.Readers;
using DocumentViewer;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;

namespace USBDataViewer
{
    /// <summary>
    /// Предварительный просмотр и печать документа MigraDoc: документ выводится в PDF, страницы
    /// PDF - картинками в DocumentViewer, который и печатает их.
    /// </summary>
    public partial class PrintPreview : Window
    {
        /// <summary>
        /// Pixels per PDF point of the page images; 2 gives 144 dpi.
        /// </summary>
        const double scale = 2;

        /// <summary>
        /// Ведомость учёта параметров теплоснабжения
        /// </summary>
        public PrintPreview(AppViewModel appViewModel, CStnsExport stnsExport) : this(ExportDocuments.CreateReport(appViewModel, stnsExport)) { }

        public PrintPreview(Document document)
        {
            InitializeComponent();

            PdfDocumentRenderer renderer = new PdfDocumentRenderer(true) { Document = document };
            renderer.RenderDocument();
            byte[] pdf;
            using (MemoryStream stream = new MemoryStream())
            {
                renderer.PdfDocument.Save(stream, false);
                pdf = stream.ToArray();
            }

            FixedDocument fixedDocument = new FixedDocument();
            using (IDocReader docReader = DocLib.Instance.GetDocReader(pdf, new PageDimensions(scale)))
            {
                for (int i = 0; i < docReader.GetPageCount(); i++)
                {
                    using (IPageReader pageReader = docReader.GetPageReader(i))
                    {
                        int width = pageReader.GetPageWidth(), height = pageReader.GetPageHeight();
                        // At 72 * scale dpi the image keeps the page's own size.
                        BitmapSource bitmap = BitmapSource.Create(width, height, 72 * scale, 72 * scale, PixelFormats.Bgra32, null, pageReader.GetImage(), width * 4);
                        FixedPage page = new FixedPage { Width = bitmap.Width, Height = bitmap.Height, Background = Brushes.White };
                        page.Children.Add(new Image { Source = bitmap, Width = bitmap.Width, Height = bitmap.Height });
                        fixedDocument.Pages.Add(new PageContent { Child = page });
                    }
                }
            }
            documentViewer.Document = fixedDocument;
        }
    }
}
