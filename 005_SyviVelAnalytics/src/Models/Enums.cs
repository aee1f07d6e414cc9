namespace SyviVel.Analytics.Models
{
    /// <summary>
    /// Aggregates offered by the "Totale colonna" menu, in menu order.
    /// </summary>
    public enum AggregateType
    {
        Sum,
        Average,
        Min,
        Max,
        Count
    }

    /// <summary>
    /// How a DateTime column is grouped; None = not chosen (grouped by day).
    /// </summary>
    public enum DateGroupMode
    {
        None,
        Day,
        Month,
        Year,
        YearMonth
    }

    /// <summary>
    /// Operators of the column filter, in the order FilterForm lists them.
    /// </summary>
    public enum FilterOperator
    {
        Equal,
        NotEqual,
        Contains,
        StartsWith,
        EndsWith,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        Between,
        IsEmpty,
        IsNotEmpty
    }
}
