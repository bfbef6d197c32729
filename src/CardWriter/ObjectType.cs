using System;

namespace EstateCardImport
{
	/// <summary>
	/// Типы объектов
	/// </summary>
	[Flags]
	public enum ObjectType
	{
		/// <summary>
		/// Здание
		/// </summary>
		Building = 0,
		
		/// <summary>
		/// Помещение
		/// </summary>
		Apartment = 1,
		
		/// <summary>
		/// Сооружение
		/// </summary>
		Barn = 2,
		
		/// <summary>
		/// Транспорт
		/// </summary>
		Transport = 3,
		
		/// <summary>
		/// Линия связи
		/// </summary>
		Communication = 4,

		/// <summary>
		/// Инвентарь
		/// </summary>
		Stuff = 5,
		
		/// <summary>
		/// Объект незавершенного строительства
		/// </summary>
		UnderConstruction = 6,
		
		/// <summary>
		/// Нематериальный актив
		/// </summary>
		IntellectualPropertyItem = 7,
		
		/// <summary>
		/// Дорожка автомобильная
		/// </summary>
		MotorRoad = 8
	}
}
