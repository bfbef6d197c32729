/*
 * Holds the data behind the account-code dialog: a Codes table with one row per account code from
 * the loaded file, and three lookup tables (EstateTypes, SubTypes, MoveTypes) of ID and Name
 * pairs. The dialog binds its grid to Codes and binds each combo box's SelectedValue to a Codes
 * column, with the matching lookup table as the list. Picking an item therefore writes that
 * lookup's ID into the current code row. Every table derives from TypedTable, which makes NewRow
 * return the table's own row class, and every row class reads and writes its columns through the
 * string indexer.
 */
using System;
using System.Data;

namespace EstateCardImport
{
    /// <summary>
    /// Типизированный набор данных для сопоставления кодов счетов типам объектов учета
    /// </summary>
    public class CodesDS : DataSet
    {
        #region Конструкторы
        public CodesDS()
        {
            DataSetName = "CodesDS";
            // Each property is set in the same statement that adds its table, so the typed
            // properties and Tables refer to the same instances. The table names are what the
            // dialog's DataMember and column bindings look up.
            Tables.Add(Codes = new CodesDataTable());
            Tables.Add(EstateTypes = new EstateTypesDataTable());
            Tables.Add(SubTypes = new SubTypesDataTable());
            Tables.Add(MoveTypes = new MoveTypesDataTable());
        }
        #endregion
        #region Таблицы
        /// <summary>
        /// Коды счетов из загружаемого файла
        /// </summary>
        public CodesDataTable Codes { get; private set; }

        /// <summary>
        /// Типы объектов учета
        /// </summary>
        public EstateTypesDataTable EstateTypes { get; private set; }

        /// <summary>
        /// Виды объектов
        /// </summary>
        public SubTypesDataTable SubTypes { get; private set; }

        /// <summary>
        /// Типы движения имущества
        /// </summary>
        public MoveTypesDataTable MoveTypes { get; private set; }
        #endregion
        #region Типизированная таблица
        /// <summary>
        /// Таблица, строки которой имеют тип <typeparamref name="TRow"/>
        /// </summary>
        public abstract class TypedTable<TRow> : DataTable where TRow : DataRow
        {
            /// <summary>
            /// Factory for this table's row class. Row constructors need a DataRowBuilder, which
            /// only DataTable supplies, so each derived table passes a lambda that calls its own
            /// internal constructor.
            /// </summary>
            private readonly Func<DataRowBuilder, TRow> _newRow;

            protected TypedTable(string name, Func<DataRowBuilder, TRow> newRow, params DataColumn[] columns)
                : base(name)
            {
                _newRow = newRow;
                // Columns are added in the order given, which fixes the ItemArray order of every
                // row.
                Columns.AddRange(columns);
            }

            /// <summary>
            /// Overridden together with NewRowFromBuilder so that the row type DataTable reports
            /// matches the objects it actually creates.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(TRow);
            }

            /// <summary>
            /// NewRow calls this, so NewRow on a derived table returns a TRow; the casts in
            /// NewCodesRow and the other New...Row methods depend on it.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return _newRow(builder);
            }
        }

        /// <summary>
        /// Строка справочника: идентификатор и наименование
        /// </summary>
        public abstract class LookupRow<TID> : DataRow
        {
            protected LookupRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// The casts throw InvalidCastException when the column holds DBNull, so ID and Name
            /// must be set before they are read. The ID column must have type TID: int for
            /// EstateTypes, string for the other two.
            /// </summary>
            public TID ID
            {
                get { return (TID)this["ID"]; }
                set { this["ID"] = value; }
            }

            public string Name
            {
                get { return (string)this["Name"]; }
                set { this["Name"] = value; }
            }
        }
        #endregion
        #region Codes
        /// <summary>
        /// Таблица кодов счетов
        /// </summary>
        public class CodesDataTable : TypedTable<CodesRow>
        {
            /// <summary>
            /// TypeID is int like EstateTypes.ID, while SubTypeID and MoveID are strings like
            /// SubTypes.ID and MoveTypes.ID. The dialog binds each combo's SelectedValue, which is
            /// its lookup's ID, to these columns, so the types on both sides must stay equal.
            /// </summary>
            public CodesDataTable()
                : base("Codes", b => new CodesRow(b),
                    new DataColumn("Code", typeof(string)),
                    new DataColumn("Name", typeof(string)),
                    new DataColumn("TypeID", typeof(int)),
                    new DataColumn("IsValuable", typeof(bool)),
                    new DataColumn("SubTypeID", typeof(string)),
                    new DataColumn("DoLoad", typeof(bool)),
                    new DataColumn("MoveID", typeof(string)))
            {
            }

            public CodesRow NewCodesRow()
            {
                // Goes through TypedTable.NewRowFromBuilder, so the cast holds; the row stays
                // detached until AddCodesRow.
                return (CodesRow)NewRow();
            }

            public void AddCodesRow(CodesRow row)
            {
                Rows.Add(row);
            }
        }

        /// <summary>
        /// Строка кода счета: тип, вид, движение и необходимость загрузки
        /// </summary>
        public class CodesRow : DataRow
        {
            internal CodesRow(DataRowBuilder builder) : base(builder) { }

            public string Code
            {
                get { return (string)this["Code"]; }
                set { this["Code"] = value; }
            }

            public string Name
            {
                get { return (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            /// <summary>
            /// The dialog casts this value straight to ObjectType. Like every accessor here, it
            /// throws InvalidCastException if the column was left DBNull.
            /// </summary>
            public int TypeID
            {
                get { return (int)this["TypeID"]; }
                set { this["TypeID"] = value; }
            }

            public bool IsValuable
            {
                get { return (bool)this["IsValuable"]; }
                set { this["IsValuable"] = value; }
            }

            public string SubTypeID
            {
                get { return (string)this["SubTypeID"]; }
                set { this["SubTypeID"] = value; }
            }

            public bool DoLoad
            {
                get { return (bool)this["DoLoad"]; }
                set { this["DoLoad"] = value; }
            }

            /// <summary>
            /// The dialog treats an empty string as no movement and runs int.Parse on any other
            /// value, so MoveID should be empty or a whole number. A DBNull value fails in this
            /// getter before that check is reached.
            /// </summary>
            public string MoveID
            {
                get { return (string)this["MoveID"]; }
                set { this["MoveID"] = value; }
            }
        }
        #endregion
        #region EstateTypes
        /// <summary>
        /// Таблица типов объектов учета
        /// </summary>
        public class EstateTypesDataTable : TypedTable<EstateTypesRow>
        {
            public EstateTypesDataTable()
                : base("EstateTypes", b => new EstateTypesRow(b),
                    new DataColumn("ID", typeof(int)), new DataColumn("Name", typeof(string)))
            {
            }

            public EstateTypesRow NewEstateTypesRow()
            {
                return (EstateTypesRow)NewRow();
            }

            public void AddEstateTypesRow(EstateTypesRow row)
            {
                Rows.Add(row);
            }
        }

        /// <summary>
        /// Тип объекта учета
        /// </summary>
        public class EstateTypesRow : LookupRow<int>
        {
            internal EstateTypesRow(DataRowBuilder builder) : base(builder) { }
        }
        #endregion
        #region SubTypes
        /// <summary>
        /// Таблица видов объектов
        /// </summary>
        public class SubTypesDataTable : TypedTable<SubTypesRow>
        {
            public SubTypesDataTable()
                : base("SubTypes", b => new SubTypesRow(b),
                    new DataColumn("ID", typeof(string)), new DataColumn("Name", typeof(string)))
            {
            }

            public SubTypesRow NewSubTypesRow()
            {
                return (SubTypesRow)NewRow();
            }

            public void AddSubTypesRow(SubTypesRow row)
            {
                Rows.Add(row);
            }
        }

        /// <summary>
        /// Вид объекта
        /// </summary>
        public class SubTypesRow : LookupRow<string>
        {
            internal SubTypesRow(DataRowBuilder builder) : base(builder) { }
        }
        #endregion
        #region MoveTypes
        /// <summary>
        /// Таблица типов движения имущества
        /// </summary>
        public class MoveTypesDataTable : TypedTable<MoveTypesRow>
        {
            public MoveTypesDataTable()
                : base("MoveTypes", b => new MoveTypesRow(b),
                    new DataColumn("ID", typeof(string)), new DataColumn("Name", typeof(string)))
            {
            }

            public MoveTypesRow NewMoveTypesRow()
            {
                return (MoveTypesRow)NewRow();
            }

            public void AddMoveTypesRow(MoveTypesRow row)
            {
                Rows.Add(row);
            }
        }

        /// <summary>
        /// Тип движения имущества
        /// </summary>
        public class MoveTypesRow : LookupRow<string>
        {
            internal MoveTypesRow(DataRowBuilder builder) : base(builder) { }
        }
        #endregion
    }
}
