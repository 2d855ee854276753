/*
 * Plain value-type structs holding OAuth client settings and the issued token pair.
 */
using Newtonsoft.Json;

namespace PrinoZa
{
    public struct OAuthServiceConfig
    {
        public string appKey;
        public string appSecret;
        public string authorizeUri;
        public string tokenUri;
        public string redirectUri;
        public string scope;
    }

    public struct OAuthToken
    {
        /// <summary>
        /// Names match OAuth 2.0 token response keys.
        /// </summary>
        public string access_token;
        public string refresh_token;
    }
}
