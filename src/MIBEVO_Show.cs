/*
 * Wraps Heyzap interstitial and incentivized ads behind one persistent singleton. Awake keeps the
 * first instance across scenes, registers SDK display listeners and wires a child overlay.
 * OnEnable fetches ads, Update can show interstitials on a timer, and ShowNow or ShowIncentivized
 * display them. Interstitial show and hide events pause and resume the game, and static events
 * report results to subscribers. In debug builds a text overlay replaces real ads.
 */
using UnityEngine;
using Heyzap;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MIBEVO_Show: MonoBehaviour {

	private static bool first_time_shown = false;
	public bool show_on_first_run = false;

    public static MIBEVO_Show Instance;

	public bool show_on_timer = false;
	private float timer_val;
	public float timer = 240.0f;

    private bool isPause;
    private GameObject adCanvasGO;
    private Button fakeAdevertButton;
    private Text fakeAdevertText;

    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {
            // Duplicate instances destroy themselves and return before registering the listeners
            // again.
            Destroy(gameObject);
            return;
        }

        InitializeInterstitial();
        InitializeIncentivized();

        timer_val = timer;
        var eventSystem = EventSystem.current;
        if (eventSystem == null)
        {
            Debug.LogError("It seems that the scene doesn't have EventSystem.");
        }

        // The object needs a child AdCanvas with FakeMessageText and CloseButton children.
        // CloseFakeAd at the end hides the overlay and also raises InterstitialCompleted once at
        // start-up.
        adCanvasGO = transform.Find("AdCanvas").gameObject;
        fakeAdevertText = adCanvasGO.transform.Find("FakeMessageText").GetComponent<Text>();
        fakeAdevertButton = adCanvasGO.transform.Find("CloseButton").GetComponent<Button>();
        fakeAdevertButton.onClick.AddListener(CloseFakeAd);
        CloseFakeAd();

    }

    public static event Action IncentivizedComplited;
    public static event Action IncentivizedIncomplited;
    public static event Action InterstitialCompleted;

    public static bool IncentivizedAvailable
    {
        get { return HZIncentivizedAd.IsAvailable(); }
    }

    void ShowFakeAd(string message)
    {
        adCanvasGO.SetActive(true);
        fakeAdevertText.text = message;
    }

    void CloseFakeAd()
    {
        adCanvasGO.SetActive(false);
        if (InterstitialCompleted != null) InterstitialCompleted();
    }

    static void InitializeIncentivized()
    {
        HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            // Maps SDK state strings to the static events; any other state is ignored.
            if (adState.Equals("incentivized_result_complete") && IncentivizedComplited != null)
            {
                IncentivizedComplited();
            }
            if (adState.Equals("incentivized_result_incomplete") && IncentivizedIncomplited != null)
            {
                IncentivizedIncomplited();
            }
        };
        HZIncentivizedAd.SetDisplayListener(listener);
    }

	void InitializeInterstitial() {
		// Set a listener so we can tell when the ad has been shown or closed.
		HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag) {
			if (adState.Equals("show")) {
                PauseOn();
            }
			if (adState.Equals("hide")){
                PauseOff();
                // Fetching on hide preloads the next interstitial, because ShowNow itself never
                // fetches.
                HZInterstitialAd.Fetch();
            }
		};
		HZInterstitialAd.SetDisplayListener(listener);

	}



	void OnEnable() {
        // first_time_shown is static, so the first-run ad is shown at most once per process, even
        // if this object is re-enabled.
        if (show_on_first_run && !first_time_shown) {
			first_time_shown = true;
			ShowNow();
		}

		HZInterstitialAd.Fetch();
		HZIncentivizedAd.Fetch();
		
	}


    void PauseOn()
    {
        // Remembers whether the game was already paused, so PauseOff restores timeScale 0 instead
        // of 1. Audio stays muted while the ad is up.
        if (Time.timeScale == 0.0f)
        {
            isPause = true;
        }
        Time.timeScale = 0.0f;
        AudioListener.volume = 0.0f;
    }
     void PauseOff()
    {
        Time.timeScale = 1.0f;
        if (isPause)
        {
            Time.timeScale = 0.0f;
            isPause = false;
        }
        AudioListener.volume = 1.0f;
        if (InterstitialCompleted != null) InterstitialCompleted();
    }


	void Update () {
		if (!show_on_timer) {
			return;
		}
		// Time.deltaTime is zero while timeScale is 0, so the countdown halts during pauses; with
		// timer 240, an ad is attempted every 240 s of scaled time.
		timer_val -= Time.deltaTime;
		if (timer_val <= 0.0f) {
			ShowNow();
		}
	}

	public void ShowNow(){
        if (show_on_timer) {
			timer_val = timer;
		}
        if (Debug.isDebugBuild)
        {
            ShowFakeAd("Interstitial");
            return;
        }

		// An ad that has not loaded is skipped silently; the timer has already been reset, so the
		// next attempt waits a full period.
		if (HZInterstitialAd.IsAvailable()) {
			HZInterstitialAd.Show();
		}
	}

    public void ShowIncentivized()
    {

        if (Debug.isDebugBuild)
        {
            // The fake overlay closes through CloseFakeAd, which raises InterstitialCompleted and
            // neither incentivized event.
            ShowFakeAd("Incentivized");
            return;
        }
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
        }
        // Fetch runs whether or not an ad was shown, to load the next one.
        HZIncentivizedAd.Fetch();
    }
	
}
