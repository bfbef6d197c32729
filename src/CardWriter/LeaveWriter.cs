using System;
using System.Xml;
	
namespace EstateCardImport
{
	/// <summary>
	/// Класс, реализующий запись информации о выбывании в файл XML
	/// </summary>
	public sealed class LeaveWriter : UpdateWriter
	{
		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="LeaveWriter"/>. 
		/// </summary>
		/// <param name="xmlFileName">Полный путь к файлу <code>XML</code> для записи</param>
		/// <param name="xmlHistoryFileName">Полный путь к файлу <code>XML</code> для истории изменений</param>
		/// <exception cref="System.ArgumentNullException">Не передано имя файла <code>XML</code> или истории</exception>
		public LeaveWriter(string xmlFileName, string xmlHistoryFileName)
			: base(xmlFileName, xmlHistoryFileName)
		{
		}

		/// <summary>
		/// Запись объекта о выбытии объекта из файла.
		/// </summary>
		/// <param name="info">Запись для записи в файл</param>
		/// <param name="options">Параметры обновления</param>
		/// <exception cref="System.ArgumentNullException">Передан пустой параметр</exception>
		protected override void WriteObjectInfo(ObjectInfo info, UpdateWriteOptions options)
		{
			// Rows without an inventory number, or without the target list in the document, are
			// skipped unchanged.
			if (!CheckBeforeWrite(info, options)) return;

			XmlNode thisElement = FindElement(options.Path, options.SearchFields);
			if (thisElement == null) return;
			
			string strBefore = thisElement.InnerXml;

			// выбытие
			SetElement("Move", info.Move, thisElement);
			SetElement("Reason", info.Reason, thisElement);
			SetElement("ChangeReason", info.Reason, thisElement);

			// History is appended only after Move, Reason and ChangeReason are all set, so "after"
			// holds the complete change.
			AppendModifiedToHistory(options.RootElemName,
				strBefore,
				thisElement.InnerXml);
			
			// The sync check runs after the write and only logs warnings. A mismatch never undoes
			// the change.
			CheckPropertiesSync(info, thisElement, options);
		}
	}
}
