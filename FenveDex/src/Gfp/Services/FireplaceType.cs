namespace NorvaTro.Gfp.Services
{
    /// <summary>
    /// Kind of fireplace, a 4-bit value: a Bluetooth fireplace advertises it in the high nibble of
    /// manufacturer data byte 5 (FireplaceType &lt;&lt; 4 | InterfaceId). NotDetected (0) means the
    /// controller did not report a kind.
    /// </summary>
    public enum FireplaceType
    {
        NotDetected = 0,
        Gas = 1,
        Electric = 2,
        OEM = 3,
        ItcRemote = 4,
        WaterManagementFireplace = 5,
        TestBench = 6,
    }
}
