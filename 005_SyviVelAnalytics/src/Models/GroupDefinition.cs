/*
 * Names a column to group on together with a DateGroupMode for it; the parameterless constructor
 * starts at DateGroupMode.None.
 */
namespace SyviVel.Analytics.Models
{
    public class GroupDefinition
    {
        public string ColumnName { get; set; }
        public DateGroupMode DateGroupMode { get; set; }

        public GroupDefinition()
        {
            DateGroupMode = DateGroupMode.None;
        }

        public GroupDefinition(string columnName, DateGroupMode dateGroupMode)
        {
            ColumnName = columnName;
            DateGroupMode = dateGroupMode;
        }
    }
}
