namespace Lorrerex.Solution.Leave.Api.Items
{
    /// <summary>
    /// One day of leave in the calendar and check lists. Title, ShortTitle and SubTitle (the week
    /// day, "Sat"/"Sun" at weekends) name the day group; Color is the text colour of the row.
    /// </summary>
    public class LeaveDetailsItem
    {
        public string Title { get; set; }
        public string ShortTitle { get; set; }
        public string SubTitle { get; set; }
        public string EmpName { get; set; }
        public string LeaveCodeText { get; set; }
        public string UnitText { get; set; }
        public string DateText { get; set; }
        public string Color { get; set; }
    }
}
