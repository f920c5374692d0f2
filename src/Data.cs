using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Loads the game's assets by folder and name.
/// </summary>
public static class Data
{
    /// <summary>
    /// Loads i_Path/i_Name through Resources and calls i_Callback with the token and the asset, or
    /// with null when it is missing. Every caller passes i_Async false: the load is done before
    /// this returns.
    /// </summary>
    public static void Load(string i_Path, string i_Name, Type i_Type, Callback<string, Object> i_Callback, string i_Token = "", bool i_Async = false)
    {
        string lPath = string.IsNullOrEmpty(i_Path) ? i_Name : i_Path + "/" + i_Name;
        i_Callback(i_Token, Resources.Load(lPath, i_Type));
    }
}
