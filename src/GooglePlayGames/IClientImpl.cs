namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.Native.PInvoke;

    /// <summary>
    /// Platform hooks behind the client. GetPlayerStats delivers a status code and the stats
    /// through its callback.
    /// </summary>
    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration();
        TokenClient CreateTokenClient(string playerId, bool reset);

        /// <summary>
        /// Populates the stats of the given apiClientPtr
        /// </summary>
        /// <returns>The stats.</returns>
        /// <param name="apiClientPtr">Api client ptr.</param>
        /// <param name="callback">Callback.</param>
        void GetPlayerStats(IntPtr apiClientPtr,
            Action<CommonStatusCodes, PlayerStats> callback);
    }
}
