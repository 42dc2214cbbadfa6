/*
 * A request with no body fields whose url is kept in the shared HttpURL.emptyURL, so the most
 * recently constructed instance's url is returned by every instance.
 */
using UnityEngine;

public class C2S_EmpytMessage : C2SMessageBase
{
    public C2S_EmpytMessage(string url)
    {
        HttpURL.emptyURL = url;
    }

    public override string GetJsonData()
    {
        return base.GetJsonData();
    }

    public override string GetUrl()
    {
        return HttpURL.emptyURL;
    }
}
