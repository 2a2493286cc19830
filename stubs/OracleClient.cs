// Stand-in for System.Data.OracleClient, which no registry serves for .NET: the members this program calls.
// Nothing here opens a connection; the report service (IntexReptServBLClient) runs the commands.
namespace System.Data.OracleClient
{
    using System.Collections.Generic;

    public enum OracleType
    {
        NVarChar
    }

    public class OracleConnection
    {
        public OracleCommand CreateCommand()
        {
            return new OracleCommand();
        }
    }

    public class OracleCommand
    {
        public string CommandText { get; set; }

        public OracleParameterCollection Parameters { get; } = new OracleParameterCollection();
    }

    public class OracleParameter
    {
        public string ParameterName { get; set; }

        public object Value { get; set; }
    }

    public class OracleParameterCollection : List<OracleParameter>
    {
        /// <summary>
        /// Ignores the type, unlike System.Data.OracleClient, which sets it.
        /// </summary>
        public OracleParameter Add(string parameterName, OracleType oracleType)
        {
            OracleParameter parameter = new OracleParameter { ParameterName = parameterName };
            base.Add(parameter);
            return parameter;
        }
    }
}
