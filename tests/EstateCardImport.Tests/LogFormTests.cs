/*
 * Checks that after an import with problems the log window lists the problem rows, colours them by
 * level and writes them to semicolon-separated text, Excel 2007 and XML. The flow is to import
 * into a temporary workspace, fill the form's data set with Program.FillLog, show the form and
 * read its grid, then call each private save method and read its file back.
 */
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using Xunit;

namespace EstateCardImport.Tests
{
    public class LogFormTests
    {
        /// <summary>
        /// Calls the form's non-public instance save method by name with the target path, and
        /// returns that path so the call can sit inside the code that reads the file.
        /// </summary>
        private static string Save(LogForm form, string method, string fileName)
        {
            typeof(LogForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { fileName });
            return fileName;
        }

        [Fact]
        public void LogWindow_ShowsProblemRows_AndSavesThemAsTextExcelAndXml()
        {
            using (Workspace ws = new Workspace(ImportTests.Cards))
            using (LogForm form = new LogForm())
            {
                ImportTests.ImportWithProblems(ws);
                Program.FillLog(form.logDS);
                form.Show();
                // Processes pending window messages after Show, before the grid and its cell
                // styles are read.
                Application.DoEvents();

                DataGridView grid = Workspace.Find<DataGridView>(form, "dgvLogs");
                Assert.Equal(new[] { "15 Error", "16 Warn" },
                    grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["RowNum"].Value + " " + r.Cells["levelDataGridViewTextBoxColumn"].Value));
                Assert.Equal("Не заполнено поле \"Инвентарный номер\".", grid["messageDataGridViewTextBoxColumn", 0].Value);
                // Error rows are expected in MistyRose and Warn rows in Linen.
                Assert.Equal(new[] { Color.MistyRose, Color.Linen }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["RowNum"].Style.BackColor));

                // The text file is read in code page 1251. Two log rows give exactly two lines, so
                // no header line is written.
                string[] lines = File.ReadAllLines(Save(form, "SaveToTxt", Path.Combine(ws.Folder, "log.csv")), Encoding.GetEncoding(1251));
                Assert.Equal(2, lines.Length);
                Assert.StartsWith("15;Error;", lines[0]);
                // Each line ends with a trailing semicolon after the message field.
                Assert.EndsWith(";Не заполнено поле \"Инвентарный номер\".;", lines[0]);

                using (FileStream fs = File.OpenRead(Save(form, "SaveToExcel2007", Path.Combine(ws.Folder, "log.xlsx"))))
                {
                    ISheet sheet = WorkbookFactory.Create(fs).GetSheetAt(0);
                    // Sheet row 0 holds the column captions. Row 2 holds the second log row, with
                    // its cells stored as strings.
                    Assert.Equal(new[] { "Строка", "Уровень" }, new[] { 0, 1 }.Select(c => sheet.GetRow(0).GetCell(c).StringCellValue));
                    Assert.Equal(new[] { "16", "Warn" }, new[] { 0, 1 }.Select(c => sheet.GetRow(2).GetCell(c).StringCellValue));
                }

                DataSet saved = new DataSet();
                saved.ReadXml(Save(form, "SaveToXml", Path.Combine(ws.Folder, "log.xml")));
                // Read back from XML, RowNum values come back as strings, not numbers.
                Assert.Equal(new[] { "15", "16" }, saved.Tables["Logs"].Rows.Cast<DataRow>().Select(r => r["RowNum"]));
            }
        }
    }
}
