using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace EstateCardImport
{
    /// <summary>
    /// Класс, отвечающий за запись загружаемых данных в выходные файлы.
    /// </summary>
    public abstract class CardWriter : ICardWriter
    {
        #region vars

        protected static Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Target куда будут пересылаться логи.
        /// </summary>
        public static NLog.Targets.MemoryQueue LogTarget = new NLog.Targets.MemoryQueue();

        #endregion

        /// <summary>
        /// Файл, в который записывать изменения.
        /// </summary>
        private string _xmlFile;

        /// <summary>
        /// Файл, в который будет записана история изменений.
        /// </summary>
        private string _xmlHistoryFile;

        /// <summary>
        /// Параметры запуска.
        /// </summary>
        protected ImportOptions _options;

        /// <summary>
        /// XML документ.
        /// </summary>
        protected XmlDocument _outDoc = null;
        /// <summary>
        /// XML документ для истории изменений.
        /// </summary>
        protected XmlDocument _outHistoryDoc = null;

        /// <summary>
        /// Шаблон для записи номера исходной строки в комментарии элемента.
        /// </summary>
        protected string _logRowTemplate = "[стр. {0}]{1}";

        /// <summary>
        /// Регулярное выражение для определения номера строки исходной таблицы, записанной в комментарии приложения.
        /// </summary>
        public static readonly Regex RowRegex = new Regex("\\[стр\\. [0-9]+\\]", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
        /// <summary>
        /// Регулярное выражение для определения номера исходной строки в комментарии приложения.
        /// </summary>
        public static readonly Regex RowNumRegex = new Regex("[0-9]+", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        #region service

        #region elems
        /// <summary>
        /// Параметры модификации элемента.
        /// </summary>
        protected class UpdateWriteOptions
        {
            /// <summary>
            /// Путь к целевому элементу.
            /// </summary>
            public string Path
            {
                // This is a relative path evaluated from the document node. "Building" gives
                // "meta/Buildings/Building", the plural being formed by appending "s" as in the
                // paths in GetID.
                get { return string.Format("meta/{0}s/{0}", RootElemName); }
            }
            /// <summary>
            /// Имя корневого тега.
            /// </summary>
            public string RootElemName { get; set; }
            /// <summary>
            /// Имя родительского тега.
            /// </summary>
            public string RootListElemName
            {
                // "Building" gives "Buildings".
                get { return string.Format("{0}s", RootElemName); }
            }
            /// <summary>
            /// Поля целевого элемента для поиска.
            /// </summary>
            public Hashtable SearchFields { get; set; }
            /// <summary>
            /// Поля целевого элемента, отвечающие за синхронизацию с исходной строкой.
            /// </summary>
            public Hashtable SyncFields { get; set; }
        }

        /// <summary>
        /// Словарь для определения кратных ID (грузим в n таблиц) - чтоб не обновлять из базы каждый раз. 
        /// {Тип} => {newidN}
        /// </summary>
        protected Dictionary<ObjectType, int> _ids = new Dictionary<ObjectType, int>()
        {
            { ObjectType.Building, 0 },
            { ObjectType.Apartment, 0 },
            { ObjectType.Barn, 0 },
            { ObjectType.Communication, 0 },
            { ObjectType.Stuff, 0 },
            { ObjectType.Transport, 0 },
            { ObjectType.UnderConstruction, 0 },
            { ObjectType.IntellectualPropertyItem, 0 },
            { ObjectType.MotorRoad, 0 }
        };

        /// <summary>
        /// Словарь для определения кратных ID (грузим в n таблиц) - чтоб не обновлять из базы каждый раз.
        /// {Тип} => {newidN} 
        /// </summary>
        protected Dictionary<ObjectType, int> _costids = new Dictionary<ObjectType, int>()
        {
            { ObjectType.Building, 0 },
            { ObjectType.Apartment, 0 },
            { ObjectType.Barn, 0 },
            { ObjectType.Communication, 0 },
            { ObjectType.Stuff, 0 },
            { ObjectType.Transport, 0 },
            { ObjectType.UnderConstruction, 0 },
            { ObjectType.IntellectualPropertyItem, 0 },
            { ObjectType.MotorRoad, 0 }
        };
        #endregion
        #endregion
        public CardWriter(
            string xmlFileName,
            string xmlHistoryFileName
            )
        {
            this._xmlFile = xmlFileName;
            this._xmlHistoryFile = xmlHistoryFileName;

            // LogTarget is static, so every new writer discards the entries collected by earlier
            // ones.
            LogTarget.Logs.Clear();
            // This replaces the global NLog configuration: all loggers in the process, including
            // _logger, now write Trace and above only to LogTarget.
            NLog.Config.SimpleConfigurator.ConfigureForTargetLogging(LogTarget, LogLevel.Trace);
        }

        /// <summary>
        /// Инициализация документа и опций запуска
        /// </summary>
        /// <param name="options"></param>
        public void Init(ImportOptions options)
        {
            if (options == null)
                throw new ArgumentNullException("options");

            //Загружаем выходной файл 
            _outDoc = new XmlDocument();

            // Both files must already exist. They are opened read-only and closed right after
            // loading, so Save can later overwrite the same paths.
            using (var f = File.OpenRead(_xmlFile))
                _outDoc.Load(f);

            _outHistoryDoc = new XmlDocument();

            using (var f = File.OpenRead(_xmlHistoryFile))
                _outHistoryDoc.Load(f);
            // Options are set only after both documents load. If the history file fails, _outDoc
            // is already replaced while _options keeps its previous value.
            _options = options;
        }

        /// <summary>
        /// Сохранение результатов записанных в документ.
        /// </summary>
        public void Save()
        {
            // Init must run first, otherwise the documents are null. The main file is written
            // before the history, so a failure on the second leaves only the main file updated.
            _outDoc.Save(this._xmlFile);
            _outHistoryDoc.Save(_xmlHistoryFile);
        }

        /// <summary>
        /// Поиск элементов в XML документе по полям.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="searchFields"></param>
        /// <returns></returns>
        protected XmlNode FindElement(string path, Hashtable searchFields)
        {
            string condition = "";
            foreach (var field in searchFields.Keys)
            {
                if (!string.IsNullOrEmpty(condition)) condition += " and ";
                // Keys go into the expression unquoted as child paths, while values are always
                // quoted. A null value becomes an empty string, and text()="" is false for an
                // element with no text node, so such a field never matches an empty element.
                condition += string.Format("{0}/text()={1}", field, ToXPathLiteral(Convert.ToString(searchFields[field])));
            }
            // With no search fields the predicate is "[]", which is not valid XPath, so
            // SelectSingleNode throws; callers must pass at least one field. With several matches
            // only the first in document order is returned, and null when none match.
            return _outDoc.SelectSingleNode(string.Format("{0}[{1}]", path, condition));
        }

        /// <summary>
        /// Строковый литерал XPath для произвольного значения.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToXPathLiteral(string value)
        {
            // A plain double-quoted literal is used when possible. A value with only double quotes
            // falls through to single quotes on the next line.
            if (!value.Contains("\"")) return "\"" + value + "\"";
            if (!value.Contains("'")) return "'" + value + "'";
            // XPath 1.0 string literals have no escape character, so a value holding both quote
            // kinds is split on its double quotes and rejoined with concat. For example, a"b'c
            // becomes concat("a", '"', "b'c").
            return "concat(\"" + value.Replace("\"", "\", '\"', \"") + "\")";
        }

        /// <summary>
        /// Записать строку исходного файла.
        /// </summary>
        /// <param name="info"></param>
        public void WriteRowInfo(ObjectInfo info)
        {
            // определяем блок - фабрика типов
            switch (info.Type)
            {
                // Types without a case here are skipped without writing anything.
                case ObjectType.Apartment:
                    WriteApartmentInfo(info);
                    break;
                case ObjectType.Stuff:
                    WriteStuffInfo(info);
                    break;
                case ObjectType.Transport:
                    WriteTransportInfo(info);
                    break;
                case ObjectType.Building:
                    WriteBuildingInfo(info);
                    break;
                case ObjectType.Communication:
                    WriteCommunicationInfo(info);
                    break;
                case ObjectType.Barn:
                    WriteBarnInfo(info);
                    break;
                case ObjectType.UnderConstruction:
                    WriteUnderConstructionInfo(info);
                    break;
                case ObjectType.IntellectualPropertyItem:
                    WriteIntellectualPropertyItemInfo(info);
                    break;
                case ObjectType.MotorRoad:
                    WriteMotorRoadInfo(info);
                    break;
            }

        }

        /// <summary>
        /// Запись для конкретного типа.
        /// </summary>
        /// <param name="info"></param>
        protected abstract void WriteApartmentInfo(ObjectInfo info);

        /// <summary>
        /// Запись для конкретного типа.
        /// </summary>
        /// <param name="info"></param>
        protected abstract void WriteStuffInfo(ObjectInfo info);

        /// <summary>
        /// Запись для конкретного типа.
        /// </summary>
        /// <param name="info"></param>
        protected abstract void WriteTransportInfo(ObjectInfo info);

        /// <summary>
        /// Запись для конкретного типа.
        /// </summary>
        /// <param name="info"></param>
        protected abstract void WriteBuildingInfo(ObjectInfo info);

        /// <summary>
        /// Запись для конкретного типа.
        /// </summary>
        /// <param name="info"></param>
        protected abstract void WriteCommunicationInfo(ObjectInfo info);

        /// <summary>
        /// Запись для конкретного типа.
        /// </summary>
        /// <param name="info"></param>
        protected abstract void WriteBarnInfo(ObjectInfo info);

        /// <summary>
        /// Запись для конкретного типа.
        /// </summary>
        /// <param name="info"></param>
        protected abstract void WriteUnderConstructionInfo(ObjectInfo info);

        /// <summary>
        /// Запись для конкретного типа.
        /// </summary>
        /// <param name="info"></param>
        protected abstract void WriteIntellectualPropertyItemInfo(ObjectInfo info);

        /// <summary>
        /// Запись для конкретного типа.
        /// </summary>
        /// <param name="info"></param>
        protected abstract void WriteMotorRoadInfo(ObjectInfo info);

        #region utils
        /// <summary>
        /// Возвращает новый "внутренний" ID объекта.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        protected string GetID(ObjectType type)
        {
            string sPath = "";

            //Тип уже определялся - просто увеличиваем его id на 1
            if (_ids[type] != 0)
            {
                // Zero means the document has not been scanned for this type yet. After the first
                // scan the counter lives only in memory, so OIDs added to the document by other
                // means afterwards are not taken into account.
                _ids[type]++;
                return "newid" + _ids[type];
            }

            //Пробуем получить его из выходного документа
            switch (type)
            {
                case ObjectType.Building:
                    sPath = "/meta/Buildings/Building/OID[contains(text(), 'newid')]";
                    break;
                case ObjectType.Apartment:
                    sPath = "/meta/Apartments/Apartment/OID[contains(text(), 'newid')]";
                    break;
                case ObjectType.Barn:
                    sPath = "/meta/Barns/Barn/OID[contains(text(), 'newid')]";
                    break;
                case ObjectType.Communication:
                    sPath = "/meta/Communications/Communication/OID[contains(text(), 'newid')]";
                    break;
                case ObjectType.Stuff:
                    sPath = "/meta/Stuffs/Stuff/OID[contains(text(), 'newid')]";
                    break;
                case ObjectType.Transport:
                    sPath = "/meta/Transports/Transport/OID[contains(text(), 'newid')]";
                    break;
                case ObjectType.UnderConstruction:
                    sPath = "/meta/UnderConstructions/UnderConstruction/OID[contains(text(), 'newid')]";
                    break;
                case ObjectType.IntellectualPropertyItem:
                    sPath = "/meta/IntellectualPropertyItems/IntellectualPropertyItem/OID[contains(text(), 'newid')]";
                    break;
                case ObjectType.MotorRoad:
                    sPath = "/meta/MotorRoads/MotorRoad/OID[contains(text(), 'newid')]";
                    break;
            }

            int outID = 0;
            // Only OIDs containing "newid" are read. The largest numeric suffix plus one is the
            // next ID: existing newid3 and newid7 give newid8, and the following call gives newid9
            // without rescanning. With no such OIDs the result is newid1.
            XmlNodeList objs = _outDoc.SelectNodes(sPath);
            foreach (XmlNode o in objs)
            {
                // The text with "newid" removed must be a bare Int32; an OID like "newid7a" makes
                // Parse throw FormatException.
                int id = Int32.Parse(o.InnerText.Replace("newid", ""));
                if (id > outID) outID = id;
            }
            outID++;
            _ids[type] = outID;
            return "newid" + outID;
        }

        /// <summary>
        /// Сгенерировать id записи в истории стоимостей.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetCostID(ObjectType type)
        {
            string sPath = "";

            //Тип уже определялся - просто увеличиваем его id на 1
            if (_costids[type] != 0)
            {
                _costids[type]++;
                return "newid" + _costids[type];
            }

            //Пробуем получить его из выходного документа
            switch (type)
            {
                case ObjectType.Building:
                    sPath = "/meta/Buildings/Building/EstateCostOnDates/EstateCostOnDate/OID[contains(text(), 'newid')]";
                    break;
                case ObjectType.Apartment:
                    sPath = "/meta/Apartments/Apartment/EstateCostOnDates/EstateCostOnDate/OID[contains(text(), 'newid')]";
                    break;
                case ObjectType.Barn:
                    sPath = "/meta/Barns/Barn/EstateCostOnDates/EstateCostOnDate/OID[contains(text(), 'newid')]";
                    break;
                case ObjectType.Communication:
                    sPath = "/meta/Communications/Communication/EstateCostOnDates/EstateCostOnDate/OID[contains(text(), 'newid')]";
                    break;
                case ObjectType.Stuff:
                    sPath = "/meta/Stuffs/Stuff/EstateCostOnDates/EstateCostOnDate/OID[contains(text(), 'newid')]";
                    break;
                case ObjectType.Transport:
                    sPath = "/meta/Transports/Transport/EstateCostOnDates/EstateCostOnDate/OID[contains(text(), 'newid')]";
                    break;
                case ObjectType.UnderConstruction:
                    sPath = "/meta/UnderConstructions/UnderConstruction/EstateCostOnDates/EstateCostOnDate/OID[contains(text(), 'newid')]";
                    break;
                case ObjectType.IntellectualPropertyItem:
                    sPath = "/meta/IntellectualPropertyItems/IntellectualPropertyItem/EstateCostOnDates/EstateCostOnDate/OID[contains(text(), 'newid')]";
                    break;
                case ObjectType.MotorRoad:
                    sPath = "/meta/MotorRoads/MotorRoad/EstateCostOnDates/EstateCostOnDate/OID[contains(text(), 'newid')]";
                    break;
            }

            int outID = 0;
            // This uses the same scheme as GetID, but over cost-on-date records nested under every
            // object of the type. It keeps its own counter in _costids, so object IDs and cost IDs
            // are numbered independently.
            XmlNodeList objs = _outDoc.SelectNodes(sPath);
            foreach (XmlNode o in objs)
            {
                int id = Int32.Parse(o.InnerText.Replace("newid", ""));
                if (id > outID) outID = id;
            }
            outID++;
            _costids[type] = outID;
            return "newid" + outID;
        }

        /// <summary>
        /// Создать и добавить новый элемент в корень путем выставления значения и атрибутов.
        /// </summary>
        /// <param name="elemName"></param>
        /// <param name="elemValue"></param>
        /// <param name="root"></param>
        /// <returns></returns>
        protected XmlNode CreateElement(string elemName, string elemValue, XmlNode root)
        {
            XmlElement newElem = _outDoc.CreateElement(elemName);
            newElem.InnerText = elemValue;
            // root must belong to _outDoc, because AppendChild throws for a node from another
            // document; history nodes go through CreateHistoryElement instead. InnerText stores
            // the value as text, so markup characters are escaped on save.
            root.AppendChild(newElem);
            return newElem;
        }

        /// <summary>
        /// Создать и добавить новый элемент в корень истории путем выставления значения и атрибутов.
        /// </summary>
        /// <param name="elemName"></param>
        /// <param name="elemValue"></param>
        /// <param name="root"></param>
        /// <returns></returns>
        protected XmlNode CreateHistoryElement(string elemName, string elemValue, XmlNode root)
        {
            // Same as CreateElement, but the node is owned by _outHistoryDoc.
            XmlElement newElem = _outHistoryDoc.CreateElement(elemName);
            newElem.InnerText = elemValue;
            root.AppendChild(newElem);
            return newElem;
        }

        /// <summary>
        /// Добавление нового элемента в историю
        /// </summary>
        /// <param name="nodeName"></param>
        /// <param name="after"></param>
        protected void AppendNewToHistory(string nodeName, string after)
        {
            // An empty name would make CreateElement throw, so nothing is recorded for it.
            if (String.IsNullOrEmpty(nodeName)) return;

            XmlElement newElem = _outHistoryDoc.CreateElement(nodeName);
            // This is local time formatted with the current culture, so the stored text varies
            // with machine settings.
            CreateHistoryElement("datetime", DateTime.Now.ToString(), newElem);
            CreateHistoryElement("type", "append", newElem);
            CreateHistoryElement("before", "", newElem);
            CreateHistoryElement("after", after, newElem);
            // The record is filled while detached and appended last, at the end of the history
            // root element; the history file must have a root element.
            _outHistoryDoc.DocumentElement.AppendChild(newElem);
        }
        #endregion
    }
}
