/*
 * A WPF DataGrid subclass that adds no members.
 */
namespace Labs.Filtering
{
    using System.Windows.Controls;

    public class FilteringDataGrid : DataGrid
    {
    }
}
