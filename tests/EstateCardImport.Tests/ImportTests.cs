/*
 * End-to-end tests for the card import. Each test seeds a workspace with the card XML in Cards,
 * writes a statement workbook, runs an import mode (Purchase, Leave or ChangeCost), and then
 * checks card elements, history entries and log events. The first region shows what each mode
 * writes and how the account-code dialog changes the result. The second region shows inputs that
 * must stop or limit the import, mostly with both files left exactly as seeded. Statement rows are
 * built with Row and grouped under single-cell account headers.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using NLog;
using NPOI.HSSF.UserModel;
using Xunit;

namespace EstateCardImport.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// AssertUnchanged compares the file text with this exact string, so any edit here changes
        /// what counts as untouched. INV-1 exists in both Buildings and Stuffs, so the type chosen
        /// for a code decides which card gets written. PetitionNo starts as old so tests can see
        /// whether a mode overwrites it.
        /// </summary>
        internal const string Cards = @"<meta>
  <Buildings>
    <Building><OID>b1</OID><InventaryNo>INV-1</InventaryNo><Name>Стол</Name><Move/><Reason/><ChangeReason/></Building>
  </Buildings>
  <Stuffs>
    <Stuff><OID>s1</OID><InventoryNo>INV-1</InventoryNo><Name>Стол</Name><Move/><Reason/><ChangeReason/><PetitionNo>old</PetitionNo><PetitionDate/></Stuff>
    <Stuff><OID>s2</OID><InventoryNo>INV-2</InventoryNo><Name>Шкаф</Name><Move/><Reason/><ChangeReason/><PetitionNo>old</PetitionNo><PetitionDate/></Stuff>
    <Stuff><OID>s3</OID><InventoryNo>INV-3</InventoryNo><Name>Стул</Name><Move/><Reason/><ChangeReason/><PetitionNo>old</PetitionNo><PetitionDate/></Stuff>
    <Stuff><OID>s4</OID><InventoryNo>INV-4</InventoryNo><Name>Полка</Name><Move/><Reason/><ChangeReason/><PetitionNo>old</PetitionNo><PetitionDate/></Stuff>
  </Stuffs>
</meta>";

        /// <summary>
        /// Single-cell account header rows; the dialog test expects the grid names to be the text
        /// in parentheses.
        /// </summary>
        private static readonly object[] Machines = { "101.34 Основные средства (Машины и оборудование)" };
        private static readonly object[] Inventory = { "101.36 Основные средства (Инвентарь)" };

        /// <summary>
        /// Builds one row of twelve cells: number, inventory number, name, two fixed cells,
        /// balance, 200, balance minus 200, movement, petition number, petition date and reason.
        /// With balance 2000, the ChangeCost test expects 2000.00, 200.00 and 1800.00 in the cost
        /// entry.
        /// </summary>
        private static object[] Row(double num, string invNo, string name, string move, string reason,
            double balance = 1000.5, string petitionNo = "", string petitionDate = "")
        {
            return new object[] { num, invNo, name, 1.0, "01.02.2020", balance, 200.0, balance - 200, move, petitionNo, petitionDate, reason };
        }

        private static string[] Values(XmlNode card, params string[] fields)
        {
            // The XmlNode indexer returns the first child element with that name, so a missing
            // field throws NullReferenceException here rather than failing an Equal.
            return fields.Select(f => card[f].InnerText).ToArray();
        }

        private static void AssertUnchanged(Workspace ws)
        {
            // History must still be the bare root element, so any history entry at all fails the
            // test.
            Assert.Equal(Cards, File.ReadAllText(ws.Cards));
            Assert.Equal("<history/>", File.ReadAllText(ws.History));
        }

        #region Задания
        [Fact]
        public void Purchase_WritesMovementAndPetitionIntoCardsOfBothGroups()
        {
            using (Workspace ws = new Workspace(Cards))
            {
                // The totals row between the two groups must not produce a write, which the
                // history count of 2 checks. The second inventory number is a formula whose result
                // is INV-2.
                ws.WriteStatement("31.12.2026",
                    Machines,
                    Row(1, "INV-1", "Стол", "Принятие к учету", "Приказ 1", petitionNo: "15", petitionDate: "01.02.2026"),
                    new object[] { "Итого по счету 101.34" },
                    Inventory,
                    Row(2, "=\"INV-\"&2", "Шкаф", "Принятие к учету", "Приказ 2"));

                Assert.True(ws.Import("Purchase"));

                string[] fields = { "Move", "Reason", "ChangeReason", "PetitionNo", "PetitionDate" };
                // Rows from both accounts land in Stuff cards. PetitionDate keeps the dd.MM.yyyy
                // form, and empty petition cells overwrite old with empty text, while the
                // untouched INV-3 keeps old.
                Assert.Equal(new[] { "1", "Приказ 1", "Приказ 1", "15", "01.02.2026" }, Values(ws.Card("Stuff", "INV-1"), fields));
                Assert.Equal(new[] { "1", "Приказ 2", "Приказ 2", "", "" }, Values(ws.Card("Stuff", "INV-2"), fields));
                Assert.Equal(new[] { "", "old" }, Values(ws.Card("Stuff", "INV-3"), "Move", "PetitionNo"));
                XmlNodeList history = ws.HistoryEntries();
                Assert.Equal(2, history.Count);
                Assert.Equal("modify", history[0]["type"].InnerText);
                Assert.Contains("<Move>1</Move>", history[0]["after"].InnerText);
            }
        }

        [Fact]
        public void Leave_WritesEachMovementWordAsItsNumber()
        {
            using (Workspace ws = new Workspace(Cards))
            {
                ws.WriteStatement("31.12.2026",
                    Machines,
                    Row(1, "INV-1", "Стол", "Принятие к учету", "Акт 1"),
                    Row(2, "INV-2", "Шкаф", "Снятие с учета", "Акт 2"),
                    Inventory,
                    Row(3, "INV-3", "Стул", "Передача в другое учреждение", "Акт 3"),
                    Row(4, "INV-4", "Полка", "Списание", "Акт 4"));

                Assert.True(ws.Import("Leave"));

                // Card i carries the i-th movement word listed above, so the four words map to 1
                // through 4 in that order; Leave leaves PetitionNo as old.
                for (int i = 1; i <= 4; i++)
                {
                    Assert.Equal(new[] { i.ToString(), "Акт " + i, "Акт " + i, "old" },
                        Values(ws.Card("Stuff", "INV-" + i), "Move", "Reason", "ChangeReason", "PetitionNo"));
                }
                Assert.Equal(4, ws.HistoryEntries().Count);
            }
        }

        [Fact]
        public void ChangeCost_AddsCostOnBalanceDate_AndUpdatesItOnSecondImport()
        {
            using (Workspace ws = new Workspace(Cards))
            {
                // Same card and date twice, first 1000.5 then 2000. The second import replaces the
                // values of the single cost entry for that date instead of adding another, and
                // each import adds one history entry.
                ws.WriteStatement("31.12.2026", Machines, Row(1, "INV-1", "Стол", "", "Переоценка", 1000.5));
                Assert.True(ws.Import("ChangeCost"));
                ws.WriteStatement("31.12.2026", Machines, Row(1, "INV-1", "Стол", "", "Переоценка", 2000));
                Assert.True(ws.Import("ChangeCost"));

                XmlNode card = ws.Card("Stuff", "INV-1");
                Assert.Equal(new[] { "Переоценка", "Переоценка" }, Values(card, "Reason", "ChangeReason"));
                XmlNode cost = card.SelectNodes("EstateCostOnDates/EstateCostOnDate").Cast<XmlNode>().Single();
                Assert.Equal(new[] { "s1", "000000001874", "31.12.2026", "2000.00", "200.00", "1800.00" },
                    Values(cost, "ObjectID", "ObjectKindID", "CostDate", "BalanceCostValue", "AmortCostValue", "DepreciatedCostValue"));
                Assert.Equal(2, ws.HistoryEntries().Count);
            }
        }

        [Fact]
        public void CodeDialog_TypeLoadFlagAndDateDecideWhatIsWritten()
        {
            using (Workspace ws = new Workspace(Cards))
            {
                ws.WriteStatement("31.12.2026",
                    Machines, Row(1, "INV-1", "Стол", "", "Переоценка"),
                    Inventory, Row(2, "INV-2", "Шкаф", "", "Переоценка"));

                Assert.True(ws.Import("ChangeCost", form =>
                {
                    DataGridView grid = Workspace.Find<DataGridView>(form, "dgvCodes");
                    Assert.Equal(new[] { "Машины и оборудование", "Инвентарь" },
                        grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["CodeName"].Value));
                    DateTimePicker date = Workspace.Find<DateTimePicker>(form, "dtpBalanceDate");
                    Assert.Equal(new DateTime(2026, 12, 31), date.Value.Date);

                    // DataGridView indexers take the column first, then the row, so this selects
                    // the first code (101.34). The combo binding updates on property change, so
                    // choosing Здание writes its ID into that row's TypeID at once.
                    grid.CurrentCell = grid[0, 0];
                    ComboBox type = Workspace.Find<ComboBox>(form, "cbType");
                    type.SelectedIndex = type.FindStringExact("Здание");
                    // Clearing DoLoad on the second code (101.36) means none of its rows are
                    // written. The new date replaces the statement date as the cost date.
                    grid["DoLoad", 1].Value = false;
                    date.Value = new DateTime(2027, 1, 15);
                    Workspace.Click(form, "btnOk");
                }));

                Assert.Equal("15.01.2027", ws.Card("Building", "INV-1").SelectSingleNode("EstateCostOnDates/EstateCostOnDate/CostDate").InnerText);
                Assert.Null(ws.Card("Stuff", "INV-1")["EstateCostOnDates"]);
                Assert.Null(ws.Card("Stuff", "INV-2")["EstateCostOnDates"]);
                Assert.Equal("Building", ws.HistoryEntries().Cast<XmlNode>().Single().Name);
            }
        }

        [Fact]
        public void CodeDialog_Cancel_WritesNothing()
        {
            using (Workspace ws = new Workspace(Cards))
            {
                ws.WriteStatement("31.12.2026", Machines, Row(1, "INV-1", "Стол", "Списание", "Акт"));

                // Cancel makes Import return false, and nothing may be written even though the row
                // itself is valid.
                Assert.False(ws.Import("Leave", form => Workspace.Click(form, "btnCancel")));
                AssertUnchanged(ws);
            }
        }
        #endregion
        #region Правила
        [Fact]
        public void RefusedStartAndFiles_WriteNothing()
        {
            using (Workspace ws = new Workspace(Cards))
            {
                // Move is not an accepted mode, so no importer is created.
                Assert.Null(Program.CreateImporter("Move", ws.Statement, ws.Cards, ws.History));

                ws.WriteStatement("31.12.2026", Machines, Row(1, "INV-1", "Стол", "Списание", "Акт"));
                // The same content under a .txt extension must be refused with FileLoadException,
                // and a path that does not exist with FileNotFoundException.
                string other = Path.ChangeExtension(ws.Statement, ".txt");
                File.Copy(ws.Statement, other);
                using (Importer importer = Program.CreateImporter("Leave", other, ws.Cards, ws.History))
                    Assert.Throws<FileLoadException>(() => importer.Import());
                using (Importer importer = Program.CreateImporter("Leave", ws.Statement + "x", ws.Cards, ws.History))
                    Assert.Throws<FileNotFoundException>(() => importer.Import());

                HSSFWorkbook book;
                using (FileStream fs = File.OpenRead(ws.Statement))
                    book = new HSSFWorkbook(fs);
                // NPOI indexes rows and cells from zero. Replacing this header text must make the
                // import reject the layout and name ОСНОВАНИЕ in the message.
                book.GetSheetAt(0).GetRow(11).GetCell(33).SetCellValue("Примечание");
                using (FileStream fs = File.Create(ws.Statement))
                    book.Write(fs);
                FileFormatException error = Assert.Throws<FileFormatException>(() => ws.Import("Leave"));
                Assert.Contains("ОСНОВАНИЕ", error.Message);

                AssertUnchanged(ws);
            }
        }

        [Fact]
        public void MovementOtherThanTheFourWords_StopsImportWithRowNumber()
        {
            using (Workspace ws = new Workspace(Cards))
            {
                ws.WriteStatement("31.12.2026", Machines,
                    Row(1, "INV-1", "Стол", "Списание", "Акт"),
                    Row(2, "INV-2", "Шкаф", "Ремонт", "Акт"));
                // Row 15 is valid, yet the files stay unchanged, so an unknown movement word must
                // abort the whole import before any card is saved.
                Exception error = Assert.Throws<Exception>(() => ws.Import("Leave"));
                Assert.Contains("\"Движение имущества\": Ремонт, строка 16", error.Message);

                ws.WriteStatement("31.12.2026", Machines, Row(1, "INV-1", "Стол", "", "Акт"));
                // Purchase rejects an empty movement, wrapping the FormatException in a plain
                // Exception, whereas ChangeCost accepts an empty movement in the tests above.
                error = Assert.Throws<Exception>(() => ws.Import("Purchase"));
                Assert.IsType<FormatException>(error.InnerException);

                AssertUnchanged(ws);
            }
        }

        /// <summary>
        /// Импорт выбытия со строкой без инвентарного номера (стр. 15) и строкой, наименование которой отличается от карты (стр. 16)
        /// </summary>
        internal static void ImportWithProblems(Workspace ws)
        {
            ws.WriteStatement("31.12.2026", Machines,
                Row(1, "", "Без номера", "Списание", "Акт"),
                Row(2, "INV-2", "Шкаф книжный", "Списание", "Акт"));
            // Import still returns true, because these problem rows are logged rather than fatal.
            Assert.True(ws.Import("Leave"));
        }

        [Fact]
        public void ProblemRows_AreLogged_AndOnlyTheCardFoundIsWritten()
        {
            using (Workspace ws = new Workspace(Cards))
            {
                ImportWithProblems(ws);

                // The log target is a static member, so these exact counts assume it holds only
                // this import's events.
                LogEventInfo[] logs = CardWriter.LogTarget.Logs.Cast<LogEventInfo>().ToArray();
                Assert.Equal(new[] { LogLevel.Error, LogLevel.Warn }, logs.Select(l => l.Level));
                Assert.Equal("[стр. 15]Не заполнено поле \"Инвентарный номер\".", logs[0].FormattedMessage);
                Assert.StartsWith("[стр. 16]", logs[1].FormattedMessage);
                Assert.Contains("\"Шкаф книжный\" из файла не совпадает со значением \"Шкаф\"", logs[1].FormattedMessage);

                // A name mismatch is only a warning: INV-2 still gets Списание stored as 4. The
                // row without a number touches no card, which leaves one history entry.
                Assert.Equal("4", ws.Card("Stuff", "INV-2")["Move"].InnerText);
                Assert.Equal(new[] { "", "", "" }, new[] { 1, 3, 4 }.Select(i => ws.Card("Stuff", "INV-" + i)["Move"].InnerText));
                Assert.Equal(1, ws.HistoryEntries().Count);
            }
        }
        #endregion
    }
}
