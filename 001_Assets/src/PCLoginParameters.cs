/*
 * Parses a login JSON string into static fields and logs them with flag masked.
 */
using System;
using UnityEngine;
using LitJson;

public class PCLoginParameters
{

	public static String username;
    public static String time;
    public static String flag;
    public static String cm;
    public static String server;
    public static String name;
    public static String platform_id;
    public static String device_type;

    public static void ParseJson(String json)
    {

		
		
        // On a failure such as invalid JSON, fields read before the error keep their new values
        // and the rest keep their old ones; the error is logged, not rethrown.
        try
        {

            JsonData json_data = JsonMapper.ToObject(json);
			
            username = json_data["username"].ToString();
            time  = json_data["time"].ToString();
            flag  = json_data["flag"].ToString();
            cm = json_data["cm"].ToString();
            server = json_data["server"].ToString();
            name = json_data["name"].ToString();

			platform_id = json_data["platform_id"].ToString();
			device_type = json_data["device_type"].ToString();

        }catch ( Exception ex )
        {
            Debug.LogError ("-------------->解析登录json错误: " + ex.Message);
			
        }
		
		// Runs even after a parse error and logs whatever values the fields hold.
		Debug.Log(string.Format("登录参数：username:{0},time:{1},flag:{2},cm:{3},server:{4},name:{5},platform_id:{6},device_type:{7}",
								username, time, "***", cm, server , name, platform_id, device_type));
		
    }
}
