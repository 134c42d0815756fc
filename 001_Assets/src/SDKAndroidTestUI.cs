/*
 * Draws a debug screen of nine full-width buttons that call the SDKAndroid singleton, and receives
 * SDK callbacks by name through Test. Awake starts the update check as soon as the object loads.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class SDKAndroidTestUI : MonoBehaviour {

    public SDKAndroidTestUI()
    {

    }

	/// <summary>
	/// Test is the method name given to Login for completion, error and logout callbacks, so msg is
	/// read as a flat JSON object of string values.
	/// </summary>
	public void Test(string msg){
		Debug.Log("Receive message:" + msg);

		JsonData data = JsonMapper.ToObject(msg);
		Dictionary<string,string> dic =
            (Dictionary<string,string>)JsonMapper.ToObject<Dictionary<string,string>>(msg);
		foreach(KeyValuePair<string,string> pair in dic){
			Debug.Log(string.Format("key:{0},value:{1}",pair.Key,pair.Value));
		}
	}
	
	void Awake(){
		SDKAndroid.Instance.Update();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	void OnGUI () {
        if(Screen.height == 0 || Screen.width == 0){
            return;
        }

        // Rows split the screen into ninths, so at 1920 px h is 213 and button i starts at y =
        // h*i.
        int h = Screen.height/9;
		if(GUI.Button(new Rect(0, 0, Screen.width, h),"登录")){
            SDKAndroid.Instance.Login();
		}

		if(GUI.Button(new Rect(0,h,Screen.width,h),"非定额支付")){

		}

		if(GUI.Button(new Rect(0,h*2,Screen.width,h),"定额支付")){
			SDKAndroid.Instance.PayQuota(10,"定额支付测试");
		}

		if(GUI.Button(new Rect(0,h*3,Screen.width,h),"更新版本")){
			SDKAndroid.Instance.Update();
		}

		if(GUI.Button(new Rect(0,h*4,Screen.width,h),"清楚本地缓存")){

		}

		if(GUI.Button(new Rect(0,h*5,Screen.width,h),"打开登录日志")){

		}

		if(GUI.Button(new Rect(0,h*6,Screen.width,h),"登录回调")){
			// The GameObject's name lets the Java side find this object for the callbacks.
			SDKAndroid.Instance.Login(gameObject.name,"Test", "Test", "Test");
		}

		if(GUI.Button(new Rect(0,h*7,Screen.width,h),"打开登录前日志")){

		}

		if(GUI.Button(new Rect(0,h*8,Screen.width,h),"显示小助手")){
			SDKAndroid.Instance.showAssistant();
		}
	}
}
