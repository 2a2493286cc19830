/*
 * A DataSet subclass with no members beyond its inherited ones.
 */
namespace ReflectionStudio.Core.Database
{
    using System.Data;

    public class INTEXDataSet : DataSet
    {
    }
}
