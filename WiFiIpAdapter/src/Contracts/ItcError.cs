namespace NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts
{
    /// <summary>
    /// Local detail codes; each value is the number in its name minus one.
    /// </summary>
    public enum ItcError
    {
        E1 = 0, // Socket exception - UDP Client creating
        E2 = 1, // Socket exception - UDP Server creating
        E3 = 2, // Trying to search, when an earlier search is still in-going
        /// <summary>
        /// No comment describes what this value covers.
        /// </summary>
        E4 = 3,
        E5 = 4, // Socket exception during joining multicast group
        E6 = 5, // Socket exception - UDP Client Receive
        E7 = 6, // Socket exception - UDP Server Receive
        E8 = 7, // Socket exception - UDP Server Send
        E9 = 8, // Socket exception - UDP Client Connect
        E10 = 9, // Socket exception - UDP Socket Closed
        E11 = 10, // Socket exception - socket closed
        E12 = 11, // Socket exception
    }
}
