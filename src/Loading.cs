using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {

    public Slider loadingSlider;

    AsyncOperation asyncO;

    // Use this for initialization
    void Start () {
        asyncO = SceneManager.LoadSceneAsync(PlayerData.instance.loadSceneName);
    }
	
	// Update is called once per frame
	void Update () {
        loadingSlider.value = asyncO.progress;          
    }
}
