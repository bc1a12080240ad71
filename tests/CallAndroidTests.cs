using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class CallAndroidTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one.
    /// </summary>
    public CallAndroidTests()
    {
        // A fresh singleton, as entering play mode gives.
        Set(null, "_instance", null);
        AndroidJavaObject.calls.Clear();
        Input.keyDown = KeyCode.None;
    }

    static void Set(object target, string name, object value)
    {
        typeof(CallAndroid).GetField(name, BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static CallAndroid Make(string url = "http://127.0.0.1:9/")
    {
        // AddComponent sends Awake; the address is set before Start, which the switch test shows
        // is where it is read.
        CallAndroid bridge = new GameObject().AddComponent<CallAndroid>();
        bridge.AdSwitchUrl = url;
        bridge.gameObject.SendMessage("Start");
        return bridge;
    }

    [Fact]
    public void FirstIsKeptAndSecondDestroysItself()
    {
        // Instance is read before any component is added; it is expected to give one kept on load,
        // while a second component destroys its own GameObject.
        CallAndroid first = CallAndroid.Instance;
        CallAndroid second = new GameObject().AddComponent<CallAndroid>();
        Assert.True(first.gameObject.keptOnLoad);
        Assert.Same(first, CallAndroid.Instance);
        Assert.False(first.gameObject.destroyed);
        Assert.True(second.gameObject.destroyed);
    }

    [Fact]
    public void BannerIsShownAndHidden()
    {
        Make();
        CallAndroid.Instance.setBannerVisible(true, 2);
        CallAndroid.Instance.setBannerVisible(false, 1);
        Assert.Equal(new[] { "showBanner(2)", "hideBanner()" }, AndroidJavaObject.calls);
    }

    [Fact]
    public void InterstitialWaitsTenSecondsAfterTheFirstCall()
    {
        CallAndroid bridge = Make();
        bridge.showInterAds();
        bridge.showInterAds();
        Assert.Empty(AndroidJavaObject.calls);
        // Two calls right after Start record nothing; backdating lastTime by ten seconds lets the
        // third reach Android as showNativeAd().
        Set(bridge, "lastTime", DateTime.Now.AddSeconds(-10));
        bridge.showInterAds();
        Assert.Equal(new[] { "showNativeAd()" }, AndroidJavaObject.calls);
    }

    [Fact]
    public void EscapeAsksToExitAndQuitGameQuits()
    {
        CallAndroid bridge = Make();
        bool quit = false;
        Application.quitting += () => quit = true;
        bridge.gameObject.SendMessage("Update");
        Input.keyDown = KeyCode.Escape;
        // Escape records exitMyGame() without quitting; only the later quitGame message raises
        // quitting.
        bridge.gameObject.SendMessage("Update");
        Assert.Equal(new[] { "exitMyGame()" }, AndroidJavaObject.calls);
        Assert.False(quit);
        bridge.gameObject.SendMessage("quitGame", "x");
        Assert.True(quit);
    }

    [Fact]
    public void VideoRewardIsGivenOncePerRequest()
    {
        CallAndroid bridge = Make();
        string rewards = "";
        // A completion before any request gives nothing; the second request replaces the first
        // callback, and only the first completion after it pays, so rewards ends as "latest".
        bridge.gameObject.SendMessage("onVideoPlayComplete", "done");
        bridge.showVideoAd(() => rewards += "first");
        bridge.showVideoAd(() => rewards += "latest");
        bridge.gameObject.SendMessage("onVideoPlayComplete", "done");
        bridge.gameObject.SendMessage("onVideoPlayComplete", "done");
        Assert.Equal("latest", rewards);
        Assert.Equal(new[] { "showVideoAd()", "showVideoAd()" }, AndroidJavaObject.calls);
    }

    [Fact]
    public void AdSwitchIsReadFromTheServer()
    {
        // Port 0 lets the system pick a free port; the probe stops so HttpListener can take it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        HttpListener server = new HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        Task.Run(() =>
        {
            while (true)
            {
                HttpListenerContext context = server.GetContext();
                string path = context.Request.Url.AbsolutePath;
                if (path == "/missing")
                    context.Response.StatusCode = 404;
                // /off answers a byte order mark before "0", other paths a plain "0"; the asserts
                // expect 1 for plain, 0 when marked and 0 after the 404.
                context.Response.Close((path == "/off" ? "\uFEFF0"u8 : "0"u8).ToArray(), true);
            }
        });
        CallAndroid bridge = Make(url + "on");
        Assert.Equal(1, bridge.AdSwitch);
        bridge.AdSwitchUrl = url + "off";
        bridge.gameObject.SendMessage("Start");
        Assert.Equal(0, bridge.AdSwitch);
        bridge.AdSwitchUrl = url + "missing";
        bridge.gameObject.SendMessage("Start");
        Assert.Equal(0, bridge.AdSwitch);
        server.Stop();
    }
}
