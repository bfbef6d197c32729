using System;
using System.Xml;

namespace EstateCardImport
{
	/// <summary>
	/// Класс, реализующий запись информации в файл XML с возможностью обновления информации
	/// </summary>
	public abstract class UpdateWriter : CardWriter
	{
		/// <summary>
		/// Класс, хранящий информацию, используемую для записи информации о стоимости объектов, 
		/// считанную из файла импорта.
		/// </summary>
		private class ImportWriteInfo
		{
			/// <summary>
			/// Caption is the label shown in the mismatch warning, and ImportValue is the value
			/// read from the import file.
			/// </summary>
			private string _caption;
			private string _importValue;

			/// <summary>
			/// Возвращает и задает значение, хранящиеся в поле файла импорта
			/// </summary>
			public string Caption
			{
				get { return _caption; }
				set { _caption = value; }
			}

			/// <summary>
			/// Возвращает и задает значение, хранящиеся в node файла импорта
			/// </summary>
			public string ImportValue
			{
				get { return _importValue; }
				set { _importValue = value; }
			}
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="UpdateWriter"/>. 
		/// </summary>
		/// <param name="xmlFileName">Полный путь к файлу <code>XML</code> для записи</param>
		/// <param name="xmlHistoryFileName">Полный путь к файлу <code>XML</code> для истории изменений</param>
		/// <exception cref="System.ArgumentNullException">Не передано имя файла <code>XML</code> или истории</exception>
		public UpdateWriter(string xmlFileName, string xmlHistoryFileName)
			: base(xmlFileName, xmlHistoryFileName) { }

		/// <summary>
		/// Запись объекта с информацией по объекту из строки
		/// </summary>
		/// <param name="info">Запись для записи в файл</param>
		/// <param name="options">Параметры обновления</param>
		/// <exception cref="System.ArgumentNullException">Передан пустой параметр</exception>
		protected abstract void WriteObjectInfo(ObjectInfo info, UpdateWriteOptions options);

		/// <summary>
		/// Добавление в корневой узел истории изменений о изменении в карте
		/// </summary>
		/// <param name="nodeName">Наименование тега записи</param>
		/// <param name="before">Текст записи до обновления</param>
		/// <param name="after">Текст записи после обновления</param>
		protected void AppendModifiedToHistory(string nodeName, string before, string after)
		{
			// With an empty node name no history entry is made, even though the card has already
			// been changed by the caller.
			if (String.IsNullOrEmpty(nodeName)) return;

			XmlElement nodeRoot = _outHistoryDoc.CreateElement(nodeName);
			// The timestamp is local time in the current culture's default format.
			CreateHistoryElement("datetime", DateTime.Now.ToString(), nodeRoot);
			CreateHistoryElement("type", "modify", nodeRoot);// для обновления
			CreateHistoryElement("before", before, nodeRoot);
			CreateHistoryElement("after", after, nodeRoot);
			// The history document must already have a root element.
			_outHistoryDoc.DocumentElement.AppendChild(nodeRoot);
		}

		/// <summary>
		/// Запись не удачной попытки обновления в лог файл
		/// </summary>
		/// <param name="info">Запись для обновления</param>
		/// <param name="options">Параметры обновления</param>
		/// <returns>Результат выполнения записи не удачной попытки обновления</returns>
		protected bool CheckBeforeWrite(ObjectInfo info, UpdateWriteOptions options)
		{
			// Field checks throw on an empty path or an empty field set. Those cases are treated
			// as call errors, not as skipped rows.
			CheckFields(options.Path, options.SearchFields);
			CheckFields(options.Path, options.SyncFields);

			if (options == null) throw new ArgumentNullException("options");

			// A missing list element makes the row be skipped without any log entry.
			XmlElement rootList = _outDoc.DocumentElement[options.RootListElemName];
			if (rootList == null) return false;

			// An empty inventory number is logged with the row number, and the row is not written.
			if (String.IsNullOrEmpty(info.InvNo))
			{
				_logger.Log(NLog.LogLevel.Error, _logRowTemplate, info.RowNum, "Не заполнено поле \"Инвентарный номер\".");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Проверка полей
		/// </summary>
		private void CheckFields(string path, System.Collections.Hashtable fields)
		{
			if (String.IsNullOrEmpty(path)) throw new ArgumentNullException("path");
			if (fields == null || fields.Keys.Count == 0) throw new ArgumentException("Не передано ни одного поля", "fields");

			// When the path selects nothing, the field names are not validated. Otherwise each key
			// must select a node under the first match, or InvalidOperationException is thrown.
			XmlNode rootList = _outDoc.SelectSingleNode(path);
			if (rootList == null) return;

			foreach (string field in fields.Keys)
			{
				XmlNode node = rootList.SelectSingleNode(field);
				if (node == null) throw new InvalidOperationException("Передано некорректное поле");
			}
		}

		/// <summary>
		/// Проверка синхронизации полей
		/// </summary>
		protected void CheckPropertiesSync(ObjectInfo info, XmlNode elem, UpdateWriteOptions options)
		{
			// Every sync field must exist in the card element, or reading InnerText throws. Each
			// card value is compared with info.Name, and a difference only produces a warning.
			foreach (string field in options.SyncFields.Keys)
			{
				string anotherValue = elem.SelectSingleNode(field).InnerText;
				ImportWriteInfo writeInfo = (ImportWriteInfo)options.SyncFields[field];

				if (anotherValue != info.Name)
				{
					_logger.Log(NLog.LogLevel.Warn, _logRowTemplate, info.RowNum, String.Format("Значение поля \"{0}\" \"{1}\" из файла не совпадает со значением \"{2}\" из карты.",
					writeInfo.Caption, writeInfo.ImportValue, anotherValue));
				}
			}
		}

		/// <summary>
		/// Установить значения атрибутов элемента
		/// </summary>
		protected XmlNode SetElement(string elemName, string elemValue, XmlNode elem)
		{
			// Only an existing child is changed; none is ever created. The parent is returned, not
			// the child.
			elem.SelectSingleNode(elemName).InnerText = elemValue;

			return elem;
		}

		/// <summary>
		/// Запись информации помещения
		/// </summary>
		/// <param name="info">Запись для записи в файл</param>
		protected override void WriteApartmentInfo(ObjectInfo info)
		{
			// A card is found by its inventory number, and its name field is compared with the
			// row's name.
			System.Collections.Hashtable searchFields = new System.Collections.Hashtable();
			System.Collections.Hashtable sync = new System.Collections.Hashtable();

			searchFields.Add("InventaryNo", info.InvNo);
			// Apartments keep their name in ApartmentName rather than Name.
			sync.Add("ApartmentName", new ImportWriteInfo { ImportValue = info.Name, Caption = "Наименование" });

			WriteObjectInfo(info,
				new UpdateWriteOptions
				{
					SearchFields = searchFields,
					SyncFields = sync,
					RootElemName = "Apartment"
				});
		}
		
		/// <summary>
		/// Запись информации сооружения
		/// </summary>
		/// <param name="info">Запись для записи в файл</param>
		protected override void WriteBarnInfo(ObjectInfo info)
		{
			System.Collections.Hashtable searchFields = new System.Collections.Hashtable();
			System.Collections.Hashtable sync = new System.Collections.Hashtable();

			searchFields.Add("InventaryNo", info.InvNo);
			sync.Add("Name", new ImportWriteInfo { ImportValue = info.Name, Caption = "Наименование" });

			WriteObjectInfo(info,
				new UpdateWriteOptions
				{
					SearchFields = searchFields,
					SyncFields = sync,
					RootElemName = "Barn"
				});
		}
		
		/// <summary>
		/// Запись информации здания
		/// </summary>
		/// <param name="info">Запись для записи в файл</param>
		protected override void WriteBuildingInfo(ObjectInfo info)
		{
			System.Collections.Hashtable searchFields = new System.Collections.Hashtable();
			System.Collections.Hashtable sync = new System.Collections.Hashtable();

			searchFields.Add("InventaryNo", info.InvNo);
			sync.Add("Name", new ImportWriteInfo { ImportValue = info.Name, Caption = "Наименование" });

			WriteObjectInfo(info,
				new UpdateWriteOptions
				{
					SearchFields = searchFields,
					SyncFields = sync,
					RootElemName = "Building"
				});
		}
		
		/// <summary>
		/// Запись информации линии связи
		/// </summary>
		/// <param name="info">Запись для записи в файл</param>
		protected override void WriteCommunicationInfo(ObjectInfo info)
		{
			System.Collections.Hashtable searchFields = new System.Collections.Hashtable();
			System.Collections.Hashtable sync = new System.Collections.Hashtable();

			// This type's key element is spelled InventoryNo, unlike the InventaryNo used by most
			// types. The key must match the card's element name exactly.
			searchFields.Add("InventoryNo", info.InvNo);
			sync.Add("Name", new ImportWriteInfo { ImportValue = info.Name, Caption = "Наименование" });

			WriteObjectInfo(info,
				new UpdateWriteOptions
				{
					SearchFields = searchFields,
					SyncFields = sync,
					RootElemName = "Communication"
				});
		}
		
		/// <summary>
		/// Запись информации нематериального актива
		/// </summary>
		/// <param name="info">Запись для записи в файл</param>
		protected override void WriteIntellectualPropertyItemInfo(ObjectInfo info)
		{
			System.Collections.Hashtable searchFields = new System.Collections.Hashtable();
			System.Collections.Hashtable sync = new System.Collections.Hashtable();

			searchFields.Add("InventaryNo", info.InvNo);
			sync.Add("Name", new ImportWriteInfo { ImportValue = info.Name, Caption = "Наименование" });

			WriteObjectInfo(info,
				new UpdateWriteOptions
				{
					SearchFields = searchFields,
					SyncFields = sync,
					RootElemName = "IntellectualPropertyItem"
				});
		}
		
		/// <summary>
		/// Запись информации дорожки автомобильной
		/// </summary>
		/// <param name="info">Запись для записи в файл</param>
		protected override void WriteMotorRoadInfo(ObjectInfo info)
		{
			System.Collections.Hashtable searchFields = new System.Collections.Hashtable();
			System.Collections.Hashtable sync = new System.Collections.Hashtable();

			searchFields.Add("InventaryNo", info.InvNo);
			sync.Add("Name", new ImportWriteInfo { ImportValue = info.Name, Caption = "Наименование" });

			WriteObjectInfo(info,
				new UpdateWriteOptions
				{
					SearchFields = searchFields,
					SyncFields = sync,
					RootElemName = "MotorRoad"
				});
		}

		/// <summary>
		/// Запись информации инвентаря
		/// </summary>
		/// <param name="info">Запись для записи в файл</param>
		protected override void WriteStuffInfo(ObjectInfo info)
		{
			System.Collections.Hashtable searchFields = new System.Collections.Hashtable();
			System.Collections.Hashtable sync = new System.Collections.Hashtable();

			// Stuff also uses the InventoryNo spelling for its key element.
			searchFields.Add("InventoryNo", info.InvNo);
			sync.Add("Name", new ImportWriteInfo { ImportValue = info.Name, Caption = "Наименование" });

			WriteObjectInfo(info,
				new UpdateWriteOptions
				{
					SearchFields = searchFields,
					SyncFields = sync,
					RootElemName = "Stuff"
				});
		}

		/// <summary>
		/// Запись информации транспорта
		/// </summary>
		/// <param name="info">Запись для записи в файл</param>
		protected override void WriteTransportInfo(ObjectInfo info)
		{
			System.Collections.Hashtable searchFields = new System.Collections.Hashtable();
			System.Collections.Hashtable sync = new System.Collections.Hashtable();

			searchFields.Add("InventaryNo", info.InvNo);
			// Transport compares the Model element, labelled as brand and model in the warning.
			sync.Add("Model", new ImportWriteInfo { ImportValue = info.Name, Caption = "Марка, модель" });

			WriteObjectInfo(info,
				new UpdateWriteOptions
				{
					SearchFields = searchFields,
					SyncFields = sync,
					RootElemName = "Transport"
				});
		}

		/// <summary>
		/// Запись информации объекта незавершенного строительства
		/// </summary>
		/// <param name="info">Запись для записи в файл</param>
		protected override void WriteUnderConstructionInfo(ObjectInfo info)
		{
			System.Collections.Hashtable searchFields = new System.Collections.Hashtable();
			System.Collections.Hashtable sync = new System.Collections.Hashtable();

			searchFields.Add("InventaryNo", info.InvNo);
			sync.Add("Name", new ImportWriteInfo { ImportValue = info.Name, Caption = "Наименование" });

			WriteObjectInfo(info,
				new UpdateWriteOptions
				{
					SearchFields = searchFields,
					SyncFields = sync,
					RootElemName = "UnderConstruction"
				});
		}
	}
}
