/*
 * Forwards Facebook login and logout requests to GameServices and writes status text into mOutput.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class MenuFacebook : MenuBaseGame { 

	public Text mOutput;

	GameServices mGameServices;

	public override void Awake()
	{
		base.Awake();

		mGameServices = GameServices.Instance;		
	}

	void OnMessageHandler( GameServices.RESPONSE response, GameServices.GameServicesData data)
	{	
		// Only the two login responses change mOutput; every other response is logged by name.
		switch(response)
		{
		case GameServices.RESPONSE.FB_LOGIN_SUCCESS:
			mOutput.text = "Success Login";
			Debug.Log("Success login");
			
			
			break;
		case GameServices.RESPONSE.FB_LOGIN_FAILED:
			mOutput.text = "Failed Login";
			Debug.Log("Failed login");
			
			break;
		default:
			Debug.Log(response.ToString());
			break;
		}				
	}

	public void FbLogin()
	{
		mGameServices.FbLoginAsync();
	}

	public void FbLogout()
	{
		mOutput.text = "FB Logout";
		mGameServices.FbLogout();
	}

	public void FbSharePost()
	{
		mOutput.text = "Calling FB Share Post";
	}

	public void OnOk()
	{
		MenuManager.Instance.Pop();
	}

}
