/*
 * Parses a LitJson packet into an optional identify byte and a list of CustomMessageBase entries,
 * each holding its type number and its payload as both JsonData and JSON text for later typed
 * deserialization.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class PackageMessage
{
    public byte identify;
    public List<CustomMessageBase> messages;

    public PackageMessage(JsonData data)
    {
        if (data.Keys.Contains("identify"))
        {
            // The value must be a JSON int; the byte cast keeps only the low 8 bits, so 300
            // becomes 44.
            identify = (byte)(int)data["identify"];
        }
        // Unlike identify, messages is read without a Contains check, so it must be present.
        JsonData messageDatas = data["messages"];
        messages = new List<CustomMessageBase>();
        for (int i = 0; i < messageDatas.Count; i++)
        {
            messages.Add(new CustomMessageBase(messageDatas[i]));
        }
    }
}

public class CustomMessageBase
{
    public byte identify;
    public ushort msgType;
    public JsonData jsonData;
    public string jsonString;

    public CustomMessageBase(JsonData data)
    {
        if (data.Keys.Contains("identify"))
        {
            identify = (byte)(int)data["identify"];
        }
        if (data.Keys.Contains("msgType"))
        {
            msgType = (ushort)(int)data["msgType"];
        }
        if (data.Keys.Contains("jsonData"))
        {
            jsonData = data["jsonData"];
            if (jsonData == null)
                jsonString = string.Empty;
            else
                jsonString = jsonData.ToJson();
        }
    }

    public T DeSerialize<T>()
    {
        if (string.IsNullOrEmpty(jsonString))
            return default(T);
        return JsonMapper.ToObject<T>(jsonString);
    }
}
