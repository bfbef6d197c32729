/*
 * Runs one import from four command-line arguments: an update type (Purchase, Leave or
 * ChangeCost), the spreadsheet, the card XML and the history XML. If the arguments are wrong, it
 * shows the usage text and exits. After a successful import, it copies the log events gathered in
 * CardWriter.LogTarget into a LogDS and shows them in LogForm.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NLog;

namespace EstateCardImport
{
    /// <summary>
    /// Запуск импорта ведомости основных средств в карточки реестра
    /// </summary>
    public static class Program
    {
        private const string Usage =
            "Использование: EstateCardImport.exe <Purchase|Leave|ChangeCost> <ведомость .xls/.xlsx> <карточки .xml> <история .xml>";

        [STAThread]
        public static void Main(string[] args) {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Any argument count other than four leaves importer null, so the usage message is
            // shown, the same as for an unknown type.
            Importer importer = args.Length == 4 ? CreateImporter(args[0], args[1], args[2], args[3]) : null;
            if (importer == null) {
                MessageBox.Show(Usage, "Импорт карточек", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try {
                using (importer) {
                    // A false result ends the program without showing the log. The using block
                    // disposes the importer on every path.
                    if (!importer.Import())
                        return;
                }
            } catch (Exception exc) {
                // Errors from the import or from disposal show only their message and skip the log
                // window.
                MessageBox.Show(exc.Message, "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            LogForm logForm = new LogForm();
            FillLog(logForm.logDS);
            Application.Run(logForm);
        }

        /// <summary>
        /// Создает импорт для типа обновления с записью в карточки и историю
        /// </summary>
        /// <returns>Импорт или <c>null</c>, если тип обновления не поддерживается</returns>
        public static Importer CreateImporter(string importCardType, string fileName, string xmlFileName, string xmlHistoryFileName) {
            // Matching is exact and case-sensitive, so "purchase" returns null.
            switch (importCardType) {
                case "Purchase":
                    return new PurchaseImporter(fileName, new PurchaseWriter(xmlFileName, xmlHistoryFileName), new EstateCardTypeSelector());
                case "Leave":
                    return new LeaveImporter(fileName, new LeaveWriter(xmlFileName, xmlHistoryFileName), new EstateCardTypeSelector());
                case "ChangeCost":
                    return new ChangeCostImporter(fileName, new ChangeCostWriter(xmlFileName, xmlHistoryFileName), new EstateCardTypeSelector());
                default:
                    return null;
            }
        }

        /// <summary>
        /// Переносит записи журнала, сделанные при записи карточек, в набор данных окна журнала
        /// </summary>
        public static void FillLog(LogDS logDS) {
            foreach (LogEventInfo logEvent in CardWriter.LogTarget.Logs) {
                string message = logEvent.FormattedMessage;
                // If RowRegex finds a row marker, RowNumRegex pulls the number out of it for
                // RowNum and the marker is cut from the message. Otherwise RowNum is 0 and the
                // message is kept whole.
                Match row = CardWriter.RowRegex.Match(message);
                logDS.Logs.AddLogsRow(
                    row.Success ? int.Parse(CardWriter.RowNumRegex.Match(row.Value).Value) : 0,
                    logEvent.Level.Name,
                    logEvent.Level.Ordinal,
                    logEvent.TimeStamp,
                    row.Success ? message.Remove(row.Index, row.Length) : message);
            }
        }
    }
}
