/*
 * Writes the loaded inventory rows into an Excel workbook through the inherited exAgent. Both
 * constructors fix the ordered list of exported columns. REPORT2EXCEL opens a template, creates a
 * date-stamped sheet file and a sheet, fills in the FINISH_INVENTORY_SUMMARY table from dsSource,
 * and then saves and closes. The caller must set exAgent and dsSource before calling REPORT2EXCEL.
 */
namespace WPFExcelReport
{
    using System;
    using System.Collections.Generic;

    public class WB03WBReport : BaseReport
    {
        private string strCompany = "ZENVAREL";
        private string strExcelFile = "";

        public WB03WBReport()
        {
            this.AssignColumns();
        }

        /// <summary>
        /// Requires Company and ExcelFile keys in the dictionary; a missing key throws before the
        /// columns are assigned.
        /// </summary>
        public WB03WBReport(Dictionary<string, object> dicParamater) : base(dicParamater)
        {
            this.strCompany = dicParamater["Company"].ToString().Trim();
            this.strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
            this.AssignColumns();
        }

        /// <summary>
        /// This order is what FillInData receives, and it differs from the query's order: OTHERQTY
        /// and OTHERMTR come last here.
        /// </summary>
        private void AssignColumns()
        {
            this.columns.Clear();
            this.columns.Add("ARTICLE");
            this.columns.Add("WBBBESCHICH");
            this.columns.Add("COLORDES");
            this.columns.Add("WBBEINDAT");
            this.columns.Add("WBBDPART");
            this.columns.Add("UNCHECKEDQTY");
            this.columns.Add("UNCHECKEDMTR");
            this.columns.Add("CHECKEDQTY");
            this.columns.Add("CHECKEDMTR");
            this.columns.Add("ALLOCATEDQTY");
            this.columns.Add("ALLOCATEDMTR");
            this.columns.Add("REWORKEDQTY");
            this.columns.Add("REWORKEDMTR");
            this.columns.Add("OTHERQTY");
            this.columns.Add("OTHERMTR");
        }

        public void REPORT2EXCEL(string fileType)
        {
            string strNewSheetFileName = "";
            string strNewSheetName = "";
            string strSheetName = "Sales_Finish_Stock";
            // Fixes the template path, overriding the ExcelFile value taken in the constructor.
            this.strExcelFile = @"ZENVAREL\ZENVARELSummaryReport.xls";
            string strFileName = @"C:\intex.w\Report\" + this.strExcelFile;
            base.exAgent.Open(strFileName);
            base.exAgent.Company = "";
            base.exAgent.strExcelFile = this.strExcelFile;
            string date = DateTime.Now.ToString("yyyyMMdd");
            // The file name carries an eight-digit year-month-day stamp, so every export on the
            // same day targets the same file name.
            strNewSheetFileName = @"Sales\成品结存报表" + date + ".xls";
            // The sheet name is the culture-dependent short time with its colons removed; for
            // example, 14:05 becomes 1405.
            strNewSheetName = DateTime.Now.ToShortTimeString().Replace(":", "");
            base.exAgent.CreateNewSheet(strNewSheetFileName, strSheetName, strNewSheetName, "", "");
            base.FillInData(this.columns, this.dsSource.Tables["FINISH_INVENTORY_SUMMARY"], 2, 1);
            if (base.exAgent != null)
            {
                base.exAgent.Save("");
                base.exAgent.Close();
            }
        }
    }
}
