namespace NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts
{
    /// <summary>
    /// Values 0x10..0x17 are fixed-size buffers with the entry counts given; 0x20 asks for the
    /// database structure instead.
    /// </summary>
    public enum IOTCM_ITCSTATISTICSID
    {
        // buffer (non-db) stats items
        ITC_STATID_CONSUMPTIONPERHOUROFDAY   = 0x10,	// consumption per hour (24 entries)
        ITC_STATID_RUNNINGHOURSPERHOUROFDAY	=  0x11,	// running hours per hour (24 entries)
        ITC_STATID_CONSUPTIONPERDAYOFWEEK	=  0x12,	// consumption per day (7 entries)
        ITC_STATID_RUNNINGHOURSPERDAYOFWEEK	=  0x13,	// running hours per day (7 entries)
        ITC_STATID_CONSUMPTIONPERMONTHOFYEAR	=  0x14,	// consumption per month (12 entries)
        ITC_STATID_RUNNINGHOURSPERMONTHOFYEAR	=  0x15,	// running hours per month (12 entries)
        ITC_STATID_CONSUPTIONPERYEAR = 0x16,		// total consumption per year
        ITC_STATID_RUNNINGHOURSPERYEAR	= 0x17,	// total running hours per year
        ITC_STATID_DB_GETDATA = 0x20,				// request ITC gui database data structure
    }
}
