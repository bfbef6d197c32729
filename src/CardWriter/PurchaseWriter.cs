using System;
using System.Xml;

namespace EstateCardImport
{
	/// <summary>
	/// Класс, реализующий запись информации о поступлении в файл XML
	/// </summary>
	public sealed class PurchaseWriter : UpdateWriter
	{
		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="PurchaseWriter"/>. 
		/// </summary>
		/// <param name="xmlFileName">Полный путь к файлу <code>XML</code> для записи</param>
		/// <param name="xmlHistoryFileName">Полный путь к файлу <code>XML</code> для истории изменений</param>
		/// <exception cref="System.ArgumentNullException">Не передано имя файла <code>XML</code> или истории</exception>
		public PurchaseWriter(string xmlFileName, string xmlHistoryFileName)
			: base(xmlFileName, xmlHistoryFileName)
		{
		}

		/// <summary>
		/// Запись объекта о поступлении объекта из файла.
		/// </summary>
		/// <param name="info">Запись для записи в файл</param>
		/// <param name="options">Параметры обновления</param>
		/// <exception cref="System.ArgumentNullException">Передан пустой параметр</exception>
		protected override void WriteObjectInfo(ObjectInfo info, UpdateWriteOptions options)
		{
			if (!CheckBeforeWrite(info, options)) return;

			XmlNode thisElement = FindElement(options.Path, options.SearchFields);
			if (thisElement == null) return;

			string strBefore = thisElement.InnerXml;

			// поступление
			SetElement("Move", info.Move, thisElement);
			SetElement("Reason", info.Reason, thisElement);
			SetElement("ChangeReason", info.Reason, thisElement);
			SetElement("PetitionNo", info.PetitionNo, thisElement);
			SetElement("PetitionDate", info.PetitionDate.HasValue ? info.PetitionDate.Value.ToString("dd.MM.yyyy") : "", thisElement);

			AppendModifiedToHistory(options.RootElemName,
				strBefore,
				thisElement.InnerXml);

			CheckPropertiesSync(info, thisElement, options);
		}
	}
}
