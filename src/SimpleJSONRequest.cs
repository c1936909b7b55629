/*
 * Once started, fetches url and fills the static apps array from the JSON's apps list, one entry
 * per element; after a download error apps keeps its earlier value, null if never loaded.
 */
using System.Collections;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Downloads the cross-promotion store links, {"apps": ["link", ...]}, for UIManager.
/// </summary>
public class SimpleJSONRequest : MonoBehaviour
{
    public string url;
    public static string[] apps;

    void Start()
    {
        StartCoroutine(LoadApps());
    }

    IEnumerator LoadApps()
    {
        WWW www = new WWW(url);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            yield break;
        }

        JSONNode list = JSON.Parse(www.text)["apps"];
        apps = new string[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            apps[i] = list[i].Value;
        }
    }
}
