/*
 * Builds MigraDocCore documents from the device configuration and recorded values held by an
 * AppViewModel, without rendering or saving them. The first CreateReport overload lays out the
 * configuration settings as labelled tables in two sections. The second overload builds a
 * statement for one heating system: a header with a nested flow-meter table, a table of hourly or
 * daily records with a totals row, a table of accumulated time intervals, and a table of
 * integrator readings. Both overloads call DefineStyles on the new document before adding content,
 * so the "Table1" and "Table2" styles exist when tables name them. Table widths are budgeted in
 * points against a fixed total, and cells are filled by explicit column index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.Shapes;
using USBDataViewer;

namespace DocumentViewer
{
    /// <summary>
    /// Holds only static members; each call builds and returns a fresh Document and keeps no state
    /// between calls.
    /// </summary>
    internal sealed class ExportDocuments
    {
        /// <summary>
        /// Reads only appViewModel.config, so it needs no recorded values. The loops below index
        /// channel arrays with fixed counts: six flow-meter channels, seven pressure and
        /// temperature channels, three agreed-energy and temperature-difference entries. The config
        /// arrays must hold at least that many entries, or indexing throws.
        /// </summary>
        public static Document CreateReport(in AppViewModel appViewModel)
        {
            CConfigDevice config = appViewModel.config;
            Document document = new Document();
            document.Info.Title = "Отчёт по прибору с зав. номером " + config.sFactoryNumber;
            document.Info.Author = "USBDataViewer";

            // Styles are set before any paragraph is added so the whole document uses the Normal
            // font settings from DefineStyles.
            DefineStyles(document);

            // Falls back to AddSection when LastSection yields null, so the code works whether or
            // not the document already has a section.
            Section section = document.LastSection ?? document.AddSection();
            // Works on a clone of the default page setup so the margin and footer settings below
            // change only this section.
            section.PageSetup = document.DefaultPageSetup.Clone();
            section.PageSetup.TopMargin = Unit.FromPoint(35);
            section.PageSetup.BottomMargin = Unit.FromPoint(35);
            section.PageSetup.RightMargin = Unit.FromPoint(25);
            section.PageSetup.LeftMargin = Unit.FromPoint(55);
            section.PageSetup.PageFormat = PageFormat.A4;
            // With separate odd and even footers turned on, even pages use Footers.EvenPage, which
            // is why the page-number paragraph is placed in both footers.
            section.PageSetup.OddAndEvenPagesHeaderFooter = true;
            section.PageSetup.StartingNumber = 1;
            section.PageSetup.FooterDistance = Unit.FromPoint(20);

            Paragraph paragraph = new Paragraph();
            paragraph.AddPageField();
            paragraph.Format.Alignment = ParagraphAlignment.Center;
            section.Footers.Primary.Add(paragraph);
            // The even-page footer gets its own clone rather than the same paragraph object, so
            // each footer holds its own page-number field.
            section.Footers.EvenPage.Add(paragraph.Clone());

            // Borderless four-column table that pairs labels with values: columns 0 and 1 hold
            // device facts, columns 2 and 3 hold unit and coolant settings on some rows only.
            Table table = section.AddTable();
            table.Borders.Visible = false;
            table.TopPadding = Unit.FromPoint(1);
            table.BottomPadding = Unit.FromPoint(1);
            table.Rows.Alignment = RowAlignment.Center;
            table.Rows.VerticalAlignment = VerticalAlignment.Top;
            table.AddColumn().Width = Unit.FromPoint(105);
            table.AddColumn().Width = Unit.FromPoint(180);
            table.AddColumn().Width = Unit.FromPoint(105);
            // The fourth column takes whatever remains of the 520-point budget: 520 - 105 - 180 -
            // 105 = 130 points.
            table.AddColumn().Width = Unit.FromPoint(520 - table.Columns[0].Width - table.Columns[1].Width - table.Columns[2].Width);

            Row row;
            row = table.AddRow();
            row.Cells[0].AddParagraph("Прибор:").Format.Font.Bold = true;
            row.Cells[1].AddParagraph(config.Manufacturer.sFullNameDevice).Format.Font.Bold = true;

            row = table.AddRow();
            row.Cells[0].AddParagraph("Версия ПО:");
            row.Cells[1].AddParagraph(config.Manufacturer.sVerFirmware);

            row = table.AddRow();
            row.Cells[0].AddParagraph("Заводской номер:");
            row.Cells[1].AddParagraph(config.sFactoryNumber);

            row.Cells[2].AddParagraph("Ед. энергии:");
            row.Cells[3].AddParagraph(config.UnitEnergy.sValue);

            row = table.AddRow();
            row.Cells[0].AddParagraph("Номер абонента:");
            // Casting to uint and formatting with "d7" zero-pads to at least seven digits, for
            // example 1234 prints as "0001234". A negative value wraps when cast, so -1 would
            // print as 4294967295.
            row.Cells[1].AddParagraph(((uint)config.iSbrNumber).ToString("d7"));

            row.Cells[2].AddParagraph("Ед. давления:");
            row.Cells[3].AddParagraph(config.UnitPressure.sValue);

            row = table.AddRow();
            row.Cells[0].AddParagraph("Система 1:");
            // Formats System[0] through ConvMdnAlg.Convert with the invariant culture and no
            // parameter, then takes ToString of the returned object. A null result would throw
            // here.
            row.Cells[1].AddParagraph(new ConvMdnAlg().Convert(config.System[0], typeof(string), null, System.Globalization.CultureInfo.InvariantCulture).ToString());

            row.Cells[2].AddParagraph("Тип теплоносителя:");
            row.Cells[3].AddParagraph(config.TypeCoolant.sValue);

            row = table.AddRow();
            row.Cells[0].AddParagraph("Система 2:");
            row.Cells[1].AddParagraph(new ConvMdnAlg().Convert(config.System[1], typeof(string), null, System.Globalization.CultureInfo.InvariantCulture).ToString());

            // An empty paragraph acts as vertical spacing between blocks; the same pattern recurs
            // before each heading below.
            section.AddParagraph();

            section.AddParagraph("Параметры связи.").Format.Font.Bold = true;

            section.AddParagraph(string.Format("Версия протокола ModBus: {0}", config.VerModBus));
            table = section.AddTable();
            table.Borders.Visible = true;
            table.TopPadding = Unit.FromPoint(1);
            table.BottomPadding = Unit.FromPoint(1);
            table.Rows.Alignment = RowAlignment.Center;
            table.Rows.VerticalAlignment = VerticalAlignment.Center;
            table.Format.Alignment = ParagraphAlignment.Center;
            // Each bordered table splits 520 points evenly with integer division: 520 / 5 = 104
            // points per column here, 520 / 8 = 65, 520 / 6 = 86 and 520 / 3 = 173, so totals can
            // fall slightly short of 520.
            int count = 5;
            for (int i = 0; i < count; ++i)
            {
                table.AddColumn().Width = Unit.FromPoint(520 / count);
            }

            row = table.AddRow();
            row.Cells[0].AddParagraph("Порт");
            row.Cells[1].AddParagraph("Протокол");
            row.Cells[2].AddParagraph("Сетевой адрес");
            row.Cells[3].AddParagraph("Скорость");
            row.Cells[4].AddParagraph("Паритет");

            row = table.AddRow();
            row.Cells[0].AddParagraph("UART1");
            row.Cells[1].AddParagraph(config.uart1.Protocol.sValue);
            row.Cells[2].AddParagraph(config.uart1.byAdr.ToString());
            row.Cells[3].AddParagraph(config.uart1.Speed.sValue);
            row.Cells[4].AddParagraph(config.uart1.Parity.sValue);

            // Cells are addressed by index, so filling cell 2 before cell 1 does not change their
            // placement.
            row = table.AddRow();
            row.Cells[0].AddParagraph("UART4");
            row.Cells[2].AddParagraph(config.uart4.byAdr.ToString());
            row.Cells[1].AddParagraph(config.uart4.Protocol.sValue);
            row.Cells[3].AddParagraph(config.uart4.Speed.sValue);
            row.Cells[4].AddParagraph(config.uart4.Parity.sValue);

            section.AddParagraph();

            section.AddParagraph("Расходомеры.").Format.Font.Bold = true;
            section.AddParagraph("Контроль КЗ: " + config.ShortCircuitMonitor.sValue);
            // string.Format uses the current culture, so "F1" prints one decimal with the
            // culture's separator, for example 2.5 or 2,5.
            section.AddParagraph(string.Format("Канал Rev1: {0}   Макс. ΔM₁₂: {1:F1}%", config.Rev1.sValue, config.dMaxDiffMassCh12));
            section.AddParagraph(string.Format("Канал Rev2: {0}   Макс. ΔM₃₄: {1:F1}%", config.Rev2.sValue, config.dMaxDiffMassCh34));

            table = section.AddTable();
            table.Borders.Visible = true;
            table.TopPadding = Unit.FromPoint(1);
            table.BottomPadding = Unit.FromPoint(1);
            table.Rows.Alignment = RowAlignment.Center;
            table.Rows.VerticalAlignment = VerticalAlignment.Center;
            table.Format.Alignment = ParagraphAlignment.Center;
            count = 8;
            for (int i = 0; i < count; ++i)
            {
                table.AddColumn().Width = Unit.FromPoint(520 / count);
            }

            row = table.AddRow();
            row.Cells[0].AddParagraph("Канал");
            row.Cells[1].AddParagraph("Включен");
            row.Cells[2].AddParagraph("Фильтр");
            row.Cells[3].AddParagraph("DN");
            row.Cells[4].AddParagraph("Ед. измер.");
            row.Cells[5].AddParagraph("Вес импульса");
            row.Cells[6].AddParagraph("Макс. расход");
            row.Cells[7].AddParagraph("Мин. расход");

            // One row per flow-meter channel, six in all; row labels are 1-based while
            // config.flowMeterChs is read with 0-based indexes.
            count = 6;
            for (int i = 0; i < count; ++i)
            {
                row = table.AddRow();
                row.Cells[0].AddParagraph(string.Format("Канал {0}", i + 1));
                row.Cells[1].AddParagraph(config.flowMeterChs[i].Enable.sValue);
                row.Cells[2].AddParagraph(config.flowMeterChs[i].Filter.sValue);
                row.Cells[3].AddParagraph(config.flowMeterChs[i].diameterFlowMeter.sValue);
                row.Cells[4].AddParagraph(config.flowMeterChs[i].Unit.sValue);
                // Pulse weight prints with two decimals and the flow limits with three, each
                // followed by its unit text.
                row.Cells[5].AddParagraph(string.Format("{0:F2} л/имп", config.flowMeterChs[i].dPulseWeight));
                row.Cells[6].AddParagraph(string.Format("{0:F3} м³/ч", config.flowMeterChs[i].dMaxFlow));
                row.Cells[7].AddParagraph(string.Format("{0:F3} м³/ч", config.flowMeterChs[i].dMinFlow));
            }

            section.AddParagraph();

            section.AddParagraph("Датчики давления.").Format.Font.Bold = true;
            table = section.AddTable();
            table.Borders.Visible = true;
            table.TopPadding = Unit.FromPoint(1);
            table.BottomPadding = Unit.FromPoint(1);
            table.Rows.Alignment = RowAlignment.Center;
            table.Rows.VerticalAlignment = VerticalAlignment.Center;
            table.Format.Alignment = ParagraphAlignment.Center;
            count = 5;
            for (int i = 0; i < count; ++i)
            {
                table.AddColumn().Width = Unit.FromPoint(520 / count);
            }

            row = table.AddRow();
            row.Cells[0].AddParagraph("Канал");
            row.Cells[1].AddParagraph("Включен");
            row.Cells[2].AddParagraph("Выходной сигнал");
            row.Cells[3].AddParagraph("Макс. давление");
            row.Cells[4].AddParagraph("Давление для энтальпии");

            // Seven pressure channels, read from config.sensorsPressureChs indexes 0 to 6.
            count = 7;
            for (int i = 0; i < count; ++i)
            {
                row = table.AddRow();
                row.Cells[0].AddParagraph(string.Format("Канал {0}", i + 1));
                row.Cells[1].AddParagraph(config.sensorsPressureChs[i].Enable.sValue);
                row.Cells[2].AddParagraph(config.sensorsPressureChs[i].Out.sValue);
                row.Cells[3].AddParagraph(string.Format("{0:F1} кПа", config.sensorsPressureChs[i].dMaxPressure));
                row.Cells[4].AddParagraph(string.Format("{0:F1} кПа", config.sensorsPressureChs[i].dEnthalpyPressure));
            }

            section.AddParagraph();

            section.AddParagraph("Датчики температуры.").Format.Font.Bold = true;
            // Borderless two-column table with three rows created up front, so the cells below can
            // be filled by row and column index in any order.
            table = section.AddTable();
            table.Borders.Visible = false;
            table.TopPadding = Unit.FromPoint(1);
            table.BottomPadding = Unit.FromPoint(1);
            table.Rows.Alignment = RowAlignment.Center;
            table.Rows.VerticalAlignment = VerticalAlignment.Center;

            count = 2;
            for (int i = 0; i < count; ++i)
            {
                table.AddColumn().Width = Unit.FromPoint(520 / count);
            }

            count = 3;
            for (int i = 0; i < count; ++i)
            {
                table.AddRow();
            }
            table.Rows[0].Cells[0].AddParagraph(string.Format("Мин. разность температур (Δt₁₂): {0:F2} °C", config.dMinDiffTemperCh12));
            table.Rows[1].Cells[0].AddParagraph(string.Format("Мин. разность температур (Δt₃₄): {0:F2} °C", config.dMinDiffTemperCh34));
            table.Rows[2].Cells[0].AddParagraph(string.Format("Мин. разность температур (Δt₅₆): {0:F2} °C", config.dMinDiffTemperCh56));
            // The firmware version chooses the layout. At 3.25 or below only one constant is
            // printed, in row 0, leaving rows 1 and 2 of column 1 empty. Above 3.25 the winter
            // constant, the summer constant and the winter period fill all three rows.
            if (config.Manufacturer.ver <= 3.25)
            {
                table.Rows[0].Cells[1].AddParagraph(string.Format("Константа холодной воды: {0}", config.dConstCoolWtr));
            }
            else
            {
                table.Rows[0].Cells[1].AddParagraph(string.Format("Константа холодной воды (зима): {0}", config.uConstCoolWtr));
                table.Rows[1].Cells[1].AddParagraph(string.Format("Константа холодной воды (лето): {0}", config.uConstCoolWtrSummer));
                // "D2" zero-pads each day and month to two digits, for example day 1 and month 10
                // print as "01.10".
                table.Rows[2].Cells[1].AddParagraph(string.Format("Зимний период с {0:D2}.{1:D2} по {2:D2}.{3:D2}", config.DayBeginWinter, config.MonthBeginWinter, config.DayEndWinter, config.MonthEndWinter));
            }

            // The per-channel temperature table follows the threshold table directly, with no
            // spacer paragraph between them.
            table = section.AddTable();
            table.Borders.Visible = true;
            table.TopPadding = Unit.FromPoint(1);
            table.BottomPadding = Unit.FromPoint(1);
            table.Rows.Alignment = RowAlignment.Center;
            table.Rows.VerticalAlignment = VerticalAlignment.Top;
            table.Format.Alignment = ParagraphAlignment.Center;

            count = 3;
            for (int i = 0; i < count; ++i)
            {
                table.AddColumn().Width = Unit.FromPoint(520 / count);
            }

            row = table.AddRow();
            row.Cells[0].AddParagraph("Канал");
            row.Cells[1].AddParagraph("Включен");
            row.Cells[2].AddParagraph("Тип");

            // Seven temperature channels, read from config.sensorsTemperChs indexes 0 to 6.
            count = 7;
            for (int i = 0; i < count; ++i)
            {
                row = table.AddRow();
                row.Cells[0].AddParagraph(string.Format("Канал {0}", i + 1));
                row.Cells[1].AddParagraph(config.sensorsTemperChs[i].Enable.sValue);
                row.Cells[2].AddParagraph(config.sensorsTemperChs[i].Type.sValue);
            }

            // A new section is opened, so the agreed values and reactions begin on a new page;
            // this section's page setup and footers are not set here.
            section = document.AddSection();
            section.AddParagraph("Договорные значения.").Format.Font.Bold = true;

            table = section.AddTable();
            table.Borders.Visible = true;
            table.TopPadding = Unit.FromPoint(1);
            table.BottomPadding = Unit.FromPoint(1);
            table.Rows.Alignment = RowAlignment.Center;
            table.Rows.VerticalAlignment = VerticalAlignment.Center;
            table.Format.Alignment = ParagraphAlignment.Center;

            count = 8;
            for (int i = 0; i < count; ++i)
            {
                table.AddColumn().Width = Unit.FromPoint(520 / count);
            }

            // Eight rows: row 0 holds the four group headings and rows 1 to 7 hold channels. Flow
            // fills rows 1 to 6 and energy rows 1 to 3, so the lower cells of those columns stay
            // empty.
            count = 8;
            for (int i = 0; i < count; ++i)
            {
                table.AddRow();
            }
            table.Rows[0].Cells[0].AddParagraph("Расход");
            // MergeRight = 1 spans each heading over its label column and its value column, giving
            // four two-column groups across the eight columns.
            table.Rows[0].Cells[0].MergeRight = 1;

            table.Rows[0].Cells[2].AddParagraph("Давление");
            table.Rows[0].Cells[2].MergeRight = 1;

            table.Rows[0].Cells[4].AddParagraph("Температура");
            table.Rows[0].Cells[4].MergeRight = 1;

            table.Rows[0].Cells[6].AddParagraph("Энергия");
            table.Rows[0].Cells[6].MergeRight = 1;

            count = 6;
            for (int i = 0; i < count; ++i)
            {
                table.Rows[i + 1].Cells[0].AddParagraph(string.Format("Канал {0}", i + 1));
                // "G29" prints up to 29 significant digits without padding trailing zeros, for
                // example 12.5 rather than 12.500.
                table.Rows[i + 1].Cells[1].AddParagraph(string.Format("{0:G29} м³", config.Agreed.AgreedFlow[i]));
            }

            count = 7;
            for (int i = 0; i < count; ++i)
            {
                table.Rows[i + 1].Cells[2].AddParagraph(string.Format("Канал {0}", i + 1));
                table.Rows[i + 1].Cells[3].AddParagraph(string.Format("{0:G29} кПа", config.Agreed.AgreedPressure[i]));
            }

            count = 7;
            for (int i = 0; i < count; ++i)
            {
                table.Rows[i + 1].Cells[4].AddParagraph(string.Format("Канал {0}", i + 1));
                table.Rows[i + 1].Cells[5].AddParagraph(string.Format("{0:G29} °С", config.Agreed.AgreedTemper[i]));
            }

            count = 3;
            for (int i = 0; i < count; ++i)
            {
                // Maps loop index 0, 1, 2 to labels 1, 2, 4, so AgreedEnergy[2] appears as channel
                // 4, matching the Q₁, Q₂, Q₄ grouping in the system reaction table.
                table.Rows[i + 1].Cells[6].AddParagraph(string.Format("Канал {0}", i != 2 ? i + 1 : i + 2));
                table.Rows[i + 1].Cells[7].AddParagraph(string.Format("{0:G29} Гкал/ч", config.Agreed.AgreedEnergy[i]));
            }

            section.AddParagraph();
            section.AddParagraph("Реакция на канальные нештатные ситуации.").Format.Font.Bold = true;
            section.AddParagraph("Расходомеры").Format.Font.Bold = true;
            table = section.AddTable();
            table.Borders.Visible = true;
            table.TopPadding = Unit.FromPoint(1);
            table.BottomPadding = Unit.FromPoint(1);
            table.Rows.Alignment = RowAlignment.Center;
            table.Rows.VerticalAlignment = VerticalAlignment.Center;
            table.Format.Alignment = ParagraphAlignment.Center;
            // Six equal columns of 86 points: a channel label plus five reaction settings.
            count = 6;
            for (int i = 0; i < count; ++i)
            {
                table.AddColumn().Width = Unit.FromPoint(520 / count);
            }

            row = table.AddRow();
            row.Cells[0].AddParagraph("Канал");
            row.Cells[1].AddParagraph("Реакция на КЗ");
            row.Cells[2].AddParagraph("Реакция на \"сухую\" трубу");
            row.Cells[3].AddParagraph("Реакция на низкий расход");
            row.Cells[4].AddParagraph("Реакция на превышение расхода");
            row.Cells[5].AddParagraph("Реакция на реверсивный расход");

            count = 6;
            for (int i = 0; i < count; ++i)
            {
                row = table.AddRow();
                row.Cells[0].AddParagraph(string.Format("Канал {0}", i + 1));
                // Each reaction array is indexed by channel 0 to 5, so every array must hold at
                // least six entries.
                row.Cells[1].AddParagraph(config.reaction.reactionFlowMeters.rtnShortCircuit[i].sValue);
                row.Cells[2].AddParagraph(config.reaction.reactionFlowMeters.rtnZeroConsumption[i].sValue);
                row.Cells[3].AddParagraph(config.reaction.reactionFlowMeters.rtnLowConsumption[i].sValue);
                row.Cells[4].AddParagraph(config.reaction.reactionFlowMeters.rtnExcessConsumption[i].sValue);
                row.Cells[5].AddParagraph(config.reaction.reactionFlowMeters.rtnRevConsumption[i].sValue);
            }

            section.AddParagraph("Датчики давления").Format.Font.Bold = true;
            table = section.AddTable();
            table.Borders.Visible = true;
            table.TopPadding = Unit.FromPoint(1);
            table.BottomPadding = Unit.FromPoint(1);
            table.Rows.Alignment = RowAlignment.Center;
            table.Rows.VerticalAlignment = VerticalAlignment.Center;
            table.Format.Alignment = ParagraphAlignment.Center;
            count = 3;
            for (int i = 0; i < count; ++i)
            {
                table.AddColumn().Width = Unit.FromPoint(520 / count);
            }

            row = table.AddRow();
            row.Cells[0].AddParagraph("Канал");
            row.Cells[1].AddParagraph("Реакция на КЗ");
            row.Cells[2].AddParagraph("Реакция на превышение давления");

            // Seven rows, one per pressure channel, each with its short-circuit and over-pressure
            // reaction.
            count = 7;
            for (int i = 0; i < count; ++i)
            {
                row = table.AddRow();
                row.Cells[0].AddParagraph(string.Format("Канал {0}", i + 1));
                row.Cells[1].AddParagraph(config.reaction.reactionSensorsPressure.rtnShortCircuit[i].sValue);
                row.Cells[2].AddParagraph(config.reaction.reactionSensorsPressure.rtnExcessPressure[i].sValue);
            }

            section.AddParagraph("Датчики температуры").Format.Font.Bold = true;
            table = section.AddTable();
            table.Borders.Visible = true;
            table.TopPadding = Unit.FromPoint(1);
            table.BottomPadding = Unit.FromPoint(1);
            table.Rows.Alignment = RowAlignment.Center;
            table.Rows.VerticalAlignment = VerticalAlignment.Center;
            table.Format.Alignment = ParagraphAlignment.Center;
            count = 2;
            for (int i = 0; i < count; ++i)
            {
                table.AddColumn().Width = Unit.FromPoint(520 / count);
            }

            row = table.AddRow();
            row.Cells[0].AddParagraph("Канал");
            row.Cells[1].AddParagraph("Реакция на КЗ");

            count = 7;
            for (int i = 0; i < count; ++i)
            {
                row = table.AddRow();
                row.Cells[0].AddParagraph(string.Format("Канал {0}", i + 1));
                row.Cells[1].AddParagraph(config.reaction.reactionSensorsTemper.rtnShortCircuit[i].sValue);
            }
            // An empty row whose first cell spans both columns separates the per-channel rows from
            // the temperature-difference rows that follow in the same table.
            row = table.AddRow();
            row.Cells[0].MergeRight = 1;

            row = table.AddRow();
            row.Cells[0].AddParagraph("Разница температур");
            row.Cells[1].AddParagraph("Реакция на низкую разницу температур");
            // The three pair labels line up by index with rtnLowDiffTemper[0..2].
            string[] strTemperCh = new string[] { "t₁-t₂", "t₃-t₄", "t₅-t₆" };
            count = 3;
            for (int i = 0; i < count; ++i)
            {
                row = table.AddRow();
                row.Cells[0].AddParagraph(strTemperCh[i]);
                row.Cells[1].AddParagraph(config.reaction.reactionSensorsTemper.rtnLowDiffTemper[i].sValue);
            }

            section.AddParagraph();
            section.AddParagraph("Реакция на системные нештатные ситуации.").Format.Font.Bold = true;
            table = section.AddTable();
            table.Borders.Visible = true;
            table.TopPadding = Unit.FromPoint(1);
            table.BottomPadding = Unit.FromPoint(1);
            table.Rows.Alignment = RowAlignment.Center;
            table.Rows.VerticalAlignment = VerticalAlignment.Center;
            table.Format.Alignment = ParagraphAlignment.Center;

            count = 6;
            for (int i = 0; i < count; ++i)
            {
                table.AddColumn().Width = Unit.FromPoint(520 / count);
            }

            // Row 0 groups the six columns into three two-column headings, one per energy
            // quantity.
            row = table.AddRow();
            row.Cells[0].AddParagraph("Влияющие на энергию Q₁");
            row.Cells[0].MergeRight = 1;

            row.Cells[2].AddParagraph("Влияющие на энергию Q₂");
            row.Cells[2].MergeRight = 1;

            row.Cells[4].AddParagraph("Влияющие на энергию Q₄");
            row.Cells[4].MergeRight = 1;

            row = table.AddRow();
            row.Cells[0].AddParagraph("Реакция на НС");
            row.Cells[1].AddParagraph("Реакция на негативное значение Q₁");
            row.Cells[2].AddParagraph("Реакция на НС");
            row.Cells[3].AddParagraph("Реакция на негативное значение Q₂");
            row.Cells[4].AddParagraph("Реакция на НС");
            row.Cells[5].AddParagraph("Реакция на негативное значение Q₄");

            // One data row: for each i from 0 to 2, cell i*2 takes the channel-fault reaction and
            // cell i*2 + 1 the negative-energy reaction, so i = 2 fills cells 4 and 5 under the Q₄
            // heading.
            row = table.AddRow();
            count = 3;
            for (int i = 0; i < count; ++i)
            {
                row.Cells[i * 2].AddParagraph(config.reaction.reactionSystem.rtnChannelFault[i].sValue);
                row.Cells[i * 2 + 1].AddParagraph(config.reaction.reactionSystem.rtnNegativeEnergy[i].sValue);
            }
            return document;
        }
        /// <summary>
        /// Builds the statement for the system chosen by stnsExport.iSystem from configuration,
        /// hourly or daily records, current values and currentValueLast. Only the channels reported
        /// visible for that system get columns. With no records it shows a message box and returns
        /// a document holding only the header block.
        /// </summary>
        public static Document CreateReport(in AppViewModel appViewModel, in CStnsExport stnsExport)
        {
            CConfigDevice config = appViewModel.config;
            // iSystem 0 selects the eMdnSystem1 table and any other value selects eMdnSystem2; the
            // entry within it is picked by the system's MdnSys.Index.
            CConst.StructMdn mdnSys = ((stnsExport.iSystem == 0) ? CConst.eMdnSystem1 : CConst.eMdnSystem2)[config.System[stnsExport.iSystem].MdnSys.Index];

            // Turns a visibility mask into the indexes of its true entries in ascending order, for
            // example {true, false, true} becomes {0, 2}; the same conversion follows for
            // pressure, temperature and energy.
            int[] flowChs = appViewModel.VisibilityFlowChs(stnsExport.iSystem).Select((v, i) => v ? i : -1).Where(v => v != -1).ToArray();
            int[] pressureChs = appViewModel.VisibilityPressureChs(stnsExport.iSystem).Select((v, i) => v ? i : -1).Where(v => v != -1).ToArray();
            int[] temperChs = appViewModel.VisibilityTemperChs(stnsExport.iSystem).Select((v, i) => v ? i : -1).Where(v => v != -1).ToArray();
            int[] energyChs = appViewModel.VisibilityEnergyChs(mdnSys.chsMdn).Select((v, i) => v ? i : -1).Where(v => v != -1).ToArray();

            // The raw temperature mask is kept as a separate array because the
            // accumulated-interval table further down tests channel pairs by position in it.
            bool[] isVisibleTemperCh = appViewModel.VisibilityTemperChs(stnsExport.iSystem);
            {
                // When no entry of chsMdn uses temperature channel 7 (index 6 here), index 6 is
                // dropped from the column list and cleared in the mask, even if reported visible.
                if (!mdnSys.chsMdn.Where(x => x.temperature == 7).Any() && Array.IndexOf(temperChs, 6) != -1)
                {
                    temperChs = temperChs.Where(v => v != 6).ToArray();
                    isVisibleTemperCh[6] = false;
                }
            }
            {
                // Same rule for pressure channel 7; no mask is updated because only pressureChs is
                // used for pressure afterwards.
                if (!mdnSys.chsMdn.Where(x => x.pressure == 7).Any() && Array.IndexOf(pressureChs, 6) != -1)
                {
                    pressureChs = pressureChs.Where(v => v != 6).ToArray();
                }
            }

            Document document = new Document();
            document.Info.Title = "Отчёт по прибору с зав. номером " + config.sFactoryNumber;
            document.Info.Author = "USBDataViewer";

            DefineStyles(document);

            // Same page setup as the other overload except a 35-point left margin; orientation is
            // decided later from the width of the main table.
            Section section = document.LastSection ?? document.AddSection();
            section.PageSetup = document.DefaultPageSetup.Clone();
            section.PageSetup.TopMargin = Unit.FromPoint(35);
            section.PageSetup.BottomMargin = Unit.FromPoint(35);
            section.PageSetup.RightMargin = Unit.FromPoint(25);
            section.PageSetup.LeftMargin = Unit.FromPoint(35);
            section.PageSetup.PageFormat = PageFormat.A4;
            section.PageSetup.OddAndEvenPagesHeaderFooter = true;
            section.PageSetup.StartingNumber = 1;
            section.PageSetup.FooterDistance = Unit.FromPoint(20);

            Paragraph paragraph = new Paragraph();
            paragraph.AddPageField();
            paragraph.Format.Alignment = ParagraphAlignment.Center;
            section.Footers.Primary.Add(paragraph);
            section.Footers.EvenPage.Add(paragraph.Clone());

            // Borderless header table: the third column takes 550 - 105 - 150 = 295 points and
            // later hosts the nested flow-meter table.
            Table table = section.AddTable();
            table.Borders.Visible = false;
            table.TopPadding = Unit.FromPoint(1);
            table.BottomPadding = Unit.FromPoint(1);
            table.Rows.Alignment = RowAlignment.Center;
            table.Rows.VerticalAlignment = VerticalAlignment.Top;
            table.AddColumn().Width = Unit.FromPoint(105);
            table.AddColumn().Width = Unit.FromPoint(150);
            table.AddColumn().Width = Unit.FromPoint(550 - table.Columns[0].Width - table.Columns[1].Width);

            Row row;
            row = table.AddRow();
            row.Cells[0].AddParagraph("Тип теплосчётчика:");
            row.Cells[1].AddParagraph(config.Manufacturer.sFullNameDevice);

            row = table.AddRow();
            row.Cells[0].AddParagraph("Номер теплосчётчика:");
            row.Cells[1].AddParagraph(config.sFactoryNumber);

            row = table.AddRow();
            row.Cells[0].AddParagraph("Номер абонента:");
            row.Cells[1].AddParagraph(((uint)config.iSbrNumber).ToString("d7"));

            row = table.AddRow();
            row.Cells[0].AddParagraph("Адрес установки:");
            // A null address makes the ?. expression null, and null > 0 is false, so both null and
            // empty addresses print the underline placeholder.
            if (stnsExport.sAddress?.Length > 0)
            {
                row.Cells[1].AddParagraph(stnsExport.sAddress);
            }
            else
            {
                row.Cells[1].AddParagraph("______________________");
            }
            // The formulas text sits in column 2 of the address row and spans into the next row
            // through MergeDown.
            row.Cells[2].AddParagraph(mdnSys.formulas);            
            row.Cells[2].MergeDown = 1;

            row = table.AddRow();
            row.Cells[0].AddParagraph("Система:");
            row.Cells[1].AddParagraph((stnsExport.iSystem + 1).ToString());

            row = table.AddRow();
            row.Cells[0].AddParagraph("Исполнение:");
            // Combines the scheme name, the algorithm number shown 1-based and the scheme comment
            // on a new line; for name "A1" and algorithm index 0 it reads "A1-1." then the
            // comment.
            row.Cells[1].AddParagraph($"{mdnSys.name}-{appViewModel.iAlgSystems[stnsExport.iSystem] + 1}.\n{mdnSys.comment}");
            // The execution row spans columns 1 and 2 so the longer text can use the space the
            // formulas and nested table leave free.
            row.Cells[1].MergeRight = 1;

            // Column 2 of rows 0 to 2 is merged into one cell and the flow-meter table is nested
            // inside it, beside the first three header rows.
            table.Rows[0].Cells[2].MergeDown = 2;
            Table tableFlowMeters = table.Rows[0].Cells[2].Elements.AddTable();
            // Columns.Width is the width used for columns that set none, so each of the six
            // columns gets 45 points, 270 points in all, within the 295-point host column.
            tableFlowMeters.Columns.Width = Unit.FromPoint(45);
            tableFlowMeters.Borders.Visible = true;
            tableFlowMeters.Rows.Alignment = RowAlignment.Right;
            tableFlowMeters.Rows.VerticalAlignment = VerticalAlignment.Center;
            tableFlowMeters.Format.Alignment = ParagraphAlignment.Center;
            for (int i = 0; i < 6; i++)
            {
                tableFlowMeters.AddColumn();
            }

            tableFlowMeters.Columns[0].Format.Font.Bold = true;

            row = tableFlowMeters.AddRow();
            row.Format.Font.Bold = true;
            row.Cells[0].AddParagraph("Канал\nрасхода");
            row.Cells[1].AddParagraph("ДУ");
            row.Cells[2].AddParagraph("Gmin,\nм³/ч");
            row.Cells[3].AddParagraph("Gmax,\nм³/ч");
            row.Cells[4].AddParagraph("К,\nл/имп");
            row.Cells[5].AddParagraph("Fmax,\nГц");

            // One row per visible flow channel, labelled with its 1-based number.
            foreach (int flowCh in flowChs)
            {
                decimal gmax = config.flowMeterChs[flowCh].dMaxFlow, gmin = config.flowMeterChs[flowCh].dMinFlow, k = config.flowMeterChs[flowCh].dPulseWeight;
                row = tableFlowMeters.AddRow();
                row.Cells[0].AddParagraph((flowCh + 1).ToString());
                row.Cells[1].AddParagraph(config.flowMeterChs[flowCh].diameterFlowMeter.sValue);
                row.Cells[2].AddParagraph(gmin.ToString("F3"));
                row.Cells[3].AddParagraph(gmax.ToString("F3"));
                row.Cells[4].AddParagraph(k.ToString("F2"));
                // Maximum pulse frequency: Gmax in m³/h times 1000 / 3600 gives litres per second,
                // and dividing by the pulse weight in l/pulse gives pulses per second. For Gmax 36
                // and K 1: 36 * 1000 / 3600 = 10 l/s, printed as 10.000 Hz. A zero pulse weight
                // makes this decimal division throw.
                row.Cells[5].AddParagraph(((gmax * 1000 / 3600) / k).ToString("F3"));
            }

            // Current values are copied into a list; their first and last entries are read only in
            // the IsOpenFile branches of the integrator table.
            List<CCurrentValues> currentValues = new List<CCurrentValues>(appViewModel.currentValues.ToList());
            List<CRangeValues> rangeValues;
            if (stnsExport.IsHourly)
            {
                rangeValues = new List<CRangeValues>(appViewModel.hourlyValues.ToList());
            }
            else
            {
                rangeValues = new List<CRangeValues>(appViewModel.dailyValues.ToList());
            }

            // Without records there is nothing to total, so the method returns after the header
            // block and the message; the caller still receives a document.
            if (!rangeValues.Any())
            {
                CGlobal.InfoMessageBox("Нет данных за выбранный период времени!");
                return document;
            }

            {
                // Daily records are treated as stamped at the end of their day. If the first stamp
                // falls exactly at midnight, one tick is subtracted so the start date shows the
                // previous day. Either branch takes one tick off the last stamp: 00:00 on the 5th
                // prints as the 4th.
                if (false == stnsExport.IsHourly)
                {
                    var date = rangeValues.First().time;
                    var dt = date == rangeValues.First().time.Date ? rangeValues.First().time - new TimeSpan(1) : rangeValues.First().time;
                    DateTime buf1 = dt, buf2 = rangeValues.Last().time - new TimeSpan(1);
                    // In this branch IsHourly is false, so the label inside the heading always
                    // resolves to the daily wording.
                    paragraph = section.AddParagraph($"Ведомость учета параметров теплоснабжения.\nСтатистические данные с {buf1:dd.MM.yy} по {buf2:dd.MM.yy} ({(stnsExport.IsHourly ? "часовые" : "суточные")})", "Heading1");
                }
                else
                {
                    DateTime buf1 = rangeValues.First().time, buf2 = rangeValues.Last().time - new TimeSpan(1);
                    paragraph = section.AddParagraph($"Ведомость учета параметров теплоснабжения.\nСтатистические данные с {buf1:dd.MM.yy} по {buf2:dd.MM.yy} ({(stnsExport.IsHourly ? "часовые" : "суточные")})", "Heading1");
                }
            }

            table = section.AddTable();
            // "Table1" is the 8-point style from DefineStyles, inheriting zero paragraph spacing
            // from "Table2".
            table.Style = "Table1";
            table.Borders.Visible = true;
            table.TopPadding = Unit.FromCentimeter(0);
            table.BottomPadding = Unit.FromCentimeter(0);
            table.Rows.Alignment = RowAlignment.Center;
            table.Rows.VerticalAlignment = VerticalAlignment.Center;
            table.Format.Alignment = ParagraphAlignment.Center;

            // Columns added without an explicit width take this 45-point default; the orientation
            // check further down relies on the same rule.
            table.Columns.Width = Unit.FromPoint(45);
            // The first column holds the date: 56 points for hourly rows, which print time and
            // date, and 32 for daily rows, which print the date only.
            if (stnsExport.IsHourly)
            {
                table.AddColumn().Width = Unit.FromPoint(56);
            }
            else
            {
                table.AddColumn().Width = Unit.FromPoint(32);
            }

            // Column order is date, energy, flow, two optional difference columns, temperature,
            // pressure, operating time. The header rows, each data row and the totals row fill
            // cells by advancing idxCell in this same order, so all four places must change
            // together.
            foreach (var energyCh in energyChs)
            {
                table.AddColumn();
            }

            foreach (var flowCh in flowChs)
            {
                table.AddColumn();
            }

            // Flow-difference columns appear for system 0 when flow indexes 0 and 1 are both
            // visible and the scheme is A1, A4 or A13, or for system 1 when indexes 2 and 3 are
            // visible and the scheme is A1 or A13. The difference itself is taken between the
            // first two entries of flowChs.
            bool isFlowDiff =
                (stnsExport.iSystem == 0 &&
                 flowChs.Count(x => x == 0 || x == 1) == 2 &&
                 (mdnSys.name == "A1" || mdnSys.name == "A4" || mdnSys.name == "A13")) ||
                (stnsExport.iSystem == 1 &&
                 flowChs.Count(x => x == 2 || x == 3) == 2 &&
                 (mdnSys.name == "A1" || mdnSys.name == "A13"));
            if (isFlowDiff)
            {
                table.AddColumn();
                table.AddColumn();
            }

            foreach (var temperCh in temperChs)
            {
                table.AddColumn().Width = Unit.FromPoint(30);
            }
            foreach (var pressureCh in pressureChs)
            {
                table.AddColumn();
            }
            table.AddColumn().Width = Unit.FromPoint(32);

            // Three bold header rows: group headings, per-channel labels, and sub-labels for the
            // difference columns; other headings span the rows they need with MergeDown.
            table.AddRow().Format.Font.Bold = true;
            table.AddRow().Format.Font.Bold = true;
            table.AddRow().Format.Font.Bold = true;

            // The selected unit indexes choose the unit labels for the headings and the value
            // formats further down.
            string strUniFlow = CGlobal.eUnitFlow[stnsExport.iUnitFlow];
            string strUniPres = CGlobal.eUnitPressure[stnsExport.iUnitPressure];
            string strUniEnerg = CGlobal.eUnitEnergy[stnsExport.iUnitEnergy];

            int idxCell;
            Cell cell;
            // Totals a 16-bit counter across records by counting each drop as one wrap of 65536
            // and adding last minus first. For {65530, 10, 20}: one drop gives 65536, and 20 -
            // 65530 = -65510, so the total is 26. An empty array makes First throw, so this must
            // only run on non-empty records.
            long TimeCounting(ushort[] time)
            {
                long total = 0;
                ushort previous = time.First();
                foreach (ushort value in time)
                {
                    if (value < previous)
                    {
                        total += 65536;
                    }
                    previous = value;
                }
                total += time.Last() - time.First();
                return total;
            }

            // The date heading spans all three header rows; idxCell starts at 0 here and is
            // advanced before each following heading cell.
            cell = table.Rows[0].Cells[idxCell = 0];
            cell.AddParagraph("Дата");
            cell.MergeDown = 2;
            foreach (var energyCh in energyChs)
            {
                cell = table.Rows[0].Cells[++idxCell];
                // Adding the channel index to the subscript-one character yields the matching
                // subscript digit, for example index 3 gives ₄.
                cell.AddParagraph(string.Format("Энергия Q{0:s}, {1:s}", (char)('₁' + energyCh), strUniEnerg));
                cell.MergeDown = 2;
            }

            // Labels indexed by channel number and shared by the flow, temperature and pressure
            // headings; every entry is non-empty, so each heading gets its label and a line break
            // before the symbol.
            string[] tempersName = { "Труб.1", "Труб.2", "Труб.3", "Труб.4", "Труб.5", "Труб.6", "Труб.7" };
            if (flowChs.Any())
            {
                // The flow heading spans one column per visible flow channel but not the
                // difference columns; the cell then moves to row 1 of the same column for the
                // first channel label.
                cell = table.Rows[0].Cells[++idxCell];
                cell.AddParagraph((stnsExport.iUnitFlow == 0 ? "Объём, " : "Масса, ") + strUniFlow);
                cell.MergeRight = flowChs.Length - 1;
                cell = table.Rows[cell.Row.Index + 1].Cells[cell.Column.Index];

                // The first channel reuses the cell already placed under the heading; later
                // channels advance idxCell, so channel labels land in consecutive columns.
                bool firstFlow = false;
                foreach (var flowCh in flowChs)
                {
                    if (firstFlow)
                    {
                        cell = table.Rows[cell.Row.Index].Cells[++idxCell];
                    }
                    else
                    {
                        firstFlow = true;
                    }

                    cell.AddParagraph(string.Format("{0}{1}{2:s}", (tempersName[flowCh] == string.Empty ? string.Empty : tempersName[flowCh] + "\n"), (stnsExport.iUnitFlow == 0 ? "V" : "М"), (char)('₁' + flowCh)));
                    // MergeDown = 1 lets each channel label fill rows 1 and 2, since only the
                    // difference columns use row 2.
                    cell.MergeDown = 1;
                }

                if (isFlowDiff)
                {
                    // The difference heading spans two columns in row 1, with the negative and
                    // positive sub-labels in row 2 beneath it.
                    cell = table.Rows[cell.Row.Index].Cells[++idxCell];
                    cell.AddParagraph(string.Format("Разность {0}{1} - {0}{2}", stnsExport.iUnitFlow == 0 ? "V" : "М", (char)('₁' + flowChs[0]), (char)('₁' + flowChs[1])));
                    cell.MergeRight = 1;
                    cell = table.Rows[cell.Row.Index + 1].Cells[cell.Column.Index];
                    cell.AddParagraph("Отриц.\n( - )");
                    cell = table.Rows[cell.Row.Index].Cells[++idxCell];
                    cell.AddParagraph("Полож.\n( + )");
                }
            }
            if (temperChs.Any())
            {
                cell = table.Rows[0].Cells[++idxCell];
                cell.AddParagraph("Температура, °C");
                cell.MergeRight = temperChs.Length - 1;
                // Uses idxCell directly, which equals the heading cell's column index at this
                // point, like the Column.Index form used for flow and pressure.
                cell = table.Rows[cell.Row.Index + 1].Cells[idxCell];
                {
                    bool firstTemper = false;
                    foreach (var temperCh in temperChs)
                    {
                        if (firstTemper)
                        {
                            cell = table.Rows[cell.Row.Index].Cells[++idxCell];
                        }
                        else
                        {
                            firstTemper = true;
                        }

                        cell.AddParagraph(string.Format("{0}t{1}", (tempersName[temperCh] == string.Empty ? string.Empty : tempersName[temperCh] + "\n"), (char)('₁' + temperCh)));
                        cell.MergeDown = 1;
                    }
                }
            }
            if (pressureChs.Any())
            {
                cell = table.Rows[0].Cells[++idxCell];
                cell.AddParagraph("Давление, " + strUniPres);
                cell.MergeRight = pressureChs.Length - 1;
                cell = table.Rows[cell.Row.Index + 1].Cells[cell.Column.Index];
                {
                    bool first = false;
                    foreach (var pressureCh in pressureChs)
                    {
                        if (first)
                        {
                            cell = table.Rows[cell.Row.Index].Cells[++idxCell];
                        }
                        else
                        {
                            first = true;
                        }
                        cell.AddParagraph(string.Format("{0}p{1}", (tempersName[pressureCh] == string.Empty ? string.Empty : tempersName[pressureCh] + "\n"), (char)('₁' + pressureCh)));
                        cell.MergeDown = 1;
                    }
                }
            }
            // The operating-time heading spans all three header rows in the last column.
            cell = table.Rows[0].Cells[++idxCell];
            cell.AddParagraph("Время работы Траб, ч");
            cell.MergeDown = 2;

            // Running totals per column; flow gets two extra slots when difference columns exist,
            // the second-to-last for negative and the last for positive differences, matching the
            // totals row order.
            decimal[] eng = new decimal[energyChs.Length];
            float[] flow = new float[isFlowDiff ? flowChs.Length + 2 : flowChs.Length];
            float[] temper = new float[temperChs.Length];
            decimal[] pressure = new decimal[pressureChs.Length];

            double totOpworktime = 0;
            string formatFlow = CGlobal.StringFormatFlow(stnsExport.iUnitFlow), formatPressure = CGlobal.StringFormatPressure(stnsExport.iUnitPressure), formatTemper = CGlobal.StringFormatTemper(), formatEnergy = CGlobal.StringFormatEnergy(stnsExport.iUnitEnergy);
            foreach (var range in rangeValues)
            {
                CBaseValues v = range.rangeValue;
                row = table.AddRow();

                idxCell = 0;
                // Hourly rows print time and date. Daily rows stamped exactly at midnight are
                // shown one day earlier, so a record stamped 00:00 on the 3rd prints as the 2nd;
                // other stamps are kept.
                if (stnsExport.IsHourly)
                {
                    row.Cells[idxCell].AddParagraph($"{range.time:HH:mm dd.MM.yy}");
                }
                else
                {
                    DateTime tyme = range.time;
                    if (range.time == range.time.Date)
                    {
                        tyme -= new TimeSpan(1, 0, 0, 0);
                    }
                    row.Cells[idxCell].AddParagraph($"{tyme:dd.MM.yy}");
                }

                for (int i = 0; i < energyChs.Length; i++)
                {
                    // Energy is read per channel and then per selected unit index, printed with
                    // the selected energy format and added to the column total.
                    decimal valueEnergy = v.energy[energyChs[i]][stnsExport.iUnitEnergy];
                    row.Cells[++idxCell].AddParagraph(valueEnergy.ToString(formatEnergy));
                    eng[i] += valueEnergy;
                }
                for (int i = 0; i < flowChs.Length; i++)
                {
                    // Unit index 0 selects volume, any other value selects mass, for the row value
                    // and its total alike.
                    float valueFlow = stnsExport.iUnitFlow == 0 ? v.volume[flowChs[i]] : v.mass[flowChs[i]];
                    row.Cells[++idxCell].AddParagraph(valueFlow.ToString(formatFlow));
                    flow[i] += valueFlow;
                }
                if (isFlowDiff)
                {
                    // First listed channel minus second. A negative result goes to the negative
                    // column and total; zero or positive goes to the positive one. For 5.0 - 7.5 =
                    // -2.5 the negative cell shows the value and the positive cell "---".
                    float valueFlow = stnsExport.iUnitFlow == 0 ?
                        (v.volume[flowChs[0]] - v.volume[flowChs[1]]) :
                        (v.mass[flowChs[0]] - v.mass[flowChs[1]]);
                    if (valueFlow < 0)
                    {
                        flow[flow.Length - 2] += valueFlow;
                        row.Cells[++idxCell].AddParagraph(valueFlow.ToString(formatFlow));
                        row.Cells[++idxCell].AddParagraph("---");
                    }
                    else
                    {
                        flow[flow.Length - 1] += valueFlow;
                        row.Cells[++idxCell].AddParagraph("---");
                        row.Cells[++idxCell].AddParagraph(valueFlow.ToString(formatFlow));
                    }
                }
                for (int i = 0; i < temperChs.Length; i++)
                {
                    // Period average temperature; the sum is kept so the totals row can print the
                    // mean over all records.
                    float valueTemper = range.avgTemper[temperChs[i]];
                    row.Cells[++idxCell].AddParagraph(valueTemper.ToString(formatTemper));
                    temper[i] += valueTemper;
                }
                for (int i = 0; i < pressureChs.Length; i++)
                {
                    decimal valuePressure = range.avgPressure[pressureChs[i]][stnsExport.iUnitPressure];
                    row.Cells[++idxCell].AddParagraph(valuePressure.ToString(formatPressure));
                    pressure[i] += valuePressure;
                }

                // Operating time is converted from seconds to hours, for example 5400 s prints as
                // 1.50.
                double opworktime = v.tsTurnOnTime.TotalSeconds / 3600;
                row.Cells[++idxCell].AddParagraph($"{opworktime:F2}");
                totOpworktime += opworktime;
            }
            idxCell = 0;
            {
                row = table.AddRow();
                row.Format.Font.Bold = true;
                // The totals row walks the cells in the same column order as the data rows,
                // starting after the label cell.
                row.Cells[idxCell++].AddParagraph("Итого:");
                if (eng != null)
                    foreach (var value in eng)
                    {
                        row.Cells[idxCell++].AddParagraph(value.ToString(formatEnergy));
                    }

                // Flow totals include the two difference slots when present, so they line up with
                // the difference columns.
                foreach (var value in flow)
                {
                    row.Cells[idxCell++].AddParagraph(value.ToString(formatFlow));
                }

                if (rangeValues.Any())
                {
                    // Temperature and pressure are averaged, not summed: records of 60, 62 and 64
                    // give 186 / 3 = 62.
                    foreach (var value in temper)
                    {
                        row.Cells[idxCell++].AddParagraph((value / (rangeValues.Count)).ToString(formatTemper));
                    }

                    foreach (var value in pressure)
                    {
                        row.Cells[idxCell++].AddParagraph((value / rangeValues.Count).ToString(formatPressure));
                    }
                }

                row.Cells[idxCell++].AddParagraph($"{totOpworktime:F2}");
            }

            // Sums column widths, using the 45-point table default for columns with no width of
            // their own. The landscape choice below then depends on whether that sum fits between
            // the page margins.
            Unit areaWidth = default;
            foreach (Column col in table.Columns)
            {
                if (col.Width.IsEmpty)
                {
                    areaWidth += table.Columns.Width.Point;
                }
                else
                {
                    areaWidth += col.Width.Point;
                }
            }
            // The orientation is set on the section after the table is built, so it applies to the
            // whole section, the header block and the later tables included.
            if (areaWidth.Point < section.PageSetup.PageWidth.Point - section.PageSetup.LeftMargin.Point - section.PageSetup.RightMargin.Point)
            {
                section.PageSetup.Orientation = Orientation.Portrait;
            }
            else
            {
                section.PageSetup.Orientation = Orientation.Landscape;
            }

            section.AddParagraph();
            table = section.AddTable();
            table.Style = "Table2";
            table.Borders.Visible = true;
            table.TopPadding = Unit.FromCentimeter(0);
            table.BottomPadding = Unit.FromCentimeter(0);
            table.Rows.Alignment = RowAlignment.Center;
            table.Format.Alignment = ParagraphAlignment.Center;
            table.Rows.VerticalAlignment = VerticalAlignment.Center;

            // Every column of this table takes the 60-point default: two per visible flow channel,
            // plus one per temperature pair.
            table.Columns.Width = Unit.FromPoint(60);
            int count = flowChs.Length * 2;
            for (int i = 0; i < count; ++i)
            {
                table.AddColumn();
            }

            // Pairs are mask indexes 0-1, 2-3 and 4-5, and a pair gets a column only when both of
            // its channels are visible; index 6 never forms a pair.
            for (int chPair = 0; chPair < 3; chPair++)
            {
                if (isVisibleTemperCh[chPair * 2] && isVisibleTemperCh[chPair * 2 + 1])
                {
                    table.AddColumn();
                }
            }
            for (int i = 0; i < 3; ++i)
            {
                table.AddRow();
            }
            table.Rows[0].Format.Font.Bold = true;
            table.Rows[1].Format.Font.Bold = true;

            table.Rows[0].Cells[0].AddParagraph("Накопленные интервалы времени за отчетный период, ч");
            // The title cell spans every column, so its MergeRight is the column count minus one.
            table.Rows[0].Cells[0].MergeRight = table.Columns.Count - 1;

            idxCell = 0;
            foreach (var flowCh in flowChs)
            {
                table.Rows[1].Cells[idxCell].AddParagraph($"Тmin{(char)('₁' + flowCh)}");
                // Each cell totals its counter over all records with TimeCounting and prints the
                // whole-number result with two decimals, for example 26.00.
                table.Rows[2].Cells[idxCell++].AddParagraph(TimeCounting(rangeValues.Select(x => x.timeLowFlowChs[flowCh]).ToArray()).ToString("F2"));

                table.Rows[1].Cells[idxCell].AddParagraph($"Тmax{(char)('₁' + flowCh)}");
                table.Rows[2].Cells[idxCell++].AddParagraph(TimeCounting(rangeValues.Select(x => x.timeOverFlowChs[flowCh]).ToArray()).ToString("F2"));
            }
            for (int chPair = 0; chPair < 3; chPair++)
            {
                if (isVisibleTemperCh[chPair * 2] && isVisibleTemperCh[chPair * 2 + 1])
                {
                    // Subscripts follow the pair: chPair 1 gives ₃₄, and the counter is read from
                    // timeLowDiffTemper at that pair index.
                    table.Rows[1].Cells[idxCell].AddParagraph($"ТΔt{(char)('₁' + chPair * 2)}{(char)('₁' + chPair * 2 + 1)}");
                    table.Rows[2].Cells[idxCell++].AddParagraph(TimeCounting(rangeValues.Select(x => x.timeLowDiffTemper[chPair]).ToArray()).ToString("F2"));
                }
            }
            // KeepTogether with the first row kept with all the others keeps the whole table on
            // one page.
            table.KeepTogether = true;
            table.Rows[0].KeepWith = table.Rows.Count - 1;

            section.AddParagraph();
            table = section.AddTable();
            table.Style = "Table2";
            table.Borders.Visible = true;
            table.TopPadding = Unit.FromCentimeter(0);
            table.BottomPadding = Unit.FromCentimeter(0);
            table.Rows.Alignment = RowAlignment.Center;
            table.Rows.VerticalAlignment = VerticalAlignment.Center;
            // The label column is widened to 140 points and the other four keep 84 each, 476
            // points in all.
            table.Columns.Width = Unit.FromPoint(84);
            count = 5;
            for (int i = 0; i < count; ++i)
            {
                table.AddColumn().Format.Alignment = ParagraphAlignment.Center;
            }

            table.Columns[0].Width = Unit.FromPoint(140);
            table.Columns[0].Format.Alignment = ParagraphAlignment.Left;

            row = table.AddRow();
            row.Format.Font.Bold = true;
            row.Cells[0].AddParagraph("Показания интеграторов");
            // Begin and end readings are filled only when IsOpenFile is true, and then the
            // current-value list must be non-empty or First and Last throw. Otherwise the rows
            // keep only their labels.
            if (appViewModel.IsOpenFile)
            {
                row.Cells[1].AddParagraph($"На {currentValues.First().time:HH:mm dd.MM.yyyy}");
                row.Cells[2].AddParagraph($"На {currentValues.Last().time:HH:mm dd.MM.yyyy}");
            }
            row.Cells[3].AddParagraph("Результат за период");
            row.Cells[4].AddParagraph($"На {appViewModel.currentValueLast.time:HH:mm dd.MM.yyyy}");

            decimal energBeg = default, energEnd = default;
            float flowBeg = default, flowEnd = default;
            count = energyChs.Length;

            for (int i = 0; i < count; ++i)
            {
                row = table.AddRow();
                row.Cells[0].AddParagraph($"Количество теплоты Q{(char)('₁' + energyChs[i])}, {strUniEnerg}");
                if (appViewModel.IsOpenFile)
                {
                    energBeg = currentValues.First().energy[energyChs[i]][stnsExport.iUnitEnergy];
                    energEnd = currentValues.Last().energy[energyChs[i]][stnsExport.iUnitEnergy];
                    row.Cells[1].AddParagraph(energBeg.ToString(formatEnergy));
                    row.Cells[2].AddParagraph(energEnd.ToString(formatEnergy));

                    // Counts each drop in a channel's energy between consecutive records as one
                    // wrap and adds the wrap limit in GJ. The begin-to-end difference is then
                    // added to the selected unit, and the result is read back through the same
                    // unit index.
                    EnergyUnit res = new EnergyUnit();
                    for (int j = 1; j < rangeValues.Count; j++)
                    {
                        if (rangeValues[j].energy[energyChs[i]] < rangeValues[j - 1].energy[energyChs[i]])
                        {
                            res.GJ += CConst.LIMIT_ENERGY_GJ;
                        }
                    }
                    res[stnsExport.iUnitEnergy] += energEnd - energBeg;
                    row.Cells[3].AddParagraph(res[stnsExport.iUnitEnergy].ToString(formatEnergy));
                    row.Cells[4].AddParagraph(appViewModel.currentValueLast.energy[energyChs[i]][stnsExport.iUnitEnergy].ToString(formatEnergy));
                }
            }

            count = flowChs.Length;
            for (int i = 0; i < count; ++i)
            {
                row = table.AddRow();
                row.Cells[0].AddParagraph(string.Format("{0} теплоносителя {1}{2:s}, {3}", (stnsExport.iUnitFlow == 0 ? "Объём" : "Масса"), (stnsExport.iUnitFlow == 0 ? "V" : "М"), (char)('₁' + flowChs[i]), strUniFlow));
                if (appViewModel.IsOpenFile)
                {
                    flowBeg = stnsExport.iUnitFlow == 0 ? currentValues.First().volume[flowChs[i]] : currentValues.First().mass[flowChs[i]];
                    flowEnd = stnsExport.iUnitFlow == 0 ? currentValues.Last().volume[flowChs[i]] : currentValues.Last().mass[flowChs[i]];
                    row.Cells[1].AddParagraph(flowBeg.ToString(formatFlow));
                    row.Cells[2].AddParagraph(flowEnd.ToString(formatFlow));

                    // Flow uses the same wrap rule on records, with a volume or mass limit. With
                    // one drop, begin 900 and end 100, the result is the limit plus (100 - 900),
                    // that is the limit minus 800.
                    float add = 0;
                    if (stnsExport.iUnitFlow == 0)
                    {
                        for (int j = 1; j < rangeValues.Count; j++)
                        {
                            if (rangeValues[j].volume[flowChs[i]] < rangeValues[j - 1].volume[flowChs[i]])
                            {
                                add += CConst.LIMIT_VOLUME;
                            }
                        }
                    }
                    else
                    {
                        for (int j = 1; j < rangeValues.Count; j++)
                        {
                            if (rangeValues[j].mass[flowChs[i]] < rangeValues[j - 1].mass[flowChs[i]])
                            {
                                add += CConst.LIMIT_MASS;
                            }
                        }
                    }

                    add += flowEnd - flowBeg;

                    row.Cells[3].AddParagraph(add.ToString(formatFlow));
                    row.Cells[4].AddParagraph((stnsExport.iUnitFlow == 0 ? appViewModel.currentValueLast.volume[flowChs[i]] : appViewModel.currentValueLast.mass[flowChs[i]]).ToString(formatFlow));
                }
            }

            row = table.AddRow();
            row.Cells[0].AddParagraph($"Время работы Траб, ч");
            if (appViewModel.IsOpenFile)
            {
                // Counters in the current values are elapsed times; the period result is end minus
                // begin, converted to hours with two decimals.
                TimeSpan beg = currentValues.First().tsTurnOnTime, end = currentValues.Last().tsTurnOnTime;
                row.Cells[1].AddParagraph((beg.TotalSeconds / 3600).ToString("F2"));
                row.Cells[2].AddParagraph((end.TotalSeconds / 3600).ToString("F2"));
                row.Cells[3].AddParagraph(((end - beg).TotalSeconds / 3600).ToString("F2"));
                row.Cells[4].AddParagraph((appViewModel.currentValueLast.tsTurnOnTime.TotalSeconds / 3600).ToString("F2"));
            }

            row = table.AddRow();
            row.Cells[0].AddParagraph("Время нормальной работы системы " + (stnsExport.iSystem + 1).ToString() + " Тнорм, ч");
            if (appViewModel.IsOpenFile)
            {
                // Normal-operation time is read per system, using the same iSystem index as the
                // rest of the statement.
                TimeSpan beg = currentValues.First().tsTurnOnTimeSys[stnsExport.iSystem], end = currentValues.Last().tsTurnOnTimeSys[stnsExport.iSystem];
                row.Cells[1].AddParagraph((beg.TotalSeconds / 3600).ToString("F2"));
                row.Cells[2].AddParagraph((end.TotalSeconds / 3600).ToString("F2"));
                row.Cells[3].AddParagraph(((end - beg).TotalSeconds / 3600).ToString("F2"));
                row.Cells[4].AddParagraph((appViewModel.currentValueLast.tsTurnOnTimeSys[stnsExport.iSystem].TotalSeconds / 3600).ToString("F2"));
            }

            row = table.AddRow();
            row.Cells[0].AddParagraph($"Время простоя Тпрст, ч");
            if (appViewModel.IsOpenFile)
            {
                TimeSpan beg = currentValues.First().tsDownTime, end = currentValues.Last().tsDownTime;
                row.Cells[1].AddParagraph((beg.TotalSeconds / 3600).ToString("F2"));
                row.Cells[2].AddParagraph((end.TotalSeconds / 3600).ToString("F2"));
                row.Cells[3].AddParagraph(((end - beg).TotalSeconds / 3600).ToString("F2"));
                row.Cells[4].AddParagraph((appViewModel.currentValueLast.tsDownTime.TotalSeconds / 3600).ToString("F2"));
            }

            // A signature row spans every column. Hiding the left, bottom and right borders leaves
            // only the top line, and the 30-point space before gives room above the signature
            // lines.
            row = table.AddRow();
            row.Cells[0].MergeRight = table.Columns.Count - 1;
            row.Cells[0].Format.Alignment = ParagraphAlignment.Left;
            row.Cells[0].Format.SpaceBefore = Unit.FromPoint(30);
            row.Cells[0].Borders.Left.Visible = false;
            row.Cells[0].Borders.Bottom.Visible = false;
            row.Cells[table.Columns.Count - 1].Borders.Right.Visible = false;
            row.Cells[0].AddParagraph("Представитель абонента _______________________________________");
            row.Cells[0].AddParagraph("Представитель теплосети _______________________________________");

            // The readings table is kept on one page in the same way as the interval table.
            table.KeepTogether = true;
            table.Rows[0].KeepWith = table.Rows.Count - 1;
            return document;
        }

        /// <summary>
        /// Adds a section cloned from the default page setup, with numbering from 1, zero footer
        /// distance and bottom margin, and a centred page number in both the odd and the even
        /// footer.
        /// </summary>
        static void DefineContentSection(Document document)
        {
            Section section = document.AddSection();
            section.PageSetup = document.DefaultPageSetup.Clone();
            section.PageSetup.OddAndEvenPagesHeaderFooter = true;
            section.PageSetup.StartingNumber = 1;
            section.PageSetup.FooterDistance = Unit.FromMillimeter(0);
            section.PageSetup.BottomMargin = Unit.FromMillimeter(0);

            Paragraph paragraph = new Paragraph();
            paragraph.AddPageField();
            paragraph.Format.Alignment = ParagraphAlignment.Center;
            section.Footers.Primary.Add(paragraph);
            section.Footers.EvenPage.Add(paragraph.Clone());
        }

        /// <summary>
        /// Sets Normal to black Calibri with no keep-with-next, and Heading1 to 14-point bold
        /// centred text with 15-point spacing and no page break. It also adds "Table2" with zero
        /// paragraph spacing and "Table1" at 8 points. Adding the styles again to the same document
        /// is not guarded against.
        /// </summary>
        public static void DefineStyles(Document document)
        {
            Style style = document.Styles["Normal"];
            style.Font.Name = "Calibri";
            style.Font.Color = MigraDocCore.DocumentObjectModel.Colors.Black;
            style.ParagraphFormat.KeepWithNext = false;

            Style styleHeading1 = document.Styles["Heading1"];
            styleHeading1.Font.Size = Unit.FromPoint(14);
            styleHeading1.Font.Bold = true;
            styleHeading1.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            styleHeading1.ParagraphFormat.PageBreakBefore = false;
            styleHeading1.ParagraphFormat.SpaceBefore = Unit.FromPoint(15);
            styleHeading1.ParagraphFormat.SpaceAfter = Unit.FromPoint(15);

            Style style2 = document.Styles.AddStyle("Table2", "Normal");
            style2.ParagraphFormat.SpaceBefore = Unit.FromMillimeter(0);
            style2.ParagraphFormat.SpaceAfter = Unit.FromMillimeter(0);

            // "Table1" is based on "Table2", so "Table2" has to be added first; it inherits the
            // zero spacing and changes only the font size.
            Style style1 = document.Styles.AddStyle("Table1", "Table2");
            style1.Font.Size = Unit.FromPoint(8);

            // Right-aligned tab at 160 mm for headers and centred tab at 80 mm for footers.
            document.Styles["Header"].ParagraphFormat.AddTabStop(Unit.FromMillimeter(160), TabAlignment.Right);
            document.Styles["Footer"].ParagraphFormat.AddTabStop(Unit.FromMillimeter(80), TabAlignment.Center);
        }
    }
}
