/*
 * Keeps import log entries in an in-memory DataSet that holds a single table named Logs. Its five
 * columns are a source row number, a level name, a level code, a timestamp and a message, and each
 * has a display caption. The constructor creates the table and registers it, and AddLogsRow
 * appends one row.
 */
using System;
using System.Data;

namespace EstateCardImport
{
    /// <summary>
    /// Типизированный набор данных с записями журнала импорта
    /// </summary>
    public class LogDS : DataSet
    {
        public LogDS() {
            DataSetName = "LogDS";
            Tables.Add(Logs = new LogsDataTable());
        }

        /// <summary>
        /// Записи журнала
        /// </summary>
        public LogsDataTable Logs { get; private set; }

        /// <summary>
        /// Таблица записей журнала
        /// </summary>
        public class LogsDataTable : DataTable
        {
            public LogsDataTable() : base("Logs") {
                Columns.Add("RowNum", typeof(int)).Caption = "Строка";
                Columns.Add("LevelCaption", typeof(string)).Caption = "Уровень";
                Columns.Add("Level", typeof(int)).Caption = "Код уровня";
                Columns.Add("Date", typeof(DateTime)).Caption = "Дата";
                Columns.Add("Message", typeof(string)).Caption = "Сообщение";
            }

            /// <summary>
            /// Добавляет запись журнала
            /// </summary>
            public DataRow AddLogsRow(int rowNum, string levelCaption, int level, DateTime date, string message) {
                // Rows.Add matches values to columns by position, so the argument order must
                // follow the column order set in the constructor.
                return Rows.Add(rowNum, levelCaption, level, date, message);
            }
        }
    }
}
