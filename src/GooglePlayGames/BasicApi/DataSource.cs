using GooglePlayGames.BasicApi.Multiplayer;


namespace GooglePlayGames.BasicApi
{ 
    /// <summary>
    /// Picks cache-first or network-only reads.
    /// </summary>
    public enum DataSource
    {
        // Read the cache, but fall back to network.
        ReadCacheOrNetwork,

        // Fetch from the network only.
        ReadNetworkOnly
    }
}
