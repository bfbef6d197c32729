using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.Linq;
using NLog;

namespace EstateCardImport
{
    /// <summary>
    /// Структура информации об объекте учета
    /// </summary>
    public struct ObjectInfo
    {
        /// <summary>
        /// Инвентарный номер
        /// </summary>
        public string InvNo
        {
            get { return _InvNo; }
            // Values longer than 50 characters keep their first 50. Example: a 60-character number
            // is stored as characters 0 to 49.
            set { _InvNo = TrimLength(value, 50); }
        }
        /// <summary>
        /// Наименование
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = TrimLength(value, 500); }
        }
        /// <summary>
        /// Номер строки в файле
        /// </summary>
        public int RowNum;
        /// <summary>
        /// Дата ввода в эксплуатацию
        /// </summary>
        public DateTime? Date;
        /// <summary>
        /// Балансовая стоимость
        /// </summary>
        public decimal? BalanceCost;
        /// <summary>
        /// Амортизация
        /// </summary>
        public decimal? AmortCost;
        /// <summary>
        /// Остаточная стоимость
        /// </summary>
        public decimal? RemainCost;
        /// <summary>
        /// Тип объекта учета
        /// </summary>
        public ObjectType Type;
        /// <summary>
        /// Количество в карточке
        /// </summary>
        public int Count;
        /// <summary>
        /// Код объекта учета в справочнике
        /// </summary>
        public string Code;
        /// <summary>
        /// Является ли объект ценным имуществом
        /// </summary>
        public bool IsValuable;
        /// <summary>
        /// Код объекта Id в справочнике
        /// </summary>
        public string SubTypeID;
        /// <summary>
        /// Номер ходатайства
        /// </summary>
        public string PetitionNo
        {
            get { return _PetitionNo; }
            set { _PetitionNo = TrimLength(value, 64); }
        }
        /// <summary>
        /// Дата ходатайства
        /// </summary>
        public DateTime? PetitionDate;
        /// <summary>
        /// Основание операции
        /// </summary>
        public string Reason;
        /// <summary>
        /// Операция над объектом: -1 - Снятие с учета - "due", 1 - Постановка на учет - "post"
        /// </summary>
        public string Move;
        /// <summary>
        /// These backing fields are reached only through the trimming setters. In
        /// default(ObjectInfo) they are null.
        /// </summary>
        private string _InvNo;
        private string _Name;
        private string _PetitionNo;
        /// <summary>
        /// Null and empty strings are returned unchanged. Otherwise the result has at most
        /// maxLength characters.
        /// </summary>
        private string TrimLength(string str, int maxLength)
        {
            if (string.IsNullOrEmpty(str)) return str;
            return str.Substring(0, Math.Min(maxLength, str.Length));
        }
    }
        /// <summary>
    /// Класс для импорта исходного файла операции "Приемка"
    /// </summary>
    public class PurchaseImporter : Importer
    {
        public PurchaseImporter(string fileName, ICardWriter writer, ITypeSelector selector)
            : base(fileName, writer, selector)
        {
            // Set after the base constructor has finished, so code running inside that constructor
            // still sees the field's previous value.
            _importCardType = ImportCardType.Purchase;
        }
        /// <summary>
        /// Проверка формата файла
        /// </summary>
        protected override void CheckFormat()
        {
            base.CheckFormat();

            // Row 11 and columns 30 to 33 are zero-based NPOI indexes, meaning sheet row 12 and
            // columns AE to AH. A missing row or cell raises NullReferenceException rather than
            // FileFormatException.
            Dictionary<int[], string> headerNames = new Dictionary<int[], string>();
            headerNames.Add(new int[] { 11, 30 }, "ДВИЖЕНИЕ ИМУЩЕСТВА");
            headerNames.Add(new int[] { 11, 31 }, "№ ХОДАТАЙСТВА");
            headerNames.Add(new int[] { 11, 32 }, "ДАТА ХОДАТАЙСТВА");
            headerNames.Add(new int[] { 11, 33 }, "ОСНОВАНИЕ");

            foreach (var h in headerNames)
            {
                string cellHeaderValue = _sheet.GetRow(h.Key[0]).GetCell(h.Key[1]).StringCellValue;
                // Spaces around the text and letter case are ignored. Any other difference in a
                // header rejects the whole file.
                if (cellHeaderValue.Trim().ToUpper() != h.Value)
                {
                    throw new FileFormatException("Название колонки " + cellHeaderValue + " не совпадает с " + h.Value);
                }
            }
        }
        /// <summary>
        /// Разбор строки данных файла
        /// </summary>
        /// <param name="row">строка</param>
        /// <param name="curType">текущий тип карточки</param>
        /// <returns>информация об объекте области</returns>
        protected override ObjectInfo ParseRow(IRow row, CodeInfo? curType = null)
        {
            ObjectInfo obj = base.ParseRow(row);
            // Column 30 is required for every data row. An empty cell aborts parsing of the row
            // with FormatException.
            string move = GetStringValue(row.GetCell(30));
            if (String.IsNullOrEmpty(move))
            {
                throw new FormatException("Поле \"Движение имущества\" обязательно для заполнения.");
            }
            obj.Move = GetMoveString(move, obj.RowNum);
            // The setter cuts the petition number to 64 characters. Of the three importers, only
            // this one reads columns 31 and 32.
            obj.PetitionNo = GetStringValue(row.GetCell(31));
            obj.PetitionDate = GetDateValue(row.GetCell(32));
            obj.Reason = GetStringValue(row.GetCell(33));
            return obj;
        }
    }

    /// <summary>
    /// Класс для импорта исходного файла операции "Выбытие"
    /// </summary>
    public class LeaveImporter : Importer
    {
        public LeaveImporter(string fileName, ICardWriter writer, ITypeSelector selector)
            : base(fileName, writer, selector)
        {
            _importCardType = ImportCardType.Leave;
        }
        /// <summary>
        /// Проверка формата файла
        /// </summary>
        protected override void CheckFormat()
        {
            base.CheckFormat();

            // The same four headers are required here, but ParseRow reads only columns 30 and 33.
            Dictionary<int[], string> headerNames = new Dictionary<int[], string>();
            headerNames.Add(new int[] { 11, 30 }, "ДВИЖЕНИЕ ИМУЩЕСТВА");
            headerNames.Add(new int[] { 11, 31 }, "№ ХОДАТАЙСТВА");
            headerNames.Add(new int[] { 11, 32 }, "ДАТА ХОДАТАЙСТВА");
            headerNames.Add(new int[] { 11, 33 }, "ОСНОВАНИЕ");

            foreach (var h in headerNames)
            {
                string cellHeaderValue = _sheet.GetRow(h.Key[0]).GetCell(h.Key[1]).StringCellValue;
                if (cellHeaderValue.Trim().ToUpper() != h.Value)
                {
                    throw new FileFormatException("Название колонки " + cellHeaderValue + " не совпадает с " + h.Value);
                }
            }
        }
        /// <summary>
        /// Разбор строки данных файла
        /// </summary>
        /// <param name="row">строка</param>
        /// <param name="curType">текущий тип карточки</param>
        /// <returns>информация об объекте области</returns>
        protected override ObjectInfo ParseRow(IRow row, CodeInfo? curType = null)
        {
            // PetitionNo and PetitionDate are left at their default values for this operation.
            ObjectInfo obj = base.ParseRow(row);
            string move = GetStringValue(row.GetCell(30));
            if (String.IsNullOrEmpty(move)) throw new FormatException("Поле \"Движение имущества\" обязательно для заполнения.");
            obj.Move = GetMoveString(move, obj.RowNum);
            obj.Reason = GetStringValue(row.GetCell(33));
            return obj;
        }
    }

    /// <summary>
    /// Класс для импорта исходного файла операции "Изменение стоимости"
    /// </summary>
    public class ChangeCostImporter : Importer
    {
        public ChangeCostImporter(string fileName, ICardWriter writer, ITypeSelector selector)
            : base(fileName, writer, selector)
        {
            _importCardType = ImportCardType.ChangeCost;
        }
        /// <summary>
        /// Проверка формата файла
        /// </summary>
        protected override void CheckFormat()
        {
            base.CheckFormat();

            // All four headers are still checked, although only column 33 is read. Move is never
            // set, so it stays null.
            Dictionary<int[], string> headerNames = new Dictionary<int[], string>();
            headerNames.Add(new int[] { 11, 30 }, "ДВИЖЕНИЕ ИМУЩЕСТВА");
            headerNames.Add(new int[] { 11, 31 }, "№ ХОДАТАЙСТВА");
            headerNames.Add(new int[] { 11, 32 }, "ДАТА ХОДАТАЙСТВА");
            headerNames.Add(new int[] { 11, 33 }, "ОСНОВАНИЕ");

            foreach (var h in headerNames)
            {
                string cellHeaderValue = _sheet.GetRow(h.Key[0]).GetCell(h.Key[1]).StringCellValue;
                if (cellHeaderValue.Trim().ToUpper() != h.Value)
                {
                    throw new FileFormatException("Название колонки " + cellHeaderValue + " не совпадает с " + h.Value);
                }
            }
        }
        /// <summary>
        /// Разбор строки данных файла
        /// </summary>
        /// <param name="row">строка</param>
        /// <param name="curType">текущий тип карточки</param>
        /// <returns>информация об объекте области</returns>
        protected override ObjectInfo ParseRow(IRow row, CodeInfo? curType = null)
        {
            ObjectInfo obj = base.ParseRow(row);
            obj.Reason = GetStringValue(row.GetCell(33));
            return obj;
        }
    }
}
