/*
 * Registers the device with GCM and reports the resulting token to a SOAP service. Start wires the
 * GCM callbacks and runs a connectivity check, and registration is requested only when the check
 * page answers and no earlier report succeeded. The registration callback then posts the token
 * with device details, and a 200 response is stored in PlayerPrefs so later launches skip
 * registration. Awake keeps the object across scene loads.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;
using System.Security;


public class PushNotificationManager : MonoBehaviour {

	string[] SENDER_IDS = new string[]{"YOUR_GCM_SENDER_ID"};
	
	public string AndroidProductCode;
	public string IOSProductCode;
	public string UserName;
	bool tokenSent = true;

	void Awake () {		
		DontDestroyOnLoad (transform.gameObject);		
	}	
	void Start () {
		try{
		GCM.Initialize();
	
		GCM.SetErrorCallback(errorId => { });
	        
	        GCM.SetMessageCallback(table => {
			// Each incoming message's payload entry is shown as a toast.
			GCM.ShowToast(table["payload"].ToString());                
	        });
	       
	        GCM.SetRegisteredCallback(registrationId => {
			StartCoroutine(sendRegistrationIDToServer (registrationId,"Android",AndroidProductCode));			
	        });
	        
	        GCM.SetUnregisteredCallback(registrationId => { });        
	        GCM.SetDeleteMessagesCallback(total => {});
	   
		StartCoroutine (startRegistration ());
		}catch(Exception e){
			Debug.Log(e.Message);
		}
	}
	public IEnumerator startRegistration(){
		string url = "http://apps.example/games/internetconnection/index.html";
		WWW request = new WWW(url);
		yield return request;
		// The PushRegister flag is set only after the server has accepted a token, so a device
		// that was never confirmed retries on every launch.
		if(request.error == null && request.text.Contains("Internet Available") && GetPushRegisterStatus() == false){
		GCM.Register(SENDER_IDS);
		}
	}
	
	void FixedUpdate () {
		try{
		}catch(Exception e){
			Debug.Log(e.Message);
		}
	}

	public IEnumerator sendRegistrationIDToServer(string registrationId,string platform,string productCode) {
		// The token is URL-escaped here and then XML-escaped again inside the envelope, like every
		// other field.
		registrationId = WWW.EscapeURL(registrationId);	
		string clientID = SystemInfo.deviceUniqueIdentifier;
		string OSVersion = SystemInfo.operatingSystem;
		string deviceName = SystemInfo.deviceModel;		
		UTF8Encoding encoding = new UTF8Encoding();
		Dictionary<string, string> postHeader = new Dictionary<string, string>();
		string xmlPostData = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SOAP-ENV:Envelope xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:SOAP-ENC=\"http://schemas.xmlsoap.org/soap/encoding/\" SOAP-ENV:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\"><SOAP-ENV:Body><SetTokenUserData xmlns=\"http://tempuri.org/\"><Platform>" + SecurityElement.Escape(platform) + "</Platform><ProductCode>" + SecurityElement.Escape(productCode) + "</ProductCode><tokenCode>" + SecurityElement.Escape(registrationId) + "</tokenCode><IsDevelopment>0</IsDevelopment><DeviseDetails>" + SecurityElement.Escape(deviceName) + "</DeviseDetails><DeviceId>" + SecurityElement.Escape(clientID) + "</DeviceId><OSVersion>" + SecurityElement.Escape(OSVersion) + "</OSVersion> <UserName>" + SecurityElement.Escape(UserName) + "</UserName><email>test</email><city>test</city></SetTokenUserData></SOAP-ENV:Body></SOAP-ENV:Envelope>";		
		xmlPostData = xmlPostData.Replace("???", string.Empty);
		postHeader.Add("Content-Type", "text/xml; charset=utf-8");
		// The length counts UTF-8 bytes, not characters: a device name holding é adds two.
		postHeader.Add("Content-Length",encoding.GetBytes(xmlPostData).Length.ToString());
		postHeader.Add("Soapaction", "http://tempuri.org/IService1/SetTokenUserData");
		WWW postWWW = new WWW("http://apps-service.example/inappservice.svc",encoding.GetBytes(xmlPostData),postHeader);
		yield return postWWW;
		try{
			if(postWWW.error == null){
				foreach(KeyValuePair<string, string> entry in postWWW.responseHeaders)
				{
					// Success is judged by a response header whose value is exactly the 200 status
					// line.
					if(entry.Value == "HTTP/1.1 200 OK"){
						SetPushRegisterStatus();
					}
				}	
			}
		}catch(Exception e){
			Debug.Log(e.Message);
		}
	}

	/// <summary>
	/// PlayerPrefs.GetInt gives 0 for an unset key, so a fresh install reads false.
	/// </summary>
	public static bool GetPushRegisterStatus()
	{
		return PlayerPrefs.GetInt ("PushRegister") == 1 ? true : false;		
	}
	public static void SetPushRegisterStatus()
	{
		PlayerPrefs.SetInt ("PushRegister",1);
		PlayerPrefs.Save ();		
	}

}
