namespace NorvaTro.Gfp.Interfaces
{
    /// <summary>
    /// One bar of a statistics chart: its time label (hour, day, month or year) and its value.
    /// </summary>
    public class Statistic
    {
        public Statistic(string time, double usage)
        {
            Time = time;
            Usage = usage;
        }

        public string Time { get; set; }

        public double Usage { get; set; }

        public override string ToString() => $"{Time}: {Usage}";
    }

    /// <summary>
    /// Period that one statistics request covers.
    /// </summary>
    public enum StatisticsDetailLevel
    {
        Day,
        Week,
        Month,
        Year,
        Decade,
        Detailed,
        AllInOneGraph = Decade,
    }

    /// <summary>
    /// Quantity that a statistics request asks for.
    /// </summary>
    public enum StatisticsDataElement
    {
        EnergyConsumption,
        RunningHours,
    }
}
