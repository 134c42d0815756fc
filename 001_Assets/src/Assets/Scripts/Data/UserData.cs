/*
 * Holds the access token in one static field, set by BarCodeView after a successful QR login.
 */
namespace Assets.Scripts.Data
{
    public class UserData
    {
        /// <summary>
        /// access_token
        /// </summary>
        private static string _accessToken;
        public static string accessToken
        {
            set { _accessToken = value; }
            get { return UserData._accessToken; }
        }

    }
}
