/*
 * Wires three UI buttons to URLs built from the app's bundle id. The VK and Facebook buttons get
 * share links pointing at the app's Google Play page, and the privacy button gets a policy link
 * chosen by the bundle prefix. Start reads the id once, and each button opens its URL when
 * clicked.
 */
using VALRABEX.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace VALRABEX.Utilites
{
    public class GMSocialButtons : MonoBehaviour
    {

        [Tooltip("Ссылка на приложение для iOS")]
        public string ios_identifier;
        [Tooltip("Заголовок приложения")]
        public string title;
        [Tooltip("Описание приложения")]
        public string description;

        [Header("Button refs")]
        public Button facebookButton;
        public Button vkButton;
        public Button privacyButton;

        public static GMSocialButtons instance;

        private string bundle;

        private string privacyButtonURL;
        void Start()
        {
            bundle = UnityEngine.Application.identifier;
            SetUpButton(privacyButton, GetPrivacyURL());
            SetUpButton(facebookButton, GetFacebookURL());
            SetUpButton(vkButton, GetVkURL());
        }

        void SetUpButton(Button button, string url)
        {
            // The URL is computed once in Start and captured, so later changes to title or
            // description do not reach the buttons.
            button.onClick.AddListener(() =>
            {
                Application.OpenURL(url);
            });
        }

        string GetVkURL()
        {
            string url = "http://vkontakte.ru/share.php?";
            url += "url=https://play.google.com/store/apps/details?id=" + bundle;
            // title and description are appended as given, and only when non-empty.
            if (!string.IsNullOrEmpty(title)) url += "&title=" + title;
            if (!string.IsNullOrEmpty(description)) url += "&description=" + description;
            return url;
        }

        private const string IOS_URL_CONSTANT_PART = "https://itunes.apple.com/ru/app/id";

        private const string ANDROID_URL_CONSTANT_PART = "https://play.google.com/store/apps/details?id=";

        string GetFacebookURL()
        {
            // Shares the Play Store page through the sharer's u parameter.
            string url = "http://m.facebook.com/sharer.php?u=" ;
            url += ANDROID_URL_CONSTANT_PART + bundle;

            return url;
        }


        string GetPrivacyURL()
        {
            // Selects by the first ten characters of the bundle id, which must be at least ten
            // long for Substring. An unmatched prefix logs a warning and yields an empty URL.
            switch (bundle.Substring(0, 10))
            {
                case "com.gamema":
                    return "http://publisher-a.example/privacy/";
                case "com.wildan":
                    return "http://publisher-b.example/privacy/";
                case "com.blocky":
                    return "http://publisher-c.example/privacy/";
                case "com.games3":
                    return "http://publisher-d.example/privacy/";
                case "com.jackpo":
                    return "http://publisher-e.example/privacy/";
                case "com.studio":
                    return "http://publisher-d.example/privacy/";
                case "com.pocket":
                    return "http://publisher-f.example/privacy/";
                case "com.mypock":
                    return "http://publisher-f.example/privacy/";
                case "com.girlyg":
                    return "http://www.publisher-g.example/privacy";
                case "com.simula":
                    return "http://www.publisher-h.example/privacy";
                case "com.animal":
                    return "http://www.publisher-i.example/privacy/";
                default:
                    Debug.LogWarning("VelneTix.Utilites.GMSocialButtons: Unknown account");
                    return string.Empty;
            }
        }
    }
}
