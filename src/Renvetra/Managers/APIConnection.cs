/*
 * Builds account requests and passes them to UWebReqManager: Login packs credentials into a
 * password-grant body for the main server, and RegisterDev forwards caller-built JSON to the
 * staging server.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Renvetra.Managers
{

    public class APIConnection
    {
        private const string _clientID     = "YOUR_CLIENT_ID";
        private const string _clientSecret = "YOUR_CLIENT_SECRET";

        private const string _loginUrl     = "signs/login";
        private const string _regUrl       = "members/register";

        private const string _clientIDDev = "YOUR_DEV_CLIENT_ID";
        private const string _clientSecretDev = "YOUR_DEV_CLIENT_SECRET";

        #region INCONNECT
        /// <summary>
        /// The email fills both the username and email fields.
        /// </summary>
        public static void Login(string email, string pass, UnityAction<JSONObject> onSuccess = null, UnityAction<string> OnError = null)
        {
            JSONObject data = new JSONObject();
            data.AddField("username", email);
            data.AddField("email", email);
            data.AddField("password", pass);
            data.AddField("grant_type", "password");
            data.AddField("client_id", _clientID);
            data.AddField("client_secret", _clientSecret);

            // With POST, the compact JSON printed here is parsed back and sent as form fields.
            UWebReqManager.Instance.Send(_loginUrl, data.Print(false), WebMethod.POST, onSuccess, OnError);
        }

        public static void RegisterDev(JSONObject data)
        {
            Debug.Log("SEND DATA :: " + _regUrl);
            // No callbacks are passed, so the result only reaches the debug log.
            UWebReqManager.Instance.SendDev(_regUrl, data.Print(false), WebMethod.POST);
        }

        #endregion
    }

}
