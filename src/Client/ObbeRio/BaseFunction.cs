/*
 * Base for data-access classes: it holds the connection, the report service client and an Excel
 * agent, and runs an OracleCommand by copying its parameters into a name-to-value dictionary for
 * the service.
 */
namespace WPFExcelReport
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OracleClient;
    using System.Text;

    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        public OracleCommand orlReadCommand = new OracleCommand();
        public ExcelAgent exAgent;

        static BaseFunction()
        {
            // Runs once before any instance exists, making legacy code-page encodings available to
            // Encoding.GetEncoding.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public BaseFunction()
        {
        }

        public BaseFunction(Dictionary<string, object> dicParamater)
        {
            this.exAgent = new ExcelAgent();
        }

        public DataSet Connect2Proxy(OracleCommand orlCommand)
        {
            Dictionary<string, object> dicParameters = new Dictionary<string, object>();
            foreach (OracleParameter parameter in orlCommand.Parameters)
            {
                // A repeated parameter name overwrites the earlier value instead of throwing.
                dicParameters[parameter.ParameterName] = parameter.Value;
            }
            return this.proxy.GetData(orlCommand.CommandText, dicParameters);
        }
    }
}
