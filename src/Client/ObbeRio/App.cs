/*
 * Entry point that fills the parameter dictionary report documents read in SetUp, passes it to a
 * WB03WB document and shows that document in one window.
 */
namespace WPFExcelReport
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OracleClient;
    using System.Windows;

    public class App : Application
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Dictionary<string, object> dicParamater = new Dictionary<string, object>();
            dicParamater["OracleDB"] = new OracleConnection();
            dicParamater["dsParamaters"] = new DataSet();
            // The first command-line argument names the service's database file; with no arguments
            // it is INTEX.db in the working directory.
            dicParamater["proxy"] = new IntexReptServBLClient(args.Length > 0 ? args[0] : "INTEX.db");
            dicParamater["Company"] = "ZENVAREL";
            dicParamater["ExcelFile"] = @"ZENVAREL\ZENVARELSummaryReport.xls";
            WB03WB document = new WB03WB();
            document.SetUp(dicParamater);
            new App().Run(new Window { Title = document.Name, Content = document });
        }
    }
}
