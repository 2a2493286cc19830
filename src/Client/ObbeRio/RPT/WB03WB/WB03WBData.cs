/*
 * Reads rows from finish_inventory_summary through the service proxy and re-decodes the text of
 * selected columns. Both builders create a fresh command on the inherited OracleDB connection and
 * bind the article and batch filters from the caller's row. They run the command via
 * Connect2Proxy, rename the first returned table to FINISH_INVENTORY_SUMMARY and merge it into the
 * caller's DataSet. BuildData also derives a shortened article code, returns COLORDES and sorts by
 * article; BuildData1 returns the plain article code without those.
 */
namespace WPFExcelReport
{
    using ReflectionStudio.Core.Events;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OracleClient;
    using System.Text;

    public class WB03WBData : BaseFunction
    {
        public WB03WBData()
        {
        }

        public WB03WBData(Dictionary<string, object> DicGlobalPara) : base(DicGlobalPara)
        {
        }

        /// <summary>
        /// Returns the same setResult it was given, with the rows merged in. On any exception the
        /// error is traced and setResult comes back without this call's rows.
        /// </summary>
        public DataSet BuildData(DataSet setResult, DataRow dwThis)
        {
            DataSet dsInUse = new DataSet();
            try
            {
                this.orlReadCommand = this.OracleDB.CreateCommand();
                // If the last character of the trimmed WBBART sorts after 'A', every occurrence of
                // that character becomes a space and the result is trimmed before the colour is
                // appended. For example, WBBART AB12X with WBBFARBE 01 gives AB12-01, while AB125
                // gives AB125-01 because '5' sorts before 'A' in binary order. The filter compares
                // the raw trimmed WBBART, not this derived value, and a parameter equal to 'A'
                // disables its condition.
                this.orlReadCommand.CommandText = "select (CASE WHEN(substr(WBBART,length(trim(WBBART)))>'A')  THEN trim(REPLACE(WBBART,SUBSTR(WBBART,length(trim(WBBART)),1),' '))||'-'||trim(WBBFARBE)  ELSE trim(WBBART)||'-'||trim(WBBFARBE) END ) AS ARTICLE,  WBBBESCHICH,COLORDES,WBBEINDAT,WBBDPART,  UNCHECKEDQTY,UNCHECKEDMTR,CHECKEDQTY,CHECKEDMTR,OTHERQTY,OTHERMTR,ALLOCATEDQTY,ALLOCATEDMTR  ,REWORKEDQTY,REWORKEDMTR  from finish_inventory_summary   WHERE (TRIM(WBBART) = :ARTICLE OR :ARTICLE ='A')   AND (TRIM(WBBDPART) = :WBBDPART OR :WBBDPART ='A')  ORDER BY 1  ";
                // Each named parameter appears twice in the SQL, and both uses take this one
                // value.
                this.orlReadCommand.Parameters.Add("ARTICLE", OracleType.NVarChar).Value = dwThis["ARTICLE"].ToString();
                this.orlReadCommand.Parameters.Add("WBBDPART", OracleType.NVarChar).Value = dwThis["BATCH"].ToString();

                dsInUse = base.Connect2Proxy(this.orlReadCommand);
                // When no table comes back, nothing is renamed and the merge adds nothing.
                if (dsInUse.Tables.Count > 0)
                {

                    // The report looks the table up by this fixed name.
                    dsInUse.Tables[0].TableName = "FINISH_INVENTORY_SUMMARY";
                    foreach (DataRow dwData in dsInUse.Tables["FINISH_INVENTORY_SUMMARY"].Rows)
                    {
                        byte[] bytes;
                        string strMember = "WBBBESCHICH";
                        // Encoding each character to one ISO-8859-1 byte and then decoding the
                        // bytes as GB2312 reinterprets text that arrived as one character per
                        // byte; the value is also trimmed. DBNull turns into an empty string.
                        // Characters above U+00FF cannot be encoded in ISO-8859-1 and become '?'
                        // first.
                        bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwData[strMember].ToString().Trim());
                        string str = Encoding.GetEncoding("gb2312").GetString(bytes);
                        dwData[strMember] = str;
                        strMember = "ARTICLE";
                        bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwData[strMember].ToString().Trim());
                        str = Encoding.GetEncoding("gb2312").GetString(bytes);
                        dwData[strMember] = str;
                        strMember = "COLORDES";
                        bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwData[strMember].ToString().Trim());
                        str = Encoding.GetEncoding("gb2312").GetString(bytes);
                        dwData[strMember] = str;
                    }
                }
                setResult.Merge(dsInUse);
            }
            catch (Exception exception)
            {
                Tracer.Error(exception.StackTrace, exception);
            }
            return setResult;
        }
        public DataSet BuildData1(DataSet setResult, DataRow dwThis)
        {
            DataSet dsInUse = new DataSet();
            try
            {
                this.orlReadCommand = this.OracleDB.CreateCommand();
                // Uses the same filters as BuildData, but ARTICLE is simply the trimmed WBBART
                // joined to the trimmed colour, so AB12X with 01 gives AB12X-01. There is no ORDER
                // BY, so the row order is not guaranteed.
                this.orlReadCommand.CommandText = "select trim(WBBART)||'-'||trim(WBBFARBE) AS ARTICLE,  WBBBESCHICH,WBBEINDAT,WBBDPART,  UNCHECKEDQTY,UNCHECKEDMTR,CHECKEDQTY,CHECKEDMTR,OTHERQTY,OTHERMTR,ALLOCATEDQTY,ALLOCATEDMTR  ,REWORKEDQTY,REWORKEDMTR  from finish_inventory_summary   WHERE (TRIM(WBBART) = :ARTICLE OR :ARTICLE ='A')   AND (TRIM(WBBDPART) = :WBBDPART OR :WBBDPART ='A') ";
                this.orlReadCommand.Parameters.Add("ARTICLE", OracleType.NVarChar).Value = dwThis["ARTICLE"].ToString();
                this.orlReadCommand.Parameters.Add("WBBDPART", OracleType.NVarChar).Value = dwThis["BATCH"].ToString();

                dsInUse = base.Connect2Proxy(this.orlReadCommand);
                if (dsInUse.Tables.Count > 0)
                {

                    dsInUse.Tables[0].TableName = "FINISH_INVENTORY_SUMMARY";
                    // Only WBBBESCHICH and ARTICLE are re-decoded, because this query selects no
                    // COLORDES column.
                    foreach (DataRow dwData in dsInUse.Tables["FINISH_INVENTORY_SUMMARY"].Rows)
                    {
                        byte[] bytes;
                        string strMember = "WBBBESCHICH";
                        bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwData[strMember].ToString().Trim());
                        string str = Encoding.GetEncoding("gb2312").GetString(bytes);
                        dwData[strMember] = str;
                        strMember = "ARTICLE";
                        bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dwData[strMember].ToString().Trim());
                        str = Encoding.GetEncoding("gb2312").GetString(bytes);
                        dwData[strMember] = str;
                    }
                }
                setResult.Merge(dsInUse);
            }
            catch (Exception exception)
            {
                Tracer.Error(exception.StackTrace, exception);
            }
            return setResult;
        }
    }
}
