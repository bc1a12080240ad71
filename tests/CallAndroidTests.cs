using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CallAndroidTests
{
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

    static CallAndroid Make()
    {
        CallAndroid bridge = new GameObject().AddComponent<CallAndroid>();
        bridge.gameObject.SendMessage("Start");
        return bridge;
    }

    [Fact]
    public void FirstIsKeptAndSecondDestroysItself()
    {
        CallAndroid first = Make();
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
        bridge.gameObject.SendMessage("Update");
        Assert.Equal(new[] { "exitMyGame()" }, AndroidJavaObject.calls);
        Assert.False(quit);
        bridge.gameObject.SendMessage("quitGame", "x");
        Assert.True(quit);
    }
}
