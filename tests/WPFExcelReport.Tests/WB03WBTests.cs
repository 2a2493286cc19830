/*
 * xUnit tests that give each test its own temporary SQLite database, built from
 * FINISH_INVENTORY_SUMMARY.sql plus four known rows. Each test queries through WB03WBData and
 * exports through WB03WBReport. Query mirrors the UI by passing article and batch in a one-row
 * criteria row and merging the result into a reused DataSet. Export reads back the last sheet of
 * the workbook written under the Sales folder, which the constructor removes first.
 */
namespace WPFExcelReport.Tests
{
    using Microsoft.Data.Sqlite;
    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OracleClient;
    using System.IO;
    using System.Linq;
    using Xunit;

    public class WB03WBTests : IDisposable
    {
        /// <summary>
        /// Stored as the colour of the first X100B row; the tests expect COLORDES to return it as
        /// the asserted text.
        /// </summary>
        private const string strRed = "\u00BA\u00EC\u00C9\u00AB";
        private string strDatabase = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        private string strSalesFolder = Path.Combine("C:", "intex.w", "Report", "Sales");
        private Dictionary<string, object> dicParamater = new Dictionary<string, object>();
        private WB03WBData m_Data = new WB03WBData();
        private DataSet setUI = new DataSet();

        public WB03WBTests()
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + this.strDatabase))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = File.ReadAllText(Path.Combine("Database", "FINISH_INVENTORY_SUMMARY.sql"))
                    + "INSERT INTO FINISH_INVENTORY_SUMMARY VALUES ('X100B', '01', 'COTTON', '" + strRed + "', 20261201, 'P1', 1, 10, 2, 20, 3, 30, 4, 40, 5, 50);"
                    + "INSERT INTO FINISH_INVENTORY_SUMMARY VALUES ('Y300A', '04', 'SILK', 'BLUE', 20261202, 'P2', 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);"
                    + "INSERT INTO FINISH_INVENTORY_SUMMARY VALUES ('A200', '02', 'LINEN', 'WHITE', 20261203, 'P3', 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);"
                    + "INSERT INTO FINISH_INVENTORY_SUMMARY VALUES ('X100B', '03', 'COTTON', 'GREEN', 20261204, 'P3', 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);";
                // One batch runs the table definition and then the four rows the assertions count
                // on.
                command.ExecuteNonQuery();
            }
            this.dicParamater["OracleDB"] = new OracleConnection();
            this.dicParamater["dsParamaters"] = new DataSet();
            this.dicParamater["proxy"] = new IntexReptServBLClient(this.strDatabase);
            this.dicParamater["Company"] = "ZENVAREL";
            this.dicParamater["ExcelFile"] = @"ZENVAREL\ZENVARELSummaryReport.xls";
            // WB03WBData comes from its parameterless constructor, so the connection and client
            // are set by hand from the dictionary the report also uses.
            this.m_Data.OracleDB = (OracleConnection)this.dicParamater["OracleDB"];
            this.m_Data.proxy = (IntexReptServBLClient)this.dicParamater["proxy"];
            if (Directory.Exists(this.strSalesFolder))
            {
                Directory.Delete(this.strSalesFolder, true);
            }
        }

        public void Dispose()
        {
            // Pooled connections can hold the file open, so the pools are cleared before the file
            // is deleted.
            SqliteConnection.ClearAllPools();
            File.Delete(this.strDatabase);
        }

        private DataSet Query(string strArticle, string strBatch, bool bBrief)
        {
            DataTable dtTable = new DataTable("TableUI");
            dtTable.Columns.Add("ARTICLE", typeof(string));
            dtTable.Columns.Add("BATCH", typeof(string));
            // The criteria row is never added to dtTable and is passed detached.
            DataRow dw = dtTable.NewRow();
            dw["ARTICLE"] = strArticle;
            dw["BATCH"] = strBatch;
            // Clear drops the rows of an earlier query in the same test but keeps its table
            // definitions.
            this.setUI.Clear();
            this.setUI.Merge(bBrief ? this.m_Data.BuildData1(new DataSet(), dw) : this.m_Data.BuildData(new DataSet(), dw));
            return this.setUI;
        }

        private static IEnumerable<string> Column(DataSet setUI, string strColumn)
        {
            return setUI.Tables["FINISH_INVENTORY_SUMMARY"].Rows.Cast<DataRow>().Select(dw => dw[strColumn].ToString());
        }

        private ISheet Export(DataSet setUI)
        {
            WB03WBReport rpt = new WB03WBReport(this.dicParamater);
            // The report's agent is replaced with the one a WB03WBData builds from the same
            // dictionary.
            rpt.exAgent = new WB03WBData(this.dicParamater).exAgent;
            rpt.dsSource = setUI;
            rpt.REPORT2EXCEL("EXCEL");
            // The name is a fixed prefix plus today's date as yyyyMMdd, so every export on one day
            // goes to the same workbook.
            using (FileStream stream = File.OpenRead(Path.Combine(this.strSalesFolder, "成品结存报表" + DateTime.Today.ToString("yyyyMMdd") + ".xls")))
            {
                IWorkbook book = new HSSFWorkbook(stream);
                // The newest sheet is last because cloning appends it.
                return book.GetSheetAt(book.NumberOfSheets - 1);
            }
        }

        [Fact]
        public void Query_ShowsAllRowsByArticle_WithTheColourDecoded()
        {
            // Article A and batch A return all four rows, sorted by article, each joined to its
            // two-digit code with a hyphen, and X100B shows as X100.
            DataSet setUI = this.Query("A", "A", false);

            Assert.Equal(new[] { "A200-02", "X100-01", "X100-03", "Y300A-04" }, Column(setUI, "ARTICLE"));
            // Index 1 is X100-01, the row stored with strRed.
            Assert.Equal("红色", Column(setUI, "COLORDES").ElementAt(1));
        }

        [Fact]
        public void Query_FiltersByArticleAndBatch()
        {
            // X100 finds nothing even though it begins the stored X100B, so the article filter is
            // no prefix match. Batch P3 narrows article A to its two rows.
            Assert.Empty(Column(this.Query("X100", "A", false), "ARTICLE"));
            Assert.Equal(new[] { "X100-01", "X100-03" }, Column(this.Query("X100B", "A", false), "ARTICLE"));
            Assert.Equal(new[] { "A200-02", "X100-03" }, Column(this.Query("A", "P3", false), "ARTICLE"));
            Assert.Equal(new[] { "X100-03" }, Column(this.Query("X100B", "P3", false), "ARTICLE"));
        }

        [Fact]
        public void BriefQuery_KeepsTheArticleWholeAndLeavesOutTheColour()
        {
            DataSet setUI = this.Query("A", "P3", true);

            // The rows are sorted before comparing, so the check does not depend on the row order
            // BuildData1 returns.
            Assert.Equal(new[] { "A200-02", "X100B-03" }, Column(setUI, "ARTICLE").OrderBy(s => s));
            Assert.False(setUI.Tables["FINISH_INVENTORY_SUMMARY"].Columns.Contains("COLORDES"));
        }

        [Fact]
        public void Query_WhenTheServiceFails_LogsAndReturnsAnEmptySet()
        {
            // A missing file makes the read-only open fail. The error text must reach standard
            // error, and the result must have no tables.
            this.m_Data.proxy = new IntexReptServBLClient(this.strDatabase + ".missing");
            StringWriter error = new StringWriter();
            Console.SetError(error);

            Assert.Empty(this.Query("A", "A", false).Tables);
            Assert.Contains("unable to open database file", error.ToString());
        }

        [Fact]
        public void Export_WritesTheRowsShownIntoANewSheetOfTheDaysWorkbook()
        {
            // Sheet row 0 holds headers and row 1 the single X100B/P1 row, with the colour in cell
            // 2 and the date in cell 3. The stored pairs 1,10 through 5,50 land in cells 5 to 14,
            // with 3 and 30 last, after 4,40 and 5,50.
            ISheet sheet = this.Export(this.Query("X100B", "P1", false));

            Assert.Equal("ARTICLE", sheet.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal("X100-01", sheet.GetRow(1).GetCell(0).StringCellValue);
            Assert.Equal("红色", sheet.GetRow(1).GetCell(2).StringCellValue);
            Assert.Equal(new double[] { 20261201, 1, 10, 2, 20, 4, 40, 5, 50, 3, 30 }, new[] { 3, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 }.Select(i => sheet.GetRow(1).GetCell(i).NumericCellValue));
            Assert.Null(sheet.GetRow(2));
        }

        [Fact]
        public void Export_AfterTheBriefQuery_AddsToTheDaysWorkbook_LeavingTheColourBlank()
        {
            // A full export is renamed earlier and written back over the day's only file, so the
            // next export must add to it.
            IWorkbook book = this.Export(this.Query("A", "A", false)).Workbook;
            book.SetSheetName(book.NumberOfSheets - 1, "earlier");
            using (FileStream stream = File.Create(Directory.GetFiles(this.strSalesFolder).Single()))
            {
                book.Write(stream);
            }
            ISheet sheet = this.Export(this.Query("X100B", "P1", true));

            // The order must be template sheet, renamed sheet, then the new clone. The brief row
            // keeps X100B whole and has no cell at index 2.
            Assert.Equal(new[] { "Sales_Finish_Stock", "earlier", sheet.SheetName }, Enumerable.Range(0, 3).Select(i => sheet.Workbook.GetSheetName(i)));
            Assert.Equal("X100B-01", sheet.GetRow(1).GetCell(0).StringCellValue);
            Assert.Null(sheet.GetRow(1).GetCell(2));
            Assert.Equal(20261201, sheet.GetRow(1).GetCell(3).NumericCellValue);
        }
    }
}
