/*
 * Shows a screen that looks up a finished-goods inventory summary by article and batch, displays
 * it in a grid and exports it to Excel. SetUp takes the Oracle connection, the parameter set and
 * the service proxy from the shared parameter dictionary. It passes them to a WB03WBData loader,
 * builds a WB03WBReport and then resets the UI state. Each query button packs the two text boxes
 * into a one-row table, lets the loader fill a fresh DataSet, and copies that DataSet into setUI,
 * which the grid is bound to. The report button exports that same setUI, so a query has to run
 * before an export.
 */
namespace WPFExcelReport
{
    using Labs.Filtering;
    using ReflectionStudio.Components.UserControls;
    using ReflectionStudio.Core.Database;
    using ReflectionStudio.Core.Events;
    using ReflectionStudio.Core.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OracleClient;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    public partial class WB03WB : DocumentBase, IComponentConnector
    {
        public OracleConnection OracleDB;
        private INTEXDataSet iNTEXDataSet;
        public IntexReptServBLClient proxy;
        private Dictionary<string, object> dicParamater;
        public DataSet dsResult;
        private WB03WBData m_Data;
        private WB03WBData m_DataX;
        private WB03WBReport m_rpt;
        public OracleCommand orlReadCommand = new OracleCommand();
        public DataSet dsParamaters;
        private DataRow dwUI;
        private DataTable tbUI;
        private string m_GSART;
        private string m_GSVAR;
        private string m_GSCOLOR;
        private string m_Supplier;
        /// <summary>
        /// Holds the shared result set: each query fills it, MasterData binds to it as DataContext,
        /// and the report reads it as its source. InitDataBinding replaces it with the resource of
        /// the same name when that resource exists.
        /// </summary>
        public DataSet setUI = new DataSet();
        private string fromorderdate = "";
        private string endorderdate = "";
        private string fromincomedate = "";
        private string endincomedate = "";

        public WB03WB()
        {
            this.InitializeComponent();
            base.Name = "成品结存";
        }

        /// <summary>
        /// Expects the dictionary to hold OracleDB, dsParamaters and proxy under these keys with
        /// these types. A missing key throws KeyNotFoundException and a wrong type throws
        /// InvalidCastException, both before the loader or the report is built. The report
        /// constructor also reads Company and ExcelFile from the same dictionary.
        /// </summary>
        public override void SetUp(Dictionary<string, object> dicParamater)
        {
            base.SetUp(dicParamater);
            this.InitializeComponent();
            this.dicParamater = dicParamater;
            this.OracleDB = (OracleConnection)dicParamater["OracleDB"];
            this.dsParamaters = (DataSet)dicParamater["dsParamaters"];
            this.proxy = (IntexReptServBLClient)dicParamater["proxy"];
            this.orlReadCommand = this.OracleDB.CreateCommand();
            this.orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";
            // m_Data serves both query buttons; it receives the connection and proxy by assignment
            // here rather than through the dictionary constructor.
            this.m_Data = new WB03WBData();
            this.m_Data.OracleDB = this.OracleDB;
            this.m_Data.proxy = this.proxy;
            this.m_rpt = new WB03WBReport(dicParamater);
            using (new LongOperation(this, "读取符合条件的记录"))
            {
                this.InitDataBinding();
            }
        }

        private void ItemsControls_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// FindResource throws when iNTEXDataSet is missing, while TryFindResource just returns
        /// null for setUI. Any failure here is only traced, so the screen still opens with whatever
        /// state was reached.
        /// </summary>
        private void InitDataBinding()
        {
            try
            {
                this.iNTEXDataSet = (INTEXDataSet)base.FindResource("iNTEXDataSet");
                this.setUI = (DataSet)base.TryFindResource("setUI");
                if (this.setUI == null)
                {
                    this.setUI = new DataSet();
                }
                this.tbUI = new DataTable("TableUI");
                this.dwUI = this.tbUI.NewRow();
                // Removes every table from setUI, so the first query's Merge creates the result
                // table from scratch.
                this.setUI.Tables.Clear();
                this.txtArticle.Text = "";
                this.txtBATCH.Text = "";
            }
            catch (System.Exception exception)
            {
                Tracer.Error(exception.StackTrace, exception);
            }
        }

        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string strArticle = this.txtArticle.Text.Trim();
                string strBatch = this.txtBATCH.Text.Trim();
                // An empty box becomes "A", which the SQL treats as match-all for that column. For
                // example, a blank article with batch 123 returns every article in batch 123.
                if (strArticle == "")
                {
                    strArticle = "A";
                }
                if (strBatch == "")
                {
                    strBatch = "A";
                }
                // The row is never added to dtTable; it only carries the two values, which the
                // loader reads by column name.
                DataTable dtTable = new DataTable("TableUI");
                dtTable.Columns.Add("ARTICLE", typeof(string));
                dtTable.Columns.Add("BATCH", typeof(string));
                DataRow dw = dtTable.NewRow();
                dw["ARTICLE"] = strArticle;
                dw["BATCH"] = strBatch;
                using (new LongOperation(this, "读取符合条件的记录"))
                {
                    DataSet dsInUse = new DataSet();
                    dsInUse = this.m_Data.BuildData(dsInUse, dw);
                    // Clear empties the rows of setUI's tables but keeps their schemas, so Merge
                    // refills FINISH_INVENTORY_SUMMARY instead of stacking new rows on the old
                    // results. If the loader failed, it returns an empty DataSet and the grid ends
                    // up empty.
                    this.setUI.Clear();
                    this.setUI.Merge(dsInUse);
                    this.MasterData.DataContext = this.setUI;
                }
            }
            catch (System.Exception exception)
            {
                Tracer.Error(exception.StackTrace, exception);
            }
        }

        /// <summary>
        /// Builds a second loader from the parameter dictionary only to get its exAgent for the
        /// report. It exports whatever setUI holds at that moment. Unlike the query handlers, it
        /// has no try/catch, so export errors propagate out of the handler.
        /// </summary>
        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            this.m_DataX = new WB03WBData(this.dicParamater);
            this.m_DataX.OracleDB = this.OracleDB;
            this.m_DataX.proxy = this.proxy;
            this.m_rpt.exAgent = this.m_DataX.exAgent;
            this.m_rpt.dsSource = this.setUI;
            this.m_rpt.REPORT2EXCEL("EXCEL");
        }

        /// <summary>
        /// Follows the same flow as btnQuery_Click but calls BuildData1, whose result has no
        /// COLORDES column, keeps the plain article-colour join and is not sorted.
        /// </summary>
        private void btnQuery1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string strArticle = this.txtArticle.Text.Trim();
                string strBatch = this.txtBATCH.Text.Trim();
                if (strArticle == "")
                {
                    strArticle = "A";
                }
                if (strBatch == "")
                {
                    strBatch = "A";
                }
                DataTable dtTable = new DataTable("TableUI");
                dtTable.Columns.Add("ARTICLE", typeof(string));
                dtTable.Columns.Add("BATCH", typeof(string));
                DataRow dw = dtTable.NewRow();
                dw["ARTICLE"] = strArticle;
                dw["BATCH"] = strBatch;
                using (new LongOperation(this, "读取符合条件的记录"))
                {
                    DataSet dsInUse = new DataSet();
                    dsInUse = this.m_Data.BuildData1(dsInUse, dw);
                    this.setUI.Clear();
                    this.setUI.Merge(dsInUse);
                    this.MasterData.DataContext = this.setUI;
                }
            }
            catch (System.Exception exception)
            {
                Tracer.Error(exception.StackTrace, exception);
            }
        }
    }
}
