/*
 * Collects device details at start-up, posts them as a form to phpURLUserData, then registers the
 * returned IDs at phpURLFCM, showing progress in an optional Text field. Start sends the first
 * request and hands it to the WaitForRequest coroutine, which also handles the second request
 * started by ContinueSendingData. The shared stage field tells the coroutine which reply it is
 * handling: stage 1 parses JSON for status, gameId and userId, while stage 2 only finishes up. A
 * network error at either stage ends in FailCompletingServerInit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class Google_Push : MonoBehaviour {

	//Default Strings!
	public string userID = string.Empty;
	public string gameID = string.Empty;
	//Stage 1.
	//Asking Server if connection works and ID's needed for Firebase.
	//So in this stage, a unique gameID is sent and in return user is assigned one as well.
	//Stage 2.
	//Sending User Information To Server also along with his game ID.
	//Server saves user Device ID and other relevant informations and sends success.
	private int stage = 1;

	public Text notificationContentText;
	public Text userTokenText;
	[Header ("Insert PHP URL For User Data!")]
	public string phpURLUserData;
	[Header ("Insert PHP URL For FCM!")]
	public string phpURLFCM;
	[Header ("Success Flags")]
	public bool serverSuccess=false;

	public enum userType {Android, Ios}
	public userType typeGame = userType.Android;
	/// <summary>
	/// Sent as the userType form field: 1 for Android, 2 for Ios, chosen in Start from typeGame.
	/// </summary>
	private int user=0;


	public void Start(){
		if (typeGame == userType.Android) {
			user = 1;
		}else{
			user=2;
		}
		// Reset before the request, so it becomes true only once a stage-one reply reports
		// "success".
		serverSuccess = false;
		if(notificationContentText!=null){
			notificationContentText.text = "Trying to Contact Firebase.";
		}

		Debug.Log("Contacting Firebase");
		Debug.Log("Trying to push user data to server");
		WWWForm form = new WWWForm();
		
		//Get Unique(pleaaase?!) deviceID...

		string sysID = SystemInfo.deviceUniqueIdentifier;
		string sysName = SystemInfo.deviceModel;
		string ramSize = SystemInfo.systemMemorySize.ToString();
		string osVersion = SystemInfo.operatingSystem.ToString();
		string pckgName = Application.identifier;

		form.AddField ("deviceId", sysID);
		form.AddField ("deviceName", sysName);
		form.AddField ("ramSize",ramSize);
		form.AddField ("osVersion", osVersion);
		form.AddField ("packageName", pckgName);
		form.AddField ("userType",user);

		// The request starts when the WWW is created; the coroutine then yields on it until it
		// finishes.
		WWW serverConnectCheck = new WWW (phpURLUserData, form);
		StartCoroutine(WaitForRequest(serverConnectCheck));
	}

	IEnumerator WaitForRequest(WWW www)
	{	
		if(notificationContentText!=null){
			notificationContentText.text = "Trying To Communicate with server!";
		}
		yield return www;

		// check for errors
		if (www.error == null)
		{
			Debug.Log("No Errors Here ! "+www.text);
			if(notificationContentText!=null){
				notificationContentText.text = "Information Sent Successfuly!";
			}
			// Stage is read when the reply arrives, which shows which of the two requests this
			// reply answers.
			if(stage==1){
				//getting json from the fetched straing...
				string str = www.text;
				//parsing json using Simple json
				var jsonResult = JSONNode.Parse (str);
				string servSuc = jsonResult["status"];
				// Any other status leaves serverSuccess false from Start, so the check below stops
				// just as it does for "error".
				if (servSuc == "success") {
					serverSuccess = true;
				} else if (servSuc == "error"){
					serverSuccess = false;
				} else{
					Debug.LogError ("Some unknown value in server's status key!");
				}
				if (!serverSuccess) {
					if(notificationContentText!=null){
						notificationContentText.text = "Some problem from server side!";
					}
					yield break;
				}
				gameID = jsonResult ["gameId"];
				userID = jsonResult ["userId"];
				Debug.Log ("Successfuly got userID and gameID");
				if(serverSuccess){
					Debug.Log("User Data sent to server.");
					// Stage must rise before ContinueSendingData, because the nested
					// WaitForRequest reads it when its reply arrives; otherwise the FCM reply
					// would be parsed as stage one.
					stage ++;
					ContinueSendingData();
				}
			}else if(stage ==2){
				// The stage-two reply body is never parsed; any reply without a network error
				// counts as completion.
				AfterCompletingServerInit();
			}
		}
		else
		{
			Debug.Log("Some Errors Here !" + www.error);
			if(notificationContentText!=null){
				notificationContentText.text = "Sending Failed!";
			}
			// There is no retry; the sequence ends here whichever stage failed.
			FailCompletingServerInit(www.error);
		}    
	}

	void Update () {
		
	}
	void ContinueSendingData(){
		WWWForm form = new WWWForm();
		form.AddField ("userId", userID);
		form.AddField ("gameId", gameID);
		if(notificationContentText!=null){
			notificationContentText.text = "Sending Firebase Info To server";
		}
		WWW serverConnectCheck = new WWW (phpURLFCM, form);
		StartCoroutine(WaitForRequest(serverConnectCheck));
	}
	void AfterCompletingServerInit(){
		if(notificationContentText!=null){
			notificationContentText.text = "All Processes completed successfuly!";
		}
		Debug.Log ("Completed Setting Up!");
	}
	void FailCompletingServerInit(string e){
		if(notificationContentText!=null){
			notificationContentText.text = "Loading of plugin failed: "+e;
		}
	}
}
