/*
 * Connects Unity to the current Android activity. Start fetches UnityPlayer's currentActivity and
 * runs a coroutine that downloads a text file to set AdSwitch. The public methods forward banner,
 * native ad, video ad and exit requests to that activity by Java method name. For video rewards,
 * showVideoAd stores the caller's action and onVideoPlayComplete runs it once. Instance lazily
 * creates a host GameObject, and Awake keeps the first copy across scene loads and destroys later
 * duplicates.
 */
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class CallAndroid : MonoBehaviour
{

    AndroidJavaClass jc;
    AndroidJavaObject jo;
    AndroidJavaObject decorView;
    System.Action VideoAction;
    public int AdSwitch;
    public string AdSwitchUrl = "http://203.0.113.10/adswitch/2048_oppoAdSwitch.txt";
    public static System.Action CoinRewardCallBack;
    public static System.Action GemRewardCallBack;
    public static System.Action CharacterRewardCallBack;
    public static System.Action ResurrectRewardCallBack;
    public static System.Action NoResurrectRewardCallBack;
    public static CallAndroid Instance
    {
        // AddComponent runs Awake at once, so the new object is registered and kept across scenes
        // before this getter returns it.
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject().AddComponent<CallAndroid>();
            }
            return CallAndroid._instance;
        }
    }
    private void Awake()
    {
        if (_instance == null)
        {
            DontDestroyOnLoad(this.gameObject);  //防止场景切换过程中将此物体删除掉
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);   //防止在场景中重复放了本物体
        }
    }
    private static CallAndroid _instance;

    public static System.Action videoCallBack;
    public static System.Action videoCallReliveBack;

    private bool bannerVisible = true;
    private bool firstTime = true;
    private DateTime lastTime = DateTime.Now;
    private void Start()
    {
        _instance = this;
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
		// Every ad and exit call below goes through jo, so those methods only work after Start has
		// run.
		jo = jc.GetStatic<AndroidJavaObject>("currentActivity");  
		StartCoroutine(GetHttpTxt());
    }

    IEnumerator GetHttpTxt()
    {
        //开启一个新的www连接 
        WWW www = new WWW(AdSwitchUrl);
        yield return www;
        // On a request error AdSwitch keeps its current value.
        if (www.error == null)
        {
            Debug.Log(www.text + "~~~~~~~~~");
            // Only an exact byte-order-mark-prefixed "0" turns ads off; any other successful
            // response sets AdSwitch to 1.
            if (www.text == "\uFEFF0")
            {
                Debug.Log("~~~~~~~ OffLine!!!!");
                AdSwitch = 0;
            }
            else
            {
                Debug.Log("~~~~~~~ OnLine!!!!");
                AdSwitch = 1;
            }
        }
    }

    //显示banner(bool值 "true显示","false隐藏".  int值1为上 2为下)
    public void setBannerVisible(bool visible,int pos)
    {


        Debug.Log("setBannerVisible~~~~~~~~~~ " + visible + "" + pos);
        if (visible)
        {

            jo.Call("showBanner",pos);
        }
        else
        {
            jo.Call("hideBanner");
        }

    }
    //显示插屏广告
    public void showInterAds()
    {

        Debug.Log("showInterAds~~~~~~~~~~");

        showNativeAds();

    }

    public void showNativeAds()
    {
        // Throttle: the first call only starts the timer and shows nothing, and later calls show
        // an ad only when at least 10 seconds have passed since the last reset. Example: calls at
        // 0s, 4s and 12s give start, skip, then show and reset.
        TimeSpan ts = DateTime.Now.Subtract(lastTime);
        Debug.Log("showNativeAd time interval--》 " + ts.TotalSeconds);

        if (firstTime)
        {
            firstTime = false;
            lastTime = DateTime.Now;
        }
        else
        {
            if (ts.TotalSeconds < 10)
                return;
            Debug.Log("showNativeAds~~~~~~~~~~");
            lastTime = DateTime.Now;
            jo.Call("showNativeAd", "");
        }
    }



    //退出确认
    public void exitGame()
    {
        jo.Call("exitMyGame");
    }

    //计费包计费调用(int int为计费点金额)
    public void doPay(int amount)
    {
    }

    public void paySuccess(string amount)
    {
    }

    public void showVideoAd(System.Action action)
    {
        // Only one pending action is kept, so a second call before completion replaces the first.
        VideoAction = action;
        jo.Call("showVideoAd");
    }

    public string videoType = string.Empty;
    //播放完成回调(请在该方法中发放对应奖励)
    public void onVideoPlayComplete(string msg)
    {

        msg = videoType;
        System.Action action = VideoAction;
        // Clearing before invoking means a repeated completion grants the reward once, and the
        // action may safely start another video.
        VideoAction = null;
        if (action != null)
            action();
    }
    //播放出错回调(请在该方法中发放默认奖励)
    public void onVideoPlayError(string msg)
    {
        msg = videoType;
    }
    //关闭按钮回调
    public void onVideoPlayClose(string msg)
    {
        msg = videoType;
    }

    public void quitGame(string s)
    {
        Application.Quit();
    }

    // Update is called once per frame
    void Update()
    {

        //安卓back按钮返回事件
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The Android back button opens the activity's exit confirmation.
            Instance.exitGame();
        }

    }

    public int ChIndex = 1;
}
