/*
 * Adds a click listener to this object's Button that plays AudioManager's tap sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapSound : MonoBehaviour {
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.instance.PlayTapSound();
        });
    }
}
