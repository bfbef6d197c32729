namespace EstateCardImport
{
	/// <summary>
	/// Класс вывода информации по коду объекта
	/// </summary>
	public struct CodeInfo
	{
		/// <summary>
		/// Тип объекта
		/// </summary>
		public ObjectType ObjType;

		/// <summary>
		/// Ценный или нет
		/// </summary>
		public bool IsValuable;

		/// <summary>
		/// вид объекта
		/// </summary>
		public string SubTypeID;

		/// <summary>
		/// Необходимость загрузки
		/// </summary>
		public bool DoLoad;

		/// <summary>
		/// Тип выбытия
		/// </summary>
		public MoveType MoveType;
	}
}
