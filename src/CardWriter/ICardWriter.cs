namespace EstateCardImport
{
	/// <summary>
	/// Интерфейс, описывающий поведение класса записи информации
	/// </summary>
	public interface ICardWriter
	{
		/// <summary>
		/// Инициализирует запись данных
		/// </summary>
		/// <param name="options">Параметры импорта</param>
		void Init(ImportOptions options);

		/// <summary>
		/// Записывает строку с информацией об объекте
		/// </summary>
		/// <param name="info">Информация для записи</param>
		void WriteRowInfo(ObjectInfo info);

		/// <summary>
		/// Сохраняет все записанные данные
		/// </summary>
		void Save();
	}
}
