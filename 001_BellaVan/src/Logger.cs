using System;
using UnityEngine;

/// <summary>
/// Writes the SDK's tagged log lines through Unity's console.
/// </summary>
public static class Logger
{
    public static void DebugLog(String tag, String message)
    {
        Debug.Log("[" + tag + "] " + message);
    }
}
