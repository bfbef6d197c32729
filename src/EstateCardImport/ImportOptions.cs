using System;

namespace EstateCardImport
{
    /// <summary>
    /// Параметры конфигурации загрузки конкретного файла.
    /// </summary>
    public class ImportOptions
    {
        /// <summary>
        /// Тип загружаемых данных
        /// </summary>
        public ImportCardType ImportCardType { get; set; }

        /// <summary>
        /// Дата баланса загружаемых данных
        /// </summary>
        public DateTime BalanceDate { get; set; }
    }
}
