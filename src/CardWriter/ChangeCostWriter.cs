using System;
using System.Xml;
using System.Globalization;

namespace EstateCardImport
{
	/// <summary>
	/// Класс, реализующий запись информации об изменении стоимости в файл XML
	/// </summary>
	public sealed class ChangeCostWriter : UpdateWriter
	{
		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="ChangeCostWriter"/>. 
		/// </summary>
		/// <param name="xmlFileName">Полный путь к файлу <code>XML</code> для записи</param>
		/// <param name="xmlHistoryFileName">Полный путь к файлу <code>XML</code> для истории изменений</param>
		/// <exception cref="System.ArgumentNullException">Не передано имя файла <code>XML</code> или истории</exception>
		public ChangeCostWriter(string xmlFileName, string xmlHistoryFileName)
			: base(xmlFileName, xmlHistoryFileName)
		{
		}

		#region Методы
		/// <summary>
		/// The XPath matches CostDate by exact text in the "dd.MM.yyyy" form. It must stay
		/// identical to the format written to CostDate in CreateCostOnDate, or entries this writer
		/// creates are never found again.
		/// </summary>
		private XmlNode FindEstateCostOnDate(XmlNode @object, DateTime date)
		{
			return @object.SelectSingleNode(String.Format("EstateCostOnDates/EstateCostOnDate[CostDate/text()=\"{0}\"]", date.ToString("dd.MM.yyyy")));
		}

		/// <summary>
		/// Запись объекта о изменениях стоимости объекта из запись файла измененеия стоимости объекта в файл.
		/// </summary>
		/// <param name="info">Запись для записи в файл</param>
		/// <param name="options">Параметры обновления</param>
		/// <exception cref="System.ArgumentNullException">Передан пустой параметр</exception>
		protected override void WriteObjectInfo(ObjectInfo info, UpdateWriteOptions options)
		{
			// Rows that fail the check are skipped and the card is left unchanged.
			if (!CheckBeforeWrite(info, options)) return;

			// When no card matches the search fields, the row is skipped and no history entry is
			// written.
			XmlNode thisElement = FindElement(options.Path, options.SearchFields);
			if (thisElement == null) return;

			// The snapshot is taken before any change so the history gets a true before/after
			// pair.
			string strBefore = thisElement.InnerXml;

			// изменение стоимости
			SetElement("Reason", info.Reason, thisElement);
			// Reason goes to both Reason and ChangeReason. Both child elements must already exist,
			// because SetElement does not create them.
			SetElement("ChangeReason", info.Reason, thisElement);

			// The cost is written before the history call so the "after" text includes it.
			WriteCostOnDate(info, thisElement);

			AppendModifiedToHistory(options.RootElemName,
				strBefore,
				thisElement.InnerXml);

			// проверка соответствия значений из файла со значениями в карте
			CheckPropertiesSync(info, thisElement, options);
		}
		
		/// <summary>
		/// чтение объекта из файла записи о стоимости и запись это информации в XML
		/// </summary>
		/// <param name="object">Объект, с информацией о стоимости которого ведется работа</param>
		/// <param name="info">Информация о стоимости объекта</param>
		private void WriteCostOnDate(ObjectInfo info, XmlNode @object)
		{
			// The card must have an OID child, or reading InnerText throws.
			string objectID = @object.SelectSingleNode("OID").InnerText;
			// The entry is keyed by the import's balance date, not by any date in the row.
			DateTime importDate = _options.BalanceDate;

			XmlElement root = @object["EstateCostOnDates"];
			// The container is created on demand so a new entry always has a parent.
			if (root == null)
			{
				root = _outDoc.CreateElement("EstateCostOnDates");
				@object.AppendChild(root);
			}

			// There is at most one entry per balance date. Rerunning an import for the same date
			// overwrites that entry instead of adding a second one.
			XmlNode thisCost = FindEstateCostOnDate(@object, importDate);
			if (thisCost == null)
			{
				thisCost = CreateCostOnDate(info, objectID, @object);
				root.AppendChild(thisCost);
			}
			else
			{
				UpdateCostOnDate(info, thisCost);
			}
		}

		private XmlNode CreateCostOnDate(ObjectInfo info, string objectID, XmlNode @object)
		{
			// создать новый узел актуальной стоимости
			XmlElement curCost = _outDoc.CreateElement("EstateCostOnDate");
			// The new entry's own OID is left empty.
			CreateElement("OID", "", curCost);
			CreateElement("ObjectID", objectID, curCost);

			string objectKindID = "";
			// Each object type maps to a fixed ObjectKindID. A value not listed here leaves it
			// empty.
			switch (info.Type)
			{
				case ObjectType.Building: objectKindID = "000000001854"; break;
				case ObjectType.Apartment: objectKindID = "000000001856"; break;
				case ObjectType.Barn: objectKindID = "000000001880"; break;
				case ObjectType.Communication: objectKindID = "0000CstrComm"; break;
				case ObjectType.Stuff: objectKindID = "000000001874"; break;
				case ObjectType.Transport: objectKindID = "000000001877"; break;
				case ObjectType.UnderConstruction: objectKindID = "000000001864"; break;
				case ObjectType.IntellectualPropertyItem: objectKindID = "000000000IPI"; break;
				case ObjectType.MotorRoad: objectKindID = "000MotorRoad"; break;
			}

			CreateElement("ObjectKindID", objectKindID, curCost);
			CreateElement("IsCopy", "", curCost);
			CreateElement("IsModified", "", curCost);
			CreateElement("CostKindID", "Действительная стоимость", curCost);

			// Amounts use two decimals and the invariant culture, so 1234.5 becomes "1234.50". A
			// missing amount is written as plain "0".
			CreateElement("BalanceCostValue", info.BalanceCost.HasValue ? info.BalanceCost.Value.ToString("F2", CultureInfo.InvariantCulture) : "0",
				curCost);
			CreateElement("DepreciatedCostValue", info.RemainCost.HasValue ? info.RemainCost.Value.ToString("F2", CultureInfo.InvariantCulture) : "0",
				curCost);
			CreateElement("AmortCostValue", info.AmortCost.HasValue ? info.AmortCost.Value.ToString("F2", CultureInfo.InvariantCulture) : "0",
				curCost);
			CreateElement("CostDate", _options.BalanceDate.ToString("dd.MM.yyyy"), curCost);

			CreateElement("ExhValue", "0", curCost);
			CreateElement("ExhPercent", "0", curCost);
			CreateElement("BalanceCostValuePerUnit", "0", curCost);
			CreateElement("DepreciatedCostValuePerUnit", "0", curCost);
			CreateElement("CadastreCostValue", "0", curCost);

			return curCost;
		}

		/// <summary>
		/// OID, ObjectID, ObjectKindID and CostDate are kept as they are, and every field set here
		/// must already exist in the entry.
		/// </summary>
		private void UpdateCostOnDate(ObjectInfo info, XmlNode elem)
		{
			SetElement("IsCopy", "", elem);
			SetElement("IsModified", "", elem);
			SetElement("CostKindID", "Действительная стоимость", elem);

			SetElement("BalanceCostValue", info.BalanceCost.HasValue ? info.BalanceCost.Value.ToString("F2", CultureInfo.InvariantCulture) : "0",
				elem);
			SetElement("DepreciatedCostValue", info.RemainCost.HasValue ? info.RemainCost.Value.ToString("F2", CultureInfo.InvariantCulture) : "0",
				elem);
			SetElement("AmortCostValue", info.AmortCost.HasValue ? info.AmortCost.Value.ToString("F2", CultureInfo.InvariantCulture) : "0",
				elem);

			SetElement("ExhValue", "0", elem);
			SetElement("ExhPercent", "0", elem);
			SetElement("BalanceCostValuePerUnit", "0", elem);
			SetElement("DepreciatedCostValuePerUnit", "0", elem);
			SetElement("CadastreCostValue", "0", elem);
		}

		#endregion
	}
}
