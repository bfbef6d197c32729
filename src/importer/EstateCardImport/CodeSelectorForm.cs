using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace EstateCardImport
{
    /// <summary>
    /// Форма выбора типа объекта учета, вида и движения имущества для кодов счетов загружаемого файла
    /// </summary>
    public partial class CodeSelectorForm : Form
    {
        #region Поля
        /// <summary>
        /// Параметры импорта; дата баланса может быть изменена пользователем
        /// </summary>
        public ImportOptions Options;

        /// <summary>
        /// Результат выбора: информация по каждому коду счета
        /// </summary>
        public Dictionary<string, CodeInfo> Result;
        #endregion

        public CodeSelectorForm()
        {
            InitializeComponent();
        }

        #region Обработчики событий
        private void CodeSelectorForm_Load(object sender, EventArgs e)
        {
            // Rebinds to the instance codesDS holds at load time. The field is public and may be
            // replaced after the designer bound its own instance.
            codesBindingSource.DataSource = codesDS;
            BindLookup(cbType, codesDS.EstateTypes, "TypeID");
            BindLookup(cbSubType, codesDS.SubTypes, "SubTypeID");
            BindLookup(cbMove, codesDS.MoveTypes, "MoveID");
            // Options must be assigned before the form is shown.
            dtpBalanceDate.Value = Options.BalanceDate;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Commits a pending cell edit so the last change reaches the row before it is read.
            dgvCodes.EndEdit();
            codesBindingSource.EndEdit();
            foreach (CodesDS.CodesRow row in codesDS.Codes.Rows)
            {
                // Result must be created by the caller, and a repeated code overwrites the earlier
                // entry. An empty MoveID maps to MoveType.None; any other non-numeric text makes
                // int.Parse throw.
                Result[row.Code] = new CodeInfo
                {
                    ObjType = (ObjectType)row.TypeID,
                    IsValuable = row.IsValuable,
                    SubTypeID = row.SubTypeID,
                    DoLoad = row.DoLoad,
                    MoveType = row.MoveID == "" ? MoveType.None : (MoveType)int.Parse(row.MoveID)
                };
            }
            // Drops the time part the picker keeps.
            Options.BalanceDate = dtpBalanceDate.Value.Date;
        }
        #endregion

        /// <summary>
        /// Привязка списка справочника к полю текущего кода
        /// </summary>
        private void BindLookup(ComboBox comboBox, DataTable lookup, string column)
        {
            comboBox.DataSource = lookup;
            comboBox.DataBindings.Add("SelectedValue", codesBindingSource, column, true, DataSourceUpdateMode.OnPropertyChanged);
        }
    }
}
