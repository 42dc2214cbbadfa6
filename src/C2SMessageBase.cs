/*
 * Base for outgoing request messages: each instance collects JSON content-type, udid and token
 * headers when constructed, serializes its own public data with LitJson, and leaves GetUrl for
 * subclasses to supply.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public abstract class C2SMessageBase
{
    private Dictionary<string, string> headers;

    public C2SMessageBase()
    {
        this.headers = new Dictionary<string, string>();
        this.headers.Add("Content-Type", "application/json");
        // UDID and token are copied when the message is built, so later changes do not reach an
        // existing message.
        this.headers.Add("udid", CoreDataManager.Instance.UDID.ToString());
        this.headers.Add("token", CoreDataManager.Instance.Token);
    }

    public virtual string GetJsonData()
    {
        return JsonMapper.ToJson(this);
    }

    public virtual string GetUrl()
    {
        return string.Empty;
    }

    public virtual Dictionary<string, string> GetHeaders()
    {
        return this.headers;
    }
}
