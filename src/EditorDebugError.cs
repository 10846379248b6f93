/*
 * Builds one-line error texts of the form "ERROR <type>: ..." in a single shared StringBuilder.
 * Each public method appends its message and then calls SendMessage, which may pass the text to
 * UserAnalytics and then empties the buffer.
 */
using System;
using System.Text;

using UnityEngine;

/// <summary>
/// This class provides methods to build error messages and optionally send them to analytics.
/// </summary>
public static class EditorDebugError
{
    /// <summary>
    /// A single buffer serves every method, so each message relies on the buffer being empty when
    /// the method starts.
    /// </summary>
    static StringBuilder sb;
    static EditorDebugError()
    {
        sb = new StringBuilder();
    }
    public static void ComponentIsNull(Type type, Type component, bool IsSendAnalytics)
    {
        sb.Append("ERROR ").Append(type).Append(": Component ").Append(component).Append(" is null");
        SendMessage(IsSendAnalytics);
    }
    public static void DublicateScript(Type type, GameObject firstGo, GameObject curGo, bool IsSendAnalytics = true)
    {
        // When a GameObject is null or destroyed, its name is left empty, so the text still gets
        // built.
        sb.Append("ERROR ").Append(type).Append(": Dublicate on ").Append(curGo ? curGo.name : string.Empty)
        .Append(". First on ").Append(firstGo ? firstGo.name : string.Empty);
        SendMessage(IsSendAnalytics);
    }
    static void SendMessage(bool send)
    {
        if (send)
            UserAnalytics.PushMessageSent(sb.ToString());
        // Clearing after every message, sent or not, stops the next message from starting with
        // this one's text.
        sb.Remove(0, sb.Length);
    }
    public static void ObjectIsNull(Type type, string name, bool IsSendAnalytics = true)
    {
        sb.Append("ERROR ").Append(type).Append(": Object ").Append(name).Append(" is null");
        SendMessage(IsSendAnalytics);
    }
    public static void AnyError(Type type, string sendText, bool IsSendAnalytics = true)
    {
        sb.Append("ERROR ").Append(type).Append(": ").Append(sendText);
        SendMessage(IsSendAnalytics);
    }
}
