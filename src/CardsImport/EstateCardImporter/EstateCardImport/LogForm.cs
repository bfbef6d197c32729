/*
 * Shows log records from the Logs table of logDS in a read-only grid, tints Error and Warn rows,
 * and exports the grid to a file. On Load the grid is rebound to the current logDS, and its column
 * headers come from the table's column captions. The Save menu opens a file dialog and picks an
 * exporter by the chosen extension. Semicolon text and Excel output use the grid's visible
 * columns, while XML output writes the whole table. Any export exception is shown in an error box
 * rather than propagated.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using NLog;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using BorderStyle = NPOI.SS.UserModel.BorderStyle;

namespace EstateCardImport
{
    public partial class LogForm : Form
    {
        /// <summary>
        /// Code page 1251 is used for .txt and .csv output instead of the StreamWriter default.
        /// </summary>
        private readonly Encoding _writeEncoding = Encoding.GetEncoding(1251);

        public LogForm() {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e) {
            Close();
        }

        private void LogForm_Load(object sender, EventArgs e) {
            // Each grid column's DataPropertyName must name a column of the Logs table, because
            // the header text is taken from that DataColumn's Caption.
            foreach(DataGridViewColumn col in dgvLogs.Columns)
                col.HeaderText = logDS.Logs.Columns[col.DataPropertyName].Caption;
            // Rebinding here means the grid shows whatever dataset the public logDS field holds at
            // load time, not only the instance created in InitializeComponent.
            logsBindingSource.DataSource = logDS;
            dgvLogs.AutoResizeColumns();
        }

        private void dgvLogs_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
            if (e.RowIndex >= 0) {
                // The level is read from the hidden Level column, which holds the LogLevel
                // ordinal, and the cast assumes that cell holds a boxed int. CellFormatting fires
                // once per cell, so each cell of an Error or Warn row is tinted on its own, and
                // other levels keep the default background.
                LogLevel logLevel = LogLevel.FromOrdinal((int)dgvLogs["Level", e.RowIndex].Value);
                if (logLevel == LogLevel.Error)
                    dgvLogs[e.ColumnIndex, e.RowIndex].Style.BackColor = Color.MistyRose;
                if (logLevel == LogLevel.Warn)
                    dgvLogs[e.ColumnIndex, e.RowIndex].Style.BackColor = Color.Linen;
            }
        }

        private void SaveToTxt(string fileName) {
            // The new-row placeholder is subtracted only when adding rows is allowed. The designer
            // turns that off, so every bound row is written.
            int rowsCount = dgvLogs.RowCount - (dgvLogs.AllowUserToAddRows ? 1 : 0);
            using (StreamWriter writer = new StreamWriter(fileName, false, _writeEncoding)) {
                for (int r = 0; r < rowsCount; r++) {
                    string row = "";
                    foreach (DataGridViewColumn col in dgvLogs.Columns) {
                        if (!col.Visible)
                            continue;
                        // Each visible value is followed by ';', so the hidden Level column is
                        // skipped and every line ends with a semicolon, for example
                        // "1;Error;date;text;". No header line is written.
                        row += dgvLogs[col.Index, r].Value + ";";
                    }
                    writer.WriteLine(row);
                }
            }
        }

        /// <summary>
        /// HSSFWorkbook produces the .xls format and XSSFWorkbook the .xlsx format, and both go
        /// through the same SaveToExcel layout.
        /// </summary>
        private void SaveToExcel2003(string fileName) {
            SaveToExcel(new HSSFWorkbook(), fileName);
        }

        private void SaveToExcel2007(string fileName) {
            SaveToExcel(new XSSFWorkbook(), fileName);
        }

        /// <summary>
        /// Writes the visible header texts in bold in sheet row 0 and puts grid row r in sheet row
        /// r+1, with every value stored as a string and given thin borders.
        /// </summary>
        private void SaveToExcel(IWorkbook workbook, string fileName) {
            //Создаем инструменты для работы с книгой Excel
            //Шрифт для заголовка
            IFont fontHeader = workbook.CreateFont();
            fontHeader.FontHeightInPoints = 11;
            fontHeader.FontName = "Calibri";
            fontHeader.Boldweight = (short)FontBoldWeight.Bold;
            //Стиль для заголовка
            ICellStyle headerStyle = workbook.CreateCellStyle();
            headerStyle.SetFont(fontHeader);
            headerStyle.BorderLeft = BorderStyle.Thin;
            headerStyle.BorderTop = BorderStyle.Thin;
            headerStyle.BorderRight = BorderStyle.Thin;
            headerStyle.BorderBottom = BorderStyle.Thin;
            //Шрифт для записей
            IFont fontRecord = workbook.CreateFont();
            fontRecord.FontHeightInPoints = 11;
            fontRecord.FontName = "Calibri";
            //Стиль для записей
            ICellStyle recordStyle = workbook.CreateCellStyle();
            recordStyle.SetFont(fontRecord);
            recordStyle.BorderLeft = BorderStyle.Thin;
            recordStyle.BorderTop = BorderStyle.Thin;
            recordStyle.BorderRight = BorderStyle.Thin;
            recordStyle.BorderBottom = BorderStyle.Thin;

            //Количество строк
            int rowsCount = dgvLogs.RowCount - (dgvLogs.AllowUserToAddRows ? 1 : 0);

            //Создаем страницу книги (для Excel 97-2003 более 65536 строк объединить в одном файле нельзя)
            ISheet sheet = workbook.CreateSheet("Лист1");
            //Создаем строку с заголовками таблицы
            IRow headerRow = sheet.CreateRow(0);
            //Заполняем заголовки
            int cIndex = 0;
            foreach (DataGridViewColumn col in dgvLogs.Columns) {
                if (!col.Visible)
                    continue;
                // cIndex counts only visible columns so the sheet has no gaps. With Level hidden,
                // grid columns 0, 1, 3 and 4 land in sheet columns 0, 1, 2 and 3.
                ICell headerCell = headerRow.CreateCell(cIndex);
                headerCell.CellStyle = headerStyle;
                headerCell.SetCellValue(col.HeaderText);
                cIndex++;
            }
            //Заполняем данные
            for (int r = 0; r < rowsCount; r++) {
                IRow dataRow = sheet.CreateRow(r+1);
                cIndex = 0;
                foreach (DataGridViewColumn col in dgvLogs.Columns) {
                    if (!col.Visible)
                        continue;
                    object val = dgvLogs[col.Index, r].Value;
                    ICell cell = dataRow.CreateCell(cIndex);
                    cell.CellStyle = recordStyle;
                    cell.SetCellValue(val.ToString());
                    cIndex++;
                }
            }

            //Автоподбор ширины
            cIndex = dgvLogs.Columns.Count;
            // The sweep runs from the grid's total column count down to 0, which covers every
            // written sheet column.
            while(cIndex >= 0) {
                sheet.AutoSizeColumn(cIndex);
                cIndex--;
            }

            //Сохраняем
            using(FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write)) {
                workbook.Write(fs);
            }
        }

        private void SaveToXml(string fileName) {
            // Goes through the binding source to the dataset, so the output is the full Logs
            // table, including the Level column that is hidden in the grid.
            BindingSource source = dgvLogs.DataSource as BindingSource;
            LogDS ds = source.DataSource as LogDS;
            ds.Logs.WriteXml(fileName);
        }

        private void tsSaveLog_Click(object sender, EventArgs e) {
            try {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "CSV документ (*.csv)|*.csv|Текстовый документ (*.txt)|*.txt|Книга Excel 97-2003 (*.xls)|*.xls|Книга Excel (*.xlsx)|*.xlsx|" +
                                "CSV документ (*.csv)|*.csv|Xml-данные (*.xml)|*.xml|Все файлы (*.*)|*.*";
                dialog.FileName = "doc.csv";

                if (dialog.ShowDialog() == DialogResult.OK) {
                    string fileName = dialog.FileName;
                    if (String.IsNullOrEmpty(fileName))
                        return;
                    // The extension is lower-cased so that ".XLS" matches. Any other extension,
                    // such as one saved under "All files", throws NotSupportedException, which the
                    // catch turns into an error box in place of the success message.
                    string ext = Path.GetExtension(fileName).ToLower();
                    switch (ext) {
                        case ".xml": {
                            SaveToXml(fileName);
                            break;
                        }
                        case ".txt":
                        case ".csv": {
                            SaveToTxt(fileName);
                            break;
                        }
                        case ".xls": {
                            SaveToExcel2003(fileName);
                            break;
                        }
                        case ".xlsx": {
                            SaveToExcel2007(fileName);
                            break;
                        }
                        default:
                            throw new NotSupportedException();
                    }
                    MessageBox.Show("Данные сохранены в файл.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            } catch (Exception exc) {
                MessageBox.Show(exc.ToString(), "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
