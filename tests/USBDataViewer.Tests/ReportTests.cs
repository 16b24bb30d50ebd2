/*
 * Builds the configuration report and the statement through ExportDocuments from the standard
 * synthetic archive. Each document is rendered to PDF as PrintPreview does, and its DDL text is
 * searched for the expected values.
 */
using DocumentViewer;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.IO;
using MigraDocCore.Rendering;
using Xunit;

namespace USBDataViewer.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// Renders the document to PDF as PrintPreview does and returns its text as DDL.
        /// </summary>
        static string Render(Document document)
        {
            // The DDL text is what the checks search; the PDF pass only has to produce at least
            // one page.
            string ddl = DdlWriter.WriteToString(document);
            PdfDocumentRenderer renderer = new PdfDocumentRenderer(true) { Document = document };
            renderer.RenderDocument();
            Assert.True(renderer.PdfDocument.PageCount > 0);
            return ddl;
        }

        [Fact]
        public void ConfigurationReport_ShowsTheValuesOfTheFile()
        {
            AppViewModel app = SyntheticArchive.Standard().Open();

            string text = Render(ExportDocuments.CreateReport(app));

            Assert.Contains("123456", text);
            // The SBR number 42 appears zero-padded to seven digits, and the pulse weight 2.5 with
            // two decimals and its unit.
            Assert.Contains("0000042", text);
            Assert.Contains("U1-1", text);
            Assert.Contains("U1-3", text);
            Assert.Contains("2.50 л/имп", text);
        }

        [Fact]
        public void ChangingTheScheme_RecomputesTheAverageTemperatures()
        {
            AppViewModel app = SyntheticArchive.Standard().Open();
            // The same hour object is read before and after each scheme change, so its average
            // follows the current MdnSys.Index without reopening the file.
            CHourlyValues hour = app.hourlyValues[1];
            Assert.Equal(100f, hour.avgTemper[1], 3);

            // U0 weights sensor 2 by the mass of channel 2 (4000 kg), A3 takes its plain average.
            app.config.System[0].MdnSys.Index = 0;
            Assert.Equal(50f, hour.avgTemper[1], 3);
            app.config.System[0].MdnSys.Index = 6;
            Assert.Equal(60f, hour.avgTemper[1], 3);
        }

        [Fact]
        public void Statement_System1Hourly_CountsAnEnergyRolloverOnce()
        {
            AppViewModel app = SyntheticArchive.Standard().Open();

            // An hourly statement for system 1, with default units and an empty address.
            string text = Render(ExportDocuments.CreateReport(app, new CStnsExport { iSystem = 0, IsHourly = true }));

            Assert.Contains("Статистические данные с 10.01.24 по 11.01.24 (часовые)", text);
            Assert.Contains("U1-1.", text);
            // The second hour's energy range of 1.5 GJ is printed with four decimals.
            Assert.Contains("1.5000", text);
            Assert.Contains("Итого:", text);
            Assert.Contains("499999999906.0000", text);
            // The counter span plus end (6 GJ) minus begin (90 GJ).
            Assert.Contains("499999999916.0000", text);
        }

        [Fact]
        public void Statement_System2Daily()
        {
            AppViewModel app = SyntheticArchive.Standard().Open();
            // Non-zero indices switch the statement to other energy, flow and pressure units, and
            // the address is printed as given.
            CStnsExport stnsExport = new CStnsExport { sAddress = "ул. Ленина, 1", iSystem = 1, iUnitEnergy = 2, iUnitFlow = 1, iUnitPressure = 1 };

            string text = Render(ExportDocuments.CreateReport(app, stnsExport));

            Assert.Contains("Статистические данные с 08.01.24 по 10.01.24 (суточные)", text);
            Assert.Contains("ул. Ленина, 1", text);
            Assert.Contains("U1-3.", text);
            // Channel 2's first day, 2 GJ, in Gcal.
            Assert.Contains("0.47769", text);
            Assert.Contains("Итого:", text);
        }
    }
}
