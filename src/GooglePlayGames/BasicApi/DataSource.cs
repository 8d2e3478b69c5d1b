namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// datasource specifically used for native code tracking data access.  Unlikely
    /// to be useful for anyone outside of android platformconfiguration
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Load the data from the local cache, and if not available or stale, check the
        /// network.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Load the data from the network.  The savedgame api ignores this value.
        /// </summary>
        ReadNetworkOnly = 1,
    }
}
