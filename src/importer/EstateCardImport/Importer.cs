/*
 * Reads a fixed-layout asset register spreadsheet (.xls or .xlsx, first sheet only) with NPOI and
 * turns its numbered rows into ObjectInfo records for an ICardWriter. Import drives a full run.
 * PreImport opens the file and checks the header cells, GetCardDate reads the balance date, and
 * GetCodes collects the group header texts. The ITypeSelector maps those texts to CodeInfo
 * settings, and ImportRows walks the table again, tracking the current group while it parses and
 * writes each numbered row. Both table walks start at row index 13 and stop at the first row whose
 * first cell is exactly "Итого". The opened FileStream stays held until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;

namespace EstateCardImport
{
    public class Importer : IDisposable
    {
        #region Конструкторы
        public Importer(string fileName, ICardWriter writer, ITypeSelector selector)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");

            if (selector == null)
                throw new ArgumentNullException("selector");

            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName");

            _fileName = fileName;

            _writer = writer;
            _selector = selector;
        }
        #endregion
        #region Методы
        #region CheckFormat
        /// <summary>
        /// Проверка формата файла
        /// </summary>
        protected virtual void CheckFormat()
        {
            // Keys are {zero-based row, column} pairs: row 10 holds the numbering header and row
            // 11 the column titles, and the columns checked are the ones ParseRow reads later.
            Dictionary<int[], string> checkCells = new Dictionary<int[], string>();
            checkCells.Add(new int[] { 10, 0 }, "№ П.П.");
            checkCells.Add(new int[] { 11, 1 }, "ИНВ. НОМЕР");
            checkCells.Add(new int[] { 11, 3 }, "НАИМЕНОВАНИЕ");
            checkCells.Add(new int[] { 11, 9 }, "КОЛ-ВО");
            checkCells.Add(new int[] { 11, 11 }, "ДАТА ВВОДА");
            checkCells.Add(new int[] { 11, 15 }, "СРОК ИСП.");
            checkCells.Add(new int[] { 11, 16 }, "ФАКТИЧЕСКИЙ СРОК ЭКСПЛУАТАЦИИ");
            checkCells.Add(new int[] { 11, 18 }, "МЕС. НОРМА %");
            checkCells.Add(new int[] { 11, 20 }, "БАЛАНСОВАЯ");
            checkCells.Add(new int[] { 11, 24 }, "АМОРТ.");
            checkCells.Add(new int[] { 11, 29 }, "ОСТАТОЧНАЯ");
            foreach (var item in checkCells)
            {
                // A missing row throws a NullReferenceException here rather than a
                // FileFormatException, and PreImport turns that into its generic format error.
                string val = _sheet.GetRow(item.Key[0]).GetCell(item.Key[1]).StringCellValue;
                // The sheet text is trimmed and upper-cased before comparing, so case and
                // surrounding spaces in the file do not matter; the expected strings are already
                // upper case.
                if (val.Trim().ToUpper() != item.Value)
                {
                    throw new FileFormatException("Название колонки " + val + " не совпадает с " + item.Value);
                }
            }
        }
        #endregion
        #region LoadFile
        /// <summary>
        /// Загрузка документа в память
        /// </summary>
        private void LoadFile()
        {
            if (!File.Exists(_fileName))
                throw new FileNotFoundException("Файл " + _fileName + " не существует.");

            string ext = Path.GetExtension(_fileName);
            // The extension check is exact and case-sensitive, so "card.XLSX" is rejected;
            // WorkbookFactory then picks the HSSF or XSSF reader from the stream content.
            if (ext == ".xls" || ext == ".xlsx")
            {
                // FileShare.ReadWrite lets the file be read while another process has it open for
                // writing; the stream is kept in _stream and closed only by Dispose.
                _stream = new FileStream(_fileName, FileMode.Open, FileAccess.Read, System.IO.FileShare.ReadWrite);
                _book = WorkbookFactory.Create(_stream);
            }
            else
                throw new FileLoadException("Файл " + _fileName + " имеет некорректное расширение.");

            // With this policy GetCell returns a blank cell for an absent cell instead of null, so
            // GetStringValue yields "" for gaps in a row.
            _book.MissingCellPolicy = MissingCellPolicy.CREATE_NULL_AS_BLANK;
            // листов в книге может быть несколько, по умолчанию выбираем первый
            _sheet = _book.GetSheetAt(0);
        }
        #endregion
        #region GetCardDate
        /// <summary>
        /// Получить дату карточки
        /// </summary>
        /// <returns></returns>
        private DateTime GetCardDate()
        {
            // The date is text in row index 2, column 5, with a leading "на " prefix; the rest is
            // parsed with _ci, and a parse failure propagates out of Import as a FormatException.
            string strDate = _sheet.GetRow(2)
                .GetCell(5)
                .StringCellValue.Trim().Replace("на ", "");
            return DateTime.Parse(strDate, _ci, DateTimeStyles.None);
        }
        #endregion
        #region IsInt
        private static bool IsInt(string str)
        {
            int res;
            return int.TryParse(str, out res);
        }
        #endregion
        private decimal GetDecimal(string arg)
        {
            // Dots become commas before parsing with _ci, so "1234.50" and "1234,50" are read the
            // same way; only a decimal point and group separators are allowed, so a leading sign
            // or whitespace makes Parse throw.
            return decimal.Parse(
                arg.Replace('.', ','),
                NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands,
                _ci);
        }
        #region SetCodes
        /// <summary>
        /// Replaces the group-code mapping that ImportRows reads. A null argument leaves the
        /// current mapping unchanged, and a repeated key throws from Add after the old entries are
        /// already cleared.
        /// </summary>
        public void SetCodes(IEnumerable<KeyValuePair<string, CodeInfo>> codes)
        {
            if (codes != null)
            {
                if (_codes == null)
                    _codes = new Dictionary<string, CodeInfo>();
                _codes.Clear();
                foreach (KeyValuePair<string, CodeInfo> kvp in codes)
                {
                    _codes.Add(kvp.Key, kvp.Value);
                }
            }
        }
        #endregion
        #region PreImport
        /// <summary>
        /// Подготовка импорта - загрузка файла, проверка форматов и т.п.
        /// </summary>
        public void PreImport()
        {
            // Errors from LoadFile, such as a missing file or a wrong extension, reach the caller
            // unwrapped.
            LoadFile();
            try
            {
                CheckFormat();
            }
            catch (FileFormatException)
            {
                // Header mismatches keep their specific message; any other failure, such as a
                // missing row, becomes the generic format error below.
                throw;
            }
            catch (Exception)
            {
                // ошибка открытия xls - на других ошибках не похож - неверный формат документа.
                // неверный лист в документе т.п.
                throw new Exception("Файл имеет неверный формат");
            }
        }
        #endregion
        #region ImportRows
        /// <summary>
        /// Сам импорт
        /// </summary>
        public void ImportRows(ImportOptions options)
        {
            // PreImport must run first, and a mapping must be set by SetCodes or Import, because
            // _sheet and _codes are read below.
            _writer.Init(options);
            
            // Starting one below _tableStartRow makes the first increment land on row index 13.
            int curRow = _tableStartRow - 1;

            CodeInfo curType = default(CodeInfo);
            string code = "";
            while (true)
            {
                curRow++;
                IRow row = _sheet.GetRow(curRow);
                // The walk ends only at a first cell equal to "Итого"; subtotal rows whose text
                // contains "ИТОГО ПО" are skipped.
                string rowNumStr = GetStringValue(row.GetCell(0));
                // достигли конца таблицы
                if (rowNumStr == "Итого")
                    break;


                if (rowNumStr.ToUpper().Contains("ИТОГО ПО"))
                    continue;
                
                // определяем - это строка характеристики или строка типа имущества
                if (!IsInt(rowNumStr))
                {
                    // A non-integer first cell is a group header. Its leading token, for example
                    // "A12" from "A12 Tools (hand)", selects the CodeInfo applied to every
                    // numbered row below it until the next header.
                    code = GetObjectCode(rowNumStr);
                    if (!_codes.ContainsKey(code))
                        throw new InvalidDataException("Не задан тип имущества для счета: \"" + code + "\"");

                    curType = _codes[code];

                    continue;
                }

                // Rows in a group whose CodeInfo has DoLoad false are passed over without being
                // parsed or written.
                if (curType.DoLoad == false)
                    continue;

                // сама уже импорт строки
                try
                {
                    ObjectInfo info = ParseRow(row, curType);

                    // The code, type, valuable flag and subtype all come from the current group
                    // header, not from the row's own cells.
                    info.Code = code;

                    info.Type = curType.ObjType;
                    info.IsValuable = curType.IsValuable;
                    info.SubTypeID = curType.SubTypeID;

                    _writer.WriteRowInfo(info);
                }
                catch (Exception ex)
                {
                    // The message carries the 1-based sheet row (index + 1) to match Excel's
                    // numbering. Errors from the header lookup above are not wrapped this way.
                    throw new Exception(
                        "При импорте файла на строке " + (curRow + 1).ToString() + " произошла ошибка: " + ex.ToString(),
                        ex);
                }
            }

            // Save runs only after the terminating row is reached, so an exception on any row
            // leaves the writer unsaved.
            _writer.Save();
        }
        #endregion
        #region Import
        public bool Import()
        {
            PreImport();

            // дата карточки может переопределяться в интерфейсе пользователя
            DateTime cardDate = GetCardDate();
            
            ImportOptions io = new ImportOptions()
            {
                ImportCardType = _importCardType,
                BalanceDate = cardDate
            };

            // The selector receives the raw header texts and returns a mapping keyed by code. A
            // null result, which EstateCardTypeSelector returns when its dialog is not closed with
            // OK, stops the run before any row is written, and Import returns false.
            _codes = _selector.GetCodeInfo(GetCodes(), io);
            if (_codes == null)
                return false;

            // сам импорт
            ImportRows(io);
            return true;
        }
        #endregion
        #region GetCodes
        /// <summary>
        /// Получить все имеющиеся коды имущества (для вывода интерфейса пользователя по маппингу)
        /// </summary>
        /// <returns></returns>
        public ICollection<string> GetCodes()
        {
            // The dictionary is used only for its keys; Add throws ArgumentException if the same
            // header text appears twice.
            Dictionary<string, object> results = new Dictionary<string, object>();

            int curRow = _tableStartRow - 1;

            while (true)
            {
                curRow++;
                IRow row = _sheet.GetRow(curRow);
                string rowNumStr = GetStringValue(row.GetCell(0));
                // достигли конца таблицы
                if (rowNumStr == "Итого")
                    break;

                if (rowNumStr.ToUpper().Contains("ИТОГО ПО"))
                    continue;

                // определяем - это строка характеристики или строка типа имущества
                if (!IsInt(rowNumStr))
                {
                    results.Add(rowNumStr, null);
                    continue;
                }
                
            }

            // Returns the full header texts, not codes; the selector applies GetObjectCode itself.
            return results.Keys;
        }
        #endregion
        #region Получение кода и описания объекта
        public static string GetObjectCode(string str)
        {
            // Takes the first whitespace-delimited token and needs at least one more character
            // after the whitespace: "A12 Tools" gives "A12", while a lone "A12" throws.
            Match m = Regex.Match(str.Trim(), @"^(.+?)\s+.+$");
            if (m.Success == false)
                throw new InvalidDataException("Не удалось определить тип объекта по названию группы: \"" + str + "\"");
            return m.Groups[1].Value;
        }

        public static string GetObjectDescription(string str)
        {
            // The lazy prefix stops at the first opening bracket, and the group runs to a bracket
            // that ends the string, so "A12 Tools (hand (small))" gives "hand (small)"; text that
            // does not end with a bracket gives "".
            Match m = Regex.Match(str.Trim(), @"^.+?\((.+)\)$");
            return m.Success ? m.Groups[1].Value : "";
        }
        #endregion
        #region ParseRow
        /// <summary>
        /// Разбивка ячеек таблицы на бизнес обьекты
        /// </summary>
        /// <param name="row"></param>
        protected virtual ObjectInfo ParseRow(IRow row, CodeInfo? curType = null)
        {
            ObjectInfo ret = new ObjectInfo();

            
            // RowNum is stored 1-based to match Excel's numbering.
            ret.RowNum = row.RowNum + 1;
            // Column indexes 1, 3, 9, 11, 20, 24 and 29 are the ones whose header titles
            // CheckFormat verifies.
            ret.InvNo = GetStringValue(row.GetCell(1));
            ret.Name = GetStringValue(row.GetCell(3));

            // начиная с 3-й версии паспорта поле может быть пустым и указывать количество 
            // объектов. В этом случае мы считаем что это одна карточка (1 объект=1 карточка)
            string count = GetStringValue(row.GetCell(9));
            // A non-empty count goes through GetDecimal and is truncated by the cast, so "2.7"
            // becomes 2.
            if (!string.IsNullOrEmpty(count))
                ret.Count = (int)GetDecimal(count);
            else ret.Count = 1;

            ret.Date = GetDateValue(row.GetCell(11));

            // An empty cost cell leaves the matching ObjectInfo property at its initial value.
            string balanceStr = GetStringValue(row.GetCell(20));
            if (!string.IsNullOrEmpty(balanceStr))
                ret.BalanceCost = GetDecimal(balanceStr);
            string amortStr = GetStringValue(row.GetCell(24));
            if (!string.IsNullOrEmpty(amortStr))
                ret.AmortCost = GetDecimal(amortStr);
            string remainStr = GetStringValue(row.GetCell(29));
            if (!string.IsNullOrEmpty(remainStr))
            {
                try
                {
                    ret.RemainCost = GetDecimal(remainStr);
                }
                catch (Exception)
                {
                    // A parse failure is rethrown with only the raw cell text as its message;
                    // ImportRows then adds the row number.
                    throw new Exception(remainStr);
                }
            }

            // Move is set only when a group type is passed and the card type is Default.
            // MoveType.None gives "", and any other value gives its integer as text, for example 2
            // gives "2".
            if (curType != null)
            {
                switch (this._importCardType)
                {                    
                    case ImportCardType.Default:
                        ret.Move = curType.Value.MoveType == MoveType.None ? 
                            "" : ((int)curType.Value.MoveType).ToString();
                        break;                    
                }            
            }


            return ret;
        }
        #endregion
        #region GetStringValue
        /// <summary>
        /// Строковый вариант значения ячейки
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        protected static string GetStringValue(ICell cell)
        {
            // Returns null only for a null cell; cells fetched through GetCell under
            // CREATE_NULL_AS_BLANK come back blank instead.
            if (cell == null) 
                return null;

            string ret;
            // Numbers are formatted with the current culture, booleans become "1" or "0", error,
            // blank and unknown cells become "", and formulas use their cached result.
            if (cell.CellType == CellType.Numeric)
                ret = cell.NumericCellValue.ToString();
            else if (cell.CellType == CellType.Boolean)
                ret = cell.BooleanCellValue ? "1" : "0";
            else if (cell.CellType == CellType.Error ||
                    cell.CellType == CellType.Blank ||
                    cell.CellType == CellType.Unknown)
                    ret = "";
            else if (cell.CellType == CellType.Formula)
                ret = cell.CachedFormulaResultType == CellType.String ?
                    cell.StringCellValue.Trim() : cell.NumericCellValue.ToString();
            else
                ret = cell.StringCellValue.Trim();
            return ret;
        }
        #endregion
        #region GetDateValue
        /// <summary>
        /// Значение типа DateTime для ячейки
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        protected static DateTime? GetDateValue(ICell cell)
        {
            string strDate = GetStringValue(cell);
            if (string.IsNullOrEmpty(strDate)) 
                return null;

            // NPOI reads numeric cells as Excel date serials. Text is first parsed as a date in
            // the same culture as _ci, then tried as an integer serial.
            if (cell.CellType == CellType.Numeric)
                return cell.DateCellValue;

            DateTime res;
            if (DateTime.TryParse(strDate, CultureInfo.GetCultureInfo(0x0419),
                DateTimeStyles.None, out res))
                return res;

            int iRes;
            // Integer text, such as a formula's cached numeric result rendered by GetStringValue,
            // is taken as an Excel serial day number; anything else yields null.
            if (int.TryParse(strDate, out iRes))
                return FromExcelDate(iRes);
            
            return null;
        }
        #endregion

        /// <summary>
        /// Получить объект DateTime из кода даты Excel
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        private static DateTime FromExcelDate(int date)
        {
            // Serials above 59 are shifted down one day to skip Excel's nonexistent 29 February
            // 1900: 1 gives 1 January 1900, and 61 gives 1 March 1900.
            if (date > 59) date--;
            return new DateTime(1899, 12, 31).AddDays(date);
        }

        #region Изменение метода Dispose
        /// <summary>
        /// Only the FileStream is released, and the _disposed flag makes every call after the first
        /// do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_stream != null)
                    {
                        _stream.Dispose();
                        _stream = null;
                    }
                }
                _disposed = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #region GetMoveString
        /// <summary>
        /// Matches word stems case-insensitively in this order, and the first hit wins. The
        /// returned "1" to "4" are the move IDs defined by EstateCardTypeSelector, and text
        /// matching none of them throws with the given row number.
        /// </summary>
        protected string GetMoveString(string move, int rowNum)
        {
            if (move.IndexOf("приняти", StringComparison.CurrentCultureIgnoreCase) > -1)
            {
                return "1";
            }
            else if (move.IndexOf("сняти", StringComparison.CurrentCultureIgnoreCase) > -1)
            {
                return "2";
            }
            else if (move.IndexOf("передач", StringComparison.CurrentCultureIgnoreCase) > -1)
            {
                return "3";
            }
            else if (move.IndexOf("списани", StringComparison.CurrentCultureIgnoreCase) > -1)
            {
                return "4";
            }
            else
            {
                throw new Exception(string.Format("Некорректное значение поля \"Движение имущества\": {0}, строка {1}"
                    , move, rowNum));
            }
        }
        #endregion
        #endregion
        #region Поля
        #region ОБЩИЕ
        /// <summary>
        /// Zero-based index of the first table row, just after the header rows 10 and 11 that
        /// CheckFormat inspects.
        /// </summary>
        private const int _tableStartRow = 13;
        private const string _formCode = "00078634";
        private string _fileName;
        /// <summary>
        /// Passed to the writer through ImportOptions; ParseRow sets Move only for
        /// ImportCardType.Default.
        /// </summary>
        protected ImportCardType _importCardType;

        protected IWorkbook _book = null;
        protected ISheet _sheet = null;

        private FileStream _stream = null;

        private bool _disposed = false;

        private ICardWriter _writer = null;
        private ITypeSelector _selector = null;

        /// <summary>
        /// Maps group codes, as produced by GetObjectCode, to their import settings; it stays null
        /// until SetCodes or Import fills it.
        /// </summary>
        private Dictionary<string, CodeInfo> _codes = null;
        /// <summary>
        /// Culture used for the card date and for decimal parsing; GetDateValue builds the same
        /// culture separately.
        /// </summary>
        private readonly CultureInfo _ci = CultureInfo.GetCultureInfo(0x0419);
        #endregion
        #endregion
    }
}
