namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;

    /// <summary>
    /// A simple interface for retrionving tokens from the Google+ api.
    /// </summary>
    internal interface TokenClient
    {
        /// <summary>
        /// Forces the client to set the rationale textstring to the passed in
        /// value when a UI is presentd.   This value will overwrite the previous
        /// set rationale text.
        /// </summary>
        /// <param name="rationale">Rationale.</param>
        void SetRationale(string rationale);

        /// <summary>
        /// Gets the email address of the currently authenticated user.
        /// </summary>
        string GetEmail();

        /// <summary>
        /// Gets the email address of the currently authenticated user.
        /// </summary>
        /// <param name="callback">Called with result and email (if AV).</param> 
        void GetEmail(Action<CommonStatusCodes, string> callback);

        /// <summary>
        /// Gets the access token.  May launch UI.
        /// </summary>
        /// <returns>The access token if available locally, otherwise an emtpy
        /// string.</returns>
        string GetAccessToken();

        /// <summary>
        /// Gets the Id token.  May launch UI.
        /// </summary>
        /// <returns>The idToken if available locally, otherwise an emtpy string.</returns>
        /// <param name="serverClientId">Server client identifier.</param>
        /// <param name="idTokenCallback">ID token callback.</param>
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);
    }
}
