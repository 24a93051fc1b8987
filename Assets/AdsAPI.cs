/*
 * Keeps one ad controller alive across scene loads and routes ad requests to Heyzap and Leadbolt.
 * On Start it starts both SDKs, caches a Leadbolt module and shows a bottom banner two seconds
 * later. Each later scene load shows the bottom banner again, and for build indices 0 and 1 it
 * also shows an interstitial through ShowRandomAd. ShowRandomAd alternates networks by a call
 * counter, showing from one while caching in the other. Leadbolt events are only logged, except a
 * failed show, which falls back to Heyzap.
 */
using UnityEngine;

public class AdsAPI : MonoBehaviour
{
    public string heyZapID = "YOUR_HEYZAP_PUBLISHER_ID";
    public string leadBoltID = string.Empty;

    public bool showTestMenu = false;

    public static AdsAPI instance;
    public static AdsAPI Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// The first instance becomes the singleton and is kept across scene changes. Any later copy
    /// destroys its own GameObject, so only one controller keeps issuing ad calls.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }


    void Start()
    {
        HeyzapAds.start(heyZapID, HeyzapAds.FLAG_NO_OPTIONS);
        AppTrackerAndroid.startSession(leadBoltID);

        LeadBoldCacheInterstitial();

        // The method is looked up by name, so renaming InvokeHeyZapShowBannerBottom stops the
        // delayed banner without any compile error.
        Invoke("InvokeHeyZapShowBannerBottom",2f);
    }

    void OnLevelWasLoaded()
    {
        Debug.Log("showingBanner");
        HeyZapShowBanner(false);

        // loadedLevel is the build index of the scene just loaded, so only indices 0 and 1 show an
        // interstitial on load.
        if (Application.loadedLevel < 2)
        {
            ShowRandomAd();
        }

    
    }

    public static void ShowAdStatic()
	{
		Debug.Log("CallingAD");
		HZInterstitialAd.show("default");
	}


    void InvokeHeyZapShowBannerBottom()
    {
        HeyZapShowBanner(false);
    }

    public void HeyZapShowInterstitial()
    {
        HZInterstitialAd.show("default");
    }

    public void HeyZapCacheInterstitial()
    {
        HZInterstitialAd.fetch("default");
    }

    public void HeyZapShowBanner(bool onTop)
    {
        if (onTop)
        {
            HZBannerAd.show(HZBannerAd.POSITION_TOP);

        }
        else
        {
            HZBannerAd.show(HZBannerAd.POSITION_BOTTOM);
        }
    }

    public void HeyZapHideBanner()
    {
        HZBannerAd.hide();
    }

    public void LeadBoltShowInterstital()
    {
        AppTrackerAndroid.loadModule("inapp");
    }

    public void LeadBoldCacheInterstitial()
    {
        AppTrackerAndroid.loadModuleToCache("inapp");
    }

    public void ShowRandomAd()
    {
        count++;

        // count is incremented before the test. Calls 1, 2 and 3 show Heyzap and cache Leadbolt,
        // and call 4 shows Leadbolt and fetches Heyzap. The pattern then repeats at 8, 12 and so
        // on, with each branch preloading the other network for later calls.
        if (count % 4 == 0)
        {
            LeadBoltShowInterstital();
            HeyZapCacheInterstitial();
        }
        else
        {
            HeyZapShowInterstitial();
            LeadBoldCacheInterstitial();
        }
    }

    /// <summary>
    /// The counter is per instance and not saved. It counts every ShowRandomAd call, whether from
    /// scene loads or from the test menu.
    /// </summary>
    int count = 0;


    
    void Update()
    {
	}

    // Leadbolt's module events reach the handlers below while this is enabled; a destroyed one leaves none behind.
    void OnEnable()
    {
        AppTrackerAndroid.onModuleClosedEvent += onModuleClosedEvent;
        AppTrackerAndroid.onModuleFailedEvent += onModuleFailedEvent;
        AppTrackerAndroid.onModuleLoadedEvent += onModuleLoadedEvent;
        AppTrackerAndroid.onModuleCachedEvent += onModuleCachedEvent;
    }

    void OnDisable()
    {
        AppTrackerAndroid.onModuleClosedEvent -= onModuleClosedEvent;
        AppTrackerAndroid.onModuleFailedEvent -= onModuleFailedEvent;
        AppTrackerAndroid.onModuleLoadedEvent -= onModuleLoadedEvent;
        AppTrackerAndroid.onModuleCachedEvent -= onModuleCachedEvent;
    }

    void onModuleClosedEvent(string placement)
    {
        print("onModuleClosed:" + placement);
    }

    /// <summary>
    /// When a Leadbolt module that was to be shown fails, a Heyzap interstitial is shown in its place so
    /// the slot still gets an ad; a failed cache request shows nothing.
    /// </summary>
    void onModuleFailedEvent(string placement, string error, bool cached)
    {
        print("onModuleFailed:" + placement + ":" + error + ":" + cached);

        if (!cached)
            HeyZapShowInterstitial();
       
    }

    void onModuleLoadedEvent(string placement)
    {
        print("onModuleLoaded:" + placement);
    }

    void onModuleCachedEvent(string placement)
    {
        print("onModuleCached:" + placement);
    }
    
    /// <summary>
    /// Runs on every GUI event but draws only when showTestMenu is set. The left column goes
    /// through this class's wrappers, while the right column calls the Heyzap SDK directly. Setting
    /// the font size changes the shared skin, which affects every GUI button drawn afterwards.
    /// </summary>
    void OnGUI () {

  
        if (showTestMenu)
        {
            GUI.skin.button.fontSize = 55;

            if (GUI.Button(new Rect(20,30,400,100), "Show Random Ad"))
            {
                ShowRandomAd();
            }
        
            if (GUI.Button(new Rect(20,230,400,100), "Show Banner"))
            {
                HeyZapShowBanner(true);
            }
        
            if (GUI.Button(new Rect(20,430,400,100), "Hide Banner"))
            {
                HeyZapHideBanner();
            }

            if (GUI.Button(new Rect(20,600,400,100), "Leadbolt"))
            {
                LeadBoltShowInterstital();
            }

            if (GUI.Button(new Rect(20, 730, 400, 100), "Fetch Video"))
            {
                HZVideoAd.fetch("default");
            }



            if (GUI.Button(new Rect(420, 30, 400, 100), "Show Mediation"))
            {
                HeyzapAds.showMediationTestSuite();
            }

            if (GUI.Button(new Rect(420, 230, 400, 100), "Show Video"))
            {
                // A video shows only once one is available, so "Fetch Video" has to be pressed and
                // allowed to finish first.
                if (HZVideoAd.isAvailable("default"))
                {
                    HZVideoAd.show("default");
                }
            }

            if (GUI.Button(new Rect(420, 430, 400, 100), "Show Interstitial"))
            {
                HZInterstitialAd.show("default");
            }

            if (GUI.Button(new Rect(420, 590, 400, 100), "Show Banner"))
            {
                HZBannerAd.show(HZBannerAd.POSITION_TOP);
            }

            if (GUI.Button(new Rect(420, 730, 400, 100), "Hide Banner"))
            {
                HZBannerAd.hide();
            }
        }
    }
}
