/*
 * Tests send requests straight to the server handlers and check the replies against the saved
 * player. Each test instance builds its own temporary folder and points the persistent data path
 * there, so every test starts with a fresh player and removes the folder afterwards. Send turns a
 * request object into JSON and passes it to the handler for a URL. It flattens the reply into a
 * list of messages, and the other helpers pick fields out of that list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using ServerSimulation;
using UnityEngine;
using Xunit;

// Each test: a fresh save folder, so a new player; requests go through ServerHandlerManager as HttpManager sends them.
public abstract class ServerTestBase : IDisposable
{
    /// <summary>
    /// The GUID makes the folder unique per instance, and xUnit builds a new instance for each
    /// test, so tests never share a save.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "parkour-srv-" + Guid.NewGuid().ToString("N"));

    protected ServerTestBase() { Application.SetPersistentDataPath(dir); }

    /// <summary>
    /// Only IOException is swallowed, so a folder that cannot be deleted does not fail a test that
    /// already passed.
    /// </summary>
    public void Dispose() { try { Directory.Delete(dir, true); } catch (IOException) { } }

    protected static POPlayerData P { get { return PersistenceDataManager.Player; } }

    // a restart: the player read back from the save file
    protected static POPlayerData Reload() { PersistenceDataManager.Load(); return P; }

    // the request JSON is JsonMapper.ToJson of an object with the C2S message's public fields
    protected static List<JsonData> Send(string url, object request = null)
    {
        // A null request becomes an object with no fields, so the handler still receives a JSON
        // object.
        string reply = ServerHandlerManager.Instance.Invoke(url, JsonMapper.ToJson(request ?? new object()));
        Assert.False(string.IsNullOrEmpty(reply), url);
        JsonData jo = JsonMapper.ToObject(reply);
        List<JsonData> msgs = new List<JsonData>();
        // A reply is either one bare message or an envelope with a "messages" array, and both
        // become the same list. A single error reply becomes a list of one.
        if (!jo.Keys.Contains("messages")) msgs.Add(jo);
        else for (int i = 0; i < jo["messages"].Count; i++) msgs.Add(jo["messages"][i]);
        return msgs;
    }

    protected static int[] Types(List<JsonData> r) { return r.Select(m => (int)m["msgType"]).ToArray(); }

    protected static JsonData Msg(List<JsonData> r, ushort type)
    {
        // Only the first message of the type is used, and a missing one fails the test with the
        // received types listed.
        JsonData m = r.FirstOrDefault(x => (int)x["msgType"] == type);
        Assert.True(m != null, "no message " + type + " in " + string.Join(",", Types(r)));
        return m["jsonData"];
    }

    protected static int Int(List<JsonData> r, ushort type, string field) { return (int)Msg(r, type)[field]; }

    protected static int Error(List<JsonData> r) { return Int(r, MessageType.ERROR, "errorCode"); }

    protected static int Count(int itemId)
    {
        PersistenceData.ItemBack item = P.items.Find(i => i.itemId == itemId);
        // An item the player does not own counts as 0.
        return item == null ? 0 : item.number;
    }

    protected static List<JsonData> Id(string url, int id) { return Send(url, new { id = id }); }

    // the fields of C2S_GameSettle
    protected static List<JsonData> Settle(int levelID, int defUse = 0, int reliveCount = 0)
    {
        // Only level 10000 goes to game/gameCal. The enemy list and hit and time values are fixed,
        // and only defUse and reliveCount vary per call.
        return Send(levelID == 10000 ? "game/gameCal" : "game/sceneCal", new
        {
            levelID, hitEnermy = 10, liveTime = 60, enermyList = new[] { new { enermyId = 31001, number = 2 } },
            itemList = new object[0], defUse, killBossCount = 0, reliveCount, getHitCount = 0, bossFightTime = 0, maxComboCount = 0
        });
    }
}
