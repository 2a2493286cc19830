/*
 * Base for report classes: it writes the rows of a DataTable into the current Excel sheet through
 * exAgent, one sheet column for each name in a given list.
 */
namespace WPFExcelReport
{
    using System.Collections.Generic;
    using System.Data;

    public class BaseReport
    {
        public List<string> columns = new List<string>();
        public ExcelAgent exAgent;
        public DataSet dsSource;

        public BaseReport()
        {
        }

        public BaseReport(Dictionary<string, object> dicParamater)
        {
        }

        public void FillInData(List<string> columns, DataTable tbData, int iStartRow, int iStartColumn)
        {
            for (int i = 0; i < tbData.Rows.Count; i++)
            {
                for (int j = 0; j < columns.Count; j++)
                {
                    // A name missing from the table is skipped but keeps its column slot; with
                    // columns [A, X, B] and no X, B lands two columns right of the start.
                    if (tbData.Columns.Contains(columns[j]))
                    {
                        this.exAgent.SetCellValue(iStartRow + i, iStartColumn + j, tbData.Rows[i][columns[j]]);
                    }
                }
            }
        }
    }
}
