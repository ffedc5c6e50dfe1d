/*
 * Opens store pages from buttons. RateUs opens this app's details page by its identifier, and
 * FreeGamesBtn opens a publisher search. Awake must run first, because both methods read the
 * identifier it stores.
 */
using UnityEngine;

public class URLButton : MonoBehaviour {

    private string bundle;
    private string companyName;

	// Use this for initialization
	void Awake () {
        bundle = Application.identifier;
    }

    void SetCompanyName()
    {
        // The identifier up to its second dot (the whole of one with one dot) names the company. When no case
        // matches, companyName keeps its previous value, which is null at first and adds nothing to the URL.
        switch(bundle.Substring(0, (bundle + ".").IndexOf('.', bundle.IndexOf('.') + 1)))
        {
            case "com.evrotro":
                companyName = "Pixel+Forge";
                break;
            case "com.sellatia":
                companyName = "Quartz+Lab";
                break;
            case "com.zalteza":
                companyName = "Copper+Kite";
                break;
            case "com.renvezo":
                companyName = "Velvet+Arcade";
                break;
            case "com.bridavan":
                companyName = "Lucky+Orbit";
                break;
            case "com.rallerio":
                companyName = "Iron+Sandbox";
                break;
            case "com.zalvotec":
                companyName = "Tundra+Interactive";
                break;
        }

    }

    public void FreeGamesBtn()
    {
        SetCompanyName();
        if (Debug.isDebugBuild)
            Debug.Log(companyName);
        Application.OpenURL("market://search?q=pub:"+ companyName);
    }

    public void RateUs()
    {
        if (Debug.isDebugBuild)
            Debug.Log(bundle);
        Application.OpenURL("market://details?id="+ bundle);
    }
}
