using UnityEngine;
using System;
using System.Collections.Generic;
using Game.Common.Model;
using Game.Common.KPI;
using Game.Common.Request;
using LitJson;

/// <summary>
/// Initializes the KPI manager and records a registration when the scene starts.
/// </summary>
public class KPIExample : MonoBehaviour {

	// Use this for initialization
	private void Start () {
		Env env = new Env();
		KPIManager.GetInstance().Init(env);
		KPIManager.GetInstance().register();
	
	}

    /// <summary>
    /// Simulates a server reply acknowledging two fixed hashes. The handler proceeds only when the
    /// status passed equals "OK".
    /// </summary>
    private void request()
    {
        KPIResponse k = new KPIResponse();
        k.hash = new List<string>();
        k.hash.Add("fb43506f803f4d7a96f32284a967b18af75ac57a");
        k.hash.Add("42695226b1ec78cb58e5efefe413b1285db38dc5");
        string contents = HttpRequest.success;
        string res = JsonMapper.ToJson(k);
        KPIManager.GetInstance().HttpResponseHandler(contents, res);
    }
}

public class Env : Game.Common.Interface.IEnvValues
{
    /// <summary>
    /// Get the reporting server URL
    /// </summary>
    /// <returns>string</returns>
    public string GetServerURL()
    {
        // The environment variable, when set, overrides the default endpoint under
        // COMMON_SERVER_IP_ADDRESS.
        return System.Environment.GetEnvironmentVariable("GAME_KPI_URL") ?? Game.Common.Net.ServiceConfig.COMMON_SERVER_IP_ADDRESS + "/api/kpi";
    }

    /// <summary>
    /// Get the device ID
    /// </summary>
    /// <returns>string</returns>
    public string GetDeviceID()
    {
        string deviceID = SystemInfo.deviceUniqueIdentifier;
        // Dashes are removed and the text is lowercased, so the ID used inside hashes has the same
        // form on every call.
        string value = deviceID.Replace("-",string.Empty).ToLower();
        return value;
    }

    /// <summary>
    /// Get the UUID
    /// </summary>
    /// <returns>string</returns>
    public string GetUUID()
    {
        return string.Empty;
    }

    /// <summary>
    /// Get the current time
    /// </summary>
    /// <returns>DateTime</returns>
    public DateTime GetCurrentTime()
    {
        // Local time is used, so every stored date string is local time formatted in the current
        // culture.
        return DateTime.Now;
    }
}
