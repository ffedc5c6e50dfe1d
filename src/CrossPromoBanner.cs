/*
 * Shows a cross-promotion banner. After a delay it downloads a text list of games from a server
 * URL and parses each line into an image URL, a bundle and an optional iOS id, then drops the
 * running app from the list. It picks one entry at random, loads its image into the banner and
 * enables the enclosing canvas. Tapping the banner opens that game's store page and hides the
 * canvas. With onceShow, a static flag in CrossPromoData limits the start-up show to once per run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class CrossPromoBanner : MonoBehaviour {

    public bool showOnStart = false;
    public float delay = 0.0f;
    public bool removeThisApp = true;

    public bool onceShow = true;

    public List<CrossGame> tempBase = new List<CrossGame>();
    public string bannerServerURL;

    /// <summary>
    /// Entry from the server list; iosId is stored, but GetUrl builds an Android market link from
    /// bundle alone.
    /// </summary>
    public struct CrossGame
    {
        public string img;
        public string bundle;
        public string iosId;

        public CrossGame(string _img, string _bundle, string _iosId = "")
        {
            img = _img;
            bundle = _bundle;
            iosId = _iosId;
        }

        public string GetUrl()
        {
            return string.Format("market://details?id={0}", bundle);
        }
    }

    protected string bannerAppURL;

    public Image uiBannerImg;//сам рисунок, который отобразиться
    protected Canvas CanvasBanner//холст с картинкой
    {
        get
        {
            return GetComponentInParent<Canvas>();
        }
    }

    void Start()
    {
        // With onceShow, the first banner to start claims the shared flag even when showOnStart is
        // false, so later banners skip their start-up show. Setting delay to -1 makes a later
        // manual Show wait the default 0.15 s.
        bool isFirstShow = true;
        if (CrossPromoData.isCrossShowed && onceShow)
        {
            isFirstShow = false;
        }
        else if (onceShow)
        {
            CrossPromoData.isCrossShowed = true;
        }

        if (showOnStart && isFirstShow) Show();
        else delay = -1.0f;
    }

    /// <summary>
    /// Подключаем баннер
    /// </summary>
    public void Show()
    {
        StartCoroutine("ShowBanner");
    }

    IEnumerator ShowBanner()
    {
        string platform = "android";

        yield return new WaitForSeconds(delay > 0 ? delay : 0.15f);
        // bannerServerURL is a format string: {0} receives the company segment of the bundle id
        // and {1} the platform.
        string url = string.Format(bannerServerURL, GetCompanyName(), platform);
        WWW wwwText = new WWW(url);
        yield return wwwText;
        if (wwwText.text == string.Empty)
        {
            yield break;
        }

        this.Init(wwwText.text);
        if (tempBase.Count == 0)
        {
            yield break;
        }
        // Random.Range with ints excludes the upper bound, so the index stays inside the list.
        int selectId = UnityEngine.Random.Range(0, this.tempBase.Count);

        WWW www = new WWW(tempBase[selectId].img);
        yield return www;

        uiBannerImg.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(www.texture.width / 2, www.texture.height / 2));

        CanvasBanner.enabled = true;
        this.bannerAppURL = tempBase[selectId].GetUrl();
    }

    public void BtnBanner()
    {
        Debug.Log("OPEN " + this.bannerAppURL);
        Application.OpenURL(this.bannerAppURL);
        CanvasBanner.enabled = false;
    }

    private void Init(string _txtFile)
    {
        tempBase = new List<CrossGame>();
        // Keeping empty entries means a \r\n pair yields an empty string, which the check below
        // skips. Each remaining line needs at least two fields split on ';' or ','; for example
        // "a.png;com.example.game" gives img "a.png" and bundle "com.example.game".
        string[] parserLine = _txtFile.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.None);

        for (int i = 0; i < parserLine.Length; i++)
        {
            if (parserLine[i] != string.Empty)
            {
                string[] arr = parserLine[i].Split(new char[] { ';', ',' });

                if (arr.Length > 1)
                {
                    tempBase.Add(new CrossGame(arr[0], arr[1], arr.Length > 2 ? arr[2] : string.Empty));
                }
            }
        }

        RemoveThis();

    }

    void RemoveThis()
    {
        // Only the first entry whose bundle equals the lower-cased app id is removed. The
        // comparison is case-sensitive, so list bundles must be lower case to match.
        if (removeThisApp)
        {
            string currentBundle = Application.identifier.ToLower();
            for (int i = 0; i < tempBase.Count; i++)
            {
                if (tempBase[i].bundle.Equals(currentBundle))
                {
                    tempBase.Remove(tempBase[i]);
                    break;
                }
            }
        }
    }

    public string GetCompanyName()
    {
        // Returns the second dot-separated segment, e.g. "com.example.game" gives "example"; an id
        // without a dot throws.
        return Application.identifier.Split(new char[] { '.' })[1];
    }

}
