/*
 * Builds a throw-away folder holding cards XML, an empty history and a statement spreadsheet laid
 * out the way the importer reads it. Import runs the importer built by Program.CreateImporter.
 * Meanwhile, a handler on Application.Idle waits for the modal code selector window and drives it.
 * Parallel test runs are off for the assembly because that handler and Application.OpenForms are
 * process-wide, so tests running at the same time would see each other's dialogs. Card and
 * HistoryEntries reload the files after an import so tests can inspect them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EstateCardImport.Tests
{
    /// <summary>
    /// Временная папка с ведомостью, карточками и историей; запуск импорта так, как его соединяет Program
    /// </summary>
    public sealed class Workspace : IDisposable
    {
        /// <summary>
        /// Caption text keyed by zero-based column index, written into sheet row 11.
        /// </summary>
        private static readonly Dictionary<int, string> Headers = new Dictionary<int, string>
        {
            { 1, "Инв. номер" }, { 3, "Наименование" }, { 9, "Кол-во" }, { 11, "Дата ввода" }, { 15, "Срок исп." },
            { 16, "Фактический срок эксплуатации" }, { 18, "Мес. норма %" }, { 20, "Балансовая" }, { 24, "Аморт." },
            { 29, "Остаточная" }, { 30, "Движение имущества" }, { 31, "№ ходатайства" }, { 32, "Дата ходатайства" },
            { 33, "Основание" }
        };

        /// <summary>
        /// Колонки значений строки ведомости: № п.п., инв. номер, наименование, кол-во, дата ввода, балансовая,
        /// амортизация, остаточная, движение, № ходатайства, дата ходатайства, основание
        /// </summary>
        private static readonly int[] Columns = { 0, 1, 3, 9, 11, 20, 24, 29, 30, 31, 32, 33 };

        /// <summary>
        /// The GUID in "N" format, with no hyphens, gives each instance its own folder.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "eci-" + Guid.NewGuid().ToString("N"));
        public string Statement { get { return Path.Combine(Folder, "statement.xls"); } }
        public string Cards { get { return Path.Combine(Folder, "cards.xml"); } }
        public string History { get { return Path.Combine(Folder, "history.xml"); } }

        public Workspace(string cards)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Cards, cards);
            // History starts as an empty root element.
            File.WriteAllText(History, "<history/>");
        }

        public void Dispose()
        {
            // The recursive delete also removes the statement and any saved log files.
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// Записывает ведомость на дату <paramref name="date"/>: строка из одной ячейки - группа счета, иначе строка объекта;
        /// значение, начинающееся с "=", - формула
        /// </summary>
        public static void WriteStatement(string path, string date, params object[][] rows)
        {
            // A path ending in ".xlsx" gets an XSSF workbook. Any other path gets a binary .xls
            // workbook.
            IWorkbook book = path.EndsWith(".xlsx") ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("Лист1");
            // The statement date goes in row 2, column 5, as "на " followed by the date.
            sheet.CreateRow(2).CreateCell(5).SetCellValue("на " + date);
            sheet.CreateRow(10).CreateCell(0).SetCellValue("№ п.п.");
            IRow header = sheet.CreateRow(11);
            foreach (var h in Headers)
                header.CreateCell(h.Key).SetCellValue(h.Value);
            IRow row;
            for (int i = 0; i < rows.Length; i++)
            {
                // Data rows start at sheet row 13, leaving row 12 blank. Value c goes to column
                // Columns[c], so three values land in columns 0, 1 and 3. At most 12 values fit,
                // and each must be a double or a string.
                row = sheet.CreateRow(13 + i);
                for (int c = 0; c < rows[i].Length; c++)
                {
                    if (rows[i][c] is double)
                        row.CreateCell(Columns[c]).SetCellValue((double)rows[i][c]);
                    else if (((string)rows[i][c]).StartsWith("="))
                        row.CreateCell(Columns[c]).SetCellFormula(((string)rows[i][c]).Substring(1));
                    else
                        row.CreateCell(Columns[c]).SetCellValue((string)rows[i][c]);
                }
            }
            // The total row follows the last data row directly. With two data rows in sheet rows
            // 13 and 14, it goes in row 15.
            sheet.CreateRow(13 + rows.Length).CreateCell(0).SetCellValue("Итого");
            // Evaluates every formula cell and stores its result, so the written file carries
            // computed values.
            book.GetCreationHelper().CreateFormulaEvaluator().EvaluateAll();
            using (FileStream fs = File.Create(path))
                book.Write(fs);
        }

        public void WriteStatement(string date, params object[][] rows)
        {
            WriteStatement(Statement, date, rows);
        }

        /// <summary>
        /// Импорт ведомости; <paramref name="inDialog"/> действует в открытом окне выбора кодов (по умолчанию - ОК)
        /// </summary>
        public bool Import(string importCardType, Action<CodeSelectorForm> inDialog = null)
        {
            // With no action given, the dialog is confirmed with its OK button.
            inDialog = inDialog ?? (form => Click(form, "btnOk"));
            Exception failure = null;
            EventHandler onIdle = null;
            // Fires on every idle cycle until a visible CodeSelectorForm exists. A failure in the
            // action is stored and the form is closed so the modal dialog ends. The stored failure
            // is then rethrown once importer.Import returns.
            onIdle = (sender, e) =>
            {
                CodeSelectorForm form = Application.OpenForms.OfType<CodeSelectorForm>().FirstOrDefault();
                if (form == null || !form.Visible)
                    return;
                // Unhooking before running the action means the action runs only once, even if
                // idle events fire while it works.
                Application.Idle -= onIdle;
                try
                {
                    inDialog(form);
                }
                catch (Exception exc)
                {
                    failure = exc;
                    form.Close();
                }
            };
            Application.Idle += onIdle;
            try
            {
                using (Importer importer = Program.CreateImporter(importCardType, Statement, Cards, History))
                {
                    bool result = importer.Import();
                    if (failure != null)
                        throw failure;
                    return result;
                }
            }
            finally
            {
                // Also unhooks when no dialog ever appeared, so the handler cannot fire in a later
                // test.
                Application.Idle -= onIdle;
            }
        }

        public static T Find<T>(Control form, string name) where T : Control
        {
            // Searches all nested controls. Single throws unless exactly one control has that
            // name.
            return (T)form.Controls.Find(name, true).Single();
        }

        public static void Click(Control form, string button)
        {
            Find<Button>(form, button).PerformClick();
        }

        /// <summary>
        /// Карточка типа <paramref name="type"/> с инвентарным номером <paramref name="invNo"/> из файла карточек
        /// </summary>
        public XmlNode Card(string type, string invNo)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Cards);
            // Matches root "meta", then a container named type plus "s", then a type element whose
            // InventaryNo or InventoryNo child equals invNo. Returns null when nothing matches.
            return doc.SelectSingleNode(string.Format("meta/{0}s/{0}[*[self::InventaryNo or self::InventoryNo]='{1}']", type, invNo));
        }

        public XmlNodeList HistoryEntries()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(History);
            // Each direct child node of the history root counts as one entry.
            return doc.DocumentElement.ChildNodes;
        }
    }
}
