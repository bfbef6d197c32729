/*
 * Provides the code-mapping step of Importer.Import through a dialog. The constructor fills an
 * in-memory dataset with lookup tables of estate types, subtypes and move types. GetCodeInfo adds
 * one Codes row per group header text with default settings and hands the dataset, the options and
 * an empty result dictionary to CodeSelectorForm. It returns that dictionary only when the dialog
 * closes with OK, otherwise null.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace EstateCardImport
{
    public class EstateCardTypeSelector : ITypeSelector
    {
        #region ITypeSelector Members
        public Dictionary<string, CodeInfo> GetCodeInfo(IEnumerable<string> codes, ImportOptions options)
        {
            // Each header text is split with Importer's helpers, so a header without whitespace
            // throws InvalidDataException before the dialog opens. Rows accumulate in _ds across
            // calls, since nothing here clears the Codes table.
            foreach (var item in codes)
            {
                CodesDS.CodesRow row = _ds.Codes.NewCodesRow();
                row.Code = Importer.GetObjectCode(item);
                row.Name = Importer.GetObjectDescription(item);
                // Every code starts with the same defaults: the Stuff type, not valuable, the
                // first subtype added by the constructor, loading enabled, and the empty move ID.
                row.TypeID = (int)ObjectType.Stuff;
                row.IsValuable = false;
                row.SubTypeID = "000300521F11";
                row.DoLoad = true;
                row.MoveID = "";
                _ds.Codes.AddCodesRow(row);
            }

            // The form receives this same dictionary instance, so whatever it fills in is what the
            // caller gets on OK.
            Dictionary<string, CodeInfo> results = new Dictionary<string, CodeInfo>();
            CodeSelectorForm frm = new CodeSelectorForm();
            frm.Options = options;
            frm.codesDS = _ds;
            frm.Result = results;
            return (frm.ShowDialog() == DialogResult.OK) ? results : null;
        }
        #endregion

        private CodesDS _ds = null;
        
        public EstateCardTypeSelector()
        {
            // The lookup tables are built once per selector and reused by every GetCodeInfo call.
            _ds = new CodesDS();

            // Estate types get consecutive IDs 0 to 8 in the order added here.
            CodesDS.EstateTypesRow et = _ds.EstateTypes.NewEstateTypesRow();
            et.ID = 0;
            et.Name = "Здание";
            _ds.EstateTypes.AddEstateTypesRow(et);
            et = _ds.EstateTypes.NewEstateTypesRow();
            et.ID = 1;
            et.Name = "Помещение";
            _ds.EstateTypes.AddEstateTypesRow(et);
            et = _ds.EstateTypes.NewEstateTypesRow();
            et.ID = 2;
            et.Name = "Постройка/сооружение";
            _ds.EstateTypes.AddEstateTypesRow(et);
            et = _ds.EstateTypes.NewEstateTypesRow();
            et.ID = 3;
            et.Name = "Транспорт";
            _ds.EstateTypes.AddEstateTypesRow(et);
            et = _ds.EstateTypes.NewEstateTypesRow();
            et.ID = 4;
            et.Name = "Коммуникация";
            _ds.EstateTypes.AddEstateTypesRow(et);
            et = _ds.EstateTypes.NewEstateTypesRow();
            et.ID = 5;
            et.Name = "Прочее движимое имущество";
            _ds.EstateTypes.AddEstateTypesRow(et);
            et = _ds.EstateTypes.NewEstateTypesRow();
            et.ID = 6;
            et.Name = "Объект незавершенного строительства";
            _ds.EstateTypes.AddEstateTypesRow(et);
            et = _ds.EstateTypes.NewEstateTypesRow();
            et.ID = 7;
            et.Name = "Объект интеллектуальной собственности";
            _ds.EstateTypes.AddEstateTypesRow(et);
            et = _ds.EstateTypes.NewEstateTypesRow();
            et.ID = 8;
            et.Name = "Автомобильная дорога";
            _ds.EstateTypes.AddEstateTypesRow(et);

            // Subtype IDs are string keys; the first one is also the default SubTypeID set in
            // GetCodeInfo.
            CodesDS.SubTypesRow row = _ds.SubTypes.NewSubTypesRow();
            row.ID = "000300521F11";
            row.Name = "Машины и оборудование";
            _ds.SubTypes.AddSubTypesRow(row);
            row = _ds.SubTypes.NewSubTypesRow();
            row.ID = "000300521F12";
            row.Name = "Производственный и хозяйственный инвентарь";
            _ds.SubTypes.AddSubTypesRow(row);
            row = _ds.SubTypes.NewSubTypesRow();
            row.ID = "000300521F13";
            row.Name = "Прочие основные средства";
            _ds.SubTypes.AddSubTypesRow(row);
            row = _ds.SubTypes.NewSubTypesRow();
            row.ID = "00030052B5C7";
            row.Name = "Ценные бумаги";
            _ds.SubTypes.AddSubTypesRow(row);

            // The empty ID stands for no movement, matching the "" that Importer.ParseRow stores
            // for MoveType.None; IDs "1" to "4" match the strings GetMoveString returns.
            CodesDS.MoveTypesRow mt = _ds.MoveTypes.NewMoveTypesRow();
            mt.ID = "";
            mt.Name = "отсутствует";
            _ds.MoveTypes.AddMoveTypesRow(mt);
            mt = _ds.MoveTypes.NewMoveTypesRow();
            mt.ID = "1";
            mt.Name = "предполагается принятие на баланс";
            _ds.MoveTypes.AddMoveTypesRow(mt);
            mt = _ds.MoveTypes.NewMoveTypesRow();
            mt.ID = "2";
            mt.Name = "предполагается снятие с баланса";
            _ds.MoveTypes.AddMoveTypesRow(mt);
            mt = _ds.MoveTypes.NewMoveTypesRow();
            mt.ID = "3";
            mt.Name = "предполагается передача на баланс в другую организацию";
            _ds.MoveTypes.AddMoveTypesRow(mt);
            mt = _ds.MoveTypes.NewMoveTypesRow();
            mt.ID = "4";
            mt.Name = "предполагается списание";
            _ds.MoveTypes.AddMoveTypesRow(mt);
        }
    }
}
