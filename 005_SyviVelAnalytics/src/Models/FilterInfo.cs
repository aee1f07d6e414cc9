/*
 * Holds the target column, operator and up to two operand values for one filter; the
 * three-argument constructor leaves Value2 null.
 */
namespace SyviVel.Analytics.Models
{
    public class FilterInfo
    {
        public string ColumnName { get; set; }
        public FilterOperator Operator { get; set; }

        public object Value1 { get; set; }
        public object Value2 { get; set; }

        public FilterInfo()
        {
        }

        public FilterInfo(string columnName, FilterOperator filterOperator, object value1)
        {
            ColumnName = columnName;
            Operator = filterOperator;
            Value1 = value1;
        }
    }
}
