/*
 * Pairs one column name with the AggregateType to compute on it; the parameterless constructor
 * leaves both at their defaults.
 */
namespace SyviVel.Analytics.Models
{
    public class AggregateInfo
    {
        public string ColumnName { get; set; }
        public AggregateType AggregateType { get; set; }

        public AggregateInfo()
        {
        }

        public AggregateInfo(string columnName, AggregateType aggregateType)
        {
            ColumnName = columnName;
            AggregateType = aggregateType;
        }
    }
}
