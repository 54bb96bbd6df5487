using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using HDNetwork;
using LitJson;
using UnityEngine;
using Xunit;

// NetworkManager and WWW against the game server stand-in, started here on a free port.
public class NetworkTest : SceneTest
{
    readonly GameServer.Server mServer;
    readonly string mUrl;

    /// <summary>
    /// The base constructor runs first and points GAME_SERVER_URL at the shared server; this
    /// overrides it with a server owned by this test.
    /// </summary>
    public NetworkTest()
    {
        mServer = new GameServer.Server(FreePort());
        mServer.Start();
        mUrl = "http://127.0.0.1:" + mServer.Port + "/";
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", mUrl);
    }

    public override void Dispose()
    {
        mServer.Dispose();
        base.Dispose();
    }

    static int FreePort()
    {
        // Port 0 lets the system pick an unused port, which is released again so the caller can
        // bind it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// Pumps frames until the callback fires; WaitFor fails the test after 15 seconds, so
    /// answer.Value is read only once set.
    /// </summary>
    static KeyValuePair<HDNetworkCode, string> Direct(string url)
    {
        KeyValuePair<HDNetworkCode, string>? answer = null;
        NetworkManager.instance.DirectWeb_Request(url, (code, text) => answer = new KeyValuePair<HDNetworkCode, string>(code, text));
        WaitFor(() => answer.HasValue);
        return answer.Value;
    }

    [Fact]
    public void SignAnswersNetworkSuccessWithTheBody()
    {
        // Registering first gives a uuid the server knows, while an unknown uuid signs with result
        // -1.
        string uuid = JsonMapper.ToObject(Direct(mUrl + "regist/?token=device1&country=KR").Value)["uuid"].ToString();

        KeyValuePair<HDNetworkCode, string> sign = Direct(mUrl + "sign/?uuid=" + uuid + "&action_count=0&token=");

        Assert.Equal(HDNetworkCode.NetworkSuccess, sign.Key);
        JsonData data = JsonMapper.ToObject(sign.Value);
        Assert.Equal("0", data["result"].ToString());
        Assert.Equal("Player1", data["nick"].ToString());
        Assert.False(string.IsNullOrEmpty(data["token"].ToString()));
        Assert.Equal("-1", JsonMapper.ToObject(Direct(mUrl + "sign/?uuid=unknown").Value)["result"].ToString());
    }

    [Fact]
    public void HttpErrorIsPoorAndNoServerIsNotReachable()
    {
        // An HTTP error status maps to NetworkPoor, and a port with nothing listening maps to
        // NotReachable.
        Assert.Equal(HDNetworkCode.NetworkPoor, Direct(mUrl + "missing/").Key);
        Assert.Equal(HDNetworkCode.NotReachable, Direct("http://127.0.0.1:" + FreePort() + "/sign/").Key);
    }

    [Fact]
    public void OutsideHostsReachOnlyTheServerRecorder()
    {
        var headers = new Dictionary<string, string> { { "Content-Type", "application/json; charset=utf-8" } };
        // The request to an outside host goes to the server, which records it with the host as the
        // first path segment.
        WWW www = new WWW("https://hooks.slack.com/services/TEST", Encoding.UTF8.GetBytes("{\"text\":\"hello\"}"), headers);
        WaitFor(() => www.isDone);

        Assert.Null(www.error);
        JsonData recorded = JsonMapper.ToObject(Direct(mUrl + "recorded/").Value);
        // A count of 1 relies on this test's own server, so nothing recorded by other tests is
        // seen.
        Assert.Equal(1, recorded.Count);
        Assert.Equal("/hooks.slack.com/services/TEST", recorded[0]["path"].ToString());
        Assert.Equal("{\"text\":\"hello\"}", recorded[0]["body"].ToString());
    }
}
