/*
 * Connects a login form and a registration form to APIConnection. Awake attaches the button
 * listeners, clears the info text and hides the registration screen. Login sends the email and
 * password, and its callbacks write the response or the error into the info text. Registration
 * takes the form fields from RegisterScreen.GetData, adds the gender stored by ChangeGender, and
 * passes the result to RegisterDev.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Renvetra.Managers;

public class ExampleController : MonoBehaviour
{
	[SerializeField]
	private LoginScreen _loginScreen;

	[SerializeField]
	private RegisterScreen _regScreen;

	/// <summary>
	/// Holds 0 until ChangeGender runs, so registration sends "0" by default.
	/// </summary>
	int _gender;

	void Awake () 
	{
		_loginScreen.LoginButt.onClick.AddListener(OnLogin);
		_loginScreen.InfoTxt.text = string.Empty;

		_regScreen.ThisScreen.SetActive (false);
		_regScreen.RegButt.onClick.AddListener(OnReg);
	}

	#region LOGIN API
	void OnLogin ()
	{
		APIConnection.Login (_loginScreen.EmailInput.text, _loginScreen.PassInput.text, OnSuccessLogin, OnFailedLogin);
	}

	void OnSuccessLogin(JSONObject data) {
		string access_token = data.GetField("access_token").str;
		// The JSON number is read as an integer field and widened to long.
		long expireTime = (long)data.GetField("expires_in").i;
		string tokenType = data.GetField("token_type").str;
		string scope = data.GetField("scope").str;
		string refreshToken = data.GetField("refresh_token").str;
		
		Debug.Log("LOGIN SUCCESS");
		_loginScreen.InfoTxt.text = "LOGIN SUCCESS ::\n" + data.Print(false);
	}
	
	void OnFailedLogin(string message) {
		Debug.LogError("LOGIN FAIL :: " + message);
		_loginScreen.InfoTxt.text = "LOGIN FAIL :: " + message;
	}
	#endregion

	#region REG API
	void OnReg ()
	{
		JSONObject data = _regScreen.GetData ();
		// Gender is sent as text, for example ChangeGender(false) leads to "1".
		data.AddField ("gender", _gender + string.Empty);
		APIConnection.RegisterDev (data);
	}

	public void ChangeGender (bool isMale)
	{
		_gender = isMale ? 0 : 1; 
	}

	#endregion
}

[System.Serializable]
class LoginScreen
{
	public GameObject ThisScreen;
	public InputField EmailInput;
	public InputField PassInput;
	public Button LoginButt;
	public Text InfoTxt;
}

[System.Serializable]
class RegisterScreen
{
	public GameObject ThisScreen;
	public InputField EmailInput;
	public InputField PassInput;
	public InputField NameInput;
	public InputField BirthInput;
	public Button RegButt;
	public Text InfoTxt;

	/// <summary>
	/// Builds a new object on each call; gender is added later by OnReg.
	/// </summary>
	public JSONObject GetData ()
	{
		JSONObject data = new JSONObject ();
		data.AddField ("fullname", NameInput.text);
		data.AddField ("email", EmailInput.text);
		data.AddField ("password", PassInput.text);
		data.AddField ("birth_date", BirthInput.text);
		return data;
	}
}
