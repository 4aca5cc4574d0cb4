using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

static class Helper
{
    /// <summary>
    /// Unix time in seconds.
    /// </summary>
    public static uint TimeStamp
    {
        get { return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }

    public static bool IsEqual(float a, float b, float eps = 0.0001f)
    {
        return Mathf.Abs(a - b) < eps;
    }

    /// <summary>
    /// The first integer in the text, so "set3" gives 3; text without one gives 0.
    /// </summary>
    public static int Parse(string s)
    {
        int res;
        int.TryParse(Regex.Match(s ?? "", @"-?\d+").Value, out res);
        return res;
    }

    public static string Signed(int v)
    {
        return v > 0 ? "+" + v : v.ToString();
    }

    /// <summary>
    /// Time left until the Unix timestamp as "hh:mm:ss", 00:00:00 once it has passed.
    /// </summary>
    public static string GetDottedTimeSpan(long untilTimestamp)
    {
        var left = TimeSpan.FromSeconds(Math.Max(0, untilTimestamp - TimeStamp));
        return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }

    public static string Md5Sum(string s)
    {
        return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
    }

    public static string RemoveAll(string s, char c)
    {
        return s.Replace(c.ToString(), "");
    }

    public static void Log(string msg)
    {
        Debug.Log(msg);
    }

    public static void LogError(string msg)
    {
        Debug.LogError(msg);
    }

    public static void Quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Shares a screenshot through the device; without one it is only logged.
    /// </summary>
    public static void ShareScreen(string msg = "")
    {
        Debug.Log("ShareScreen: " + msg);
    }

    /// <summary>
    /// The first component T, inactive ones included, on root or below whose object is named name;
    /// null when there is none.
    /// </summary>
    public static T GetChild<T>(GameObject root, string name) where T : Component
    {
        foreach (var c in root.GetComponentsInChildren<T>(true))
        {
            if (c.gameObject.name == name)
            {
                return c;
            }
        }
        return null;
    }

    public static GameObject GetRootGameObject(string name)
    {
        return GameObject.Find(name);
    }

    /// <summary>
    /// Without a parent the copy lands beside the source.
    /// </summary>
    public static T Clone<T>(GameObject src, Transform parent = null) where T : Component
    {
        return Clone(src, parent != null ? parent : src.transform.parent).GetComponent<T>();
    }

    public static GameObject Clone(GameObject src, Transform parent)
    {
        return Object.Instantiate(src, parent);
    }

    /// <summary>
    /// Instantiates the prefab at the Resources path; null when it is not there.
    /// </summary>
    public static T Load<T>(string path) where T : Component
    {
        var prefab = Resources.Load<GameObject>(path);
        return prefab != null ? Object.Instantiate(prefab).GetComponent<T>() : null;
    }

    /// <summary>
    /// Grows the pool with clones of sample (onCreate runs once for each new one), then shows the
    /// first count items and hides the rest.
    /// </summary>
    public static void ResizePool<T>(List<T> pool, T sample, int count, Action<T> onCreate = null) where T : Component
    {
        while (pool.Count < count)
        {
            var item = Clone<T>(sample.gameObject);
            pool.Add(item);
            if (onCreate != null)
            {
                onCreate(item);
            }
        }
        for (int i = 0; i < pool.Count; i++)
        {
            pool[i].gameObject.SetActive(i < count);
        }
    }
}
