/*
 * On each enable, gives every target image a random sprite; int Random.Range excludes its maximum,
 * so the index always stays in range.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetRandomImages : MonoBehaviour
{
    public Image[] targetImages;
    public Sprite[] possibleSprites;

    void OnEnable()
    {
        SetRandom();
    }

    void SetRandom()
    {
        for (int i = 0; i < targetImages.Length; i++)
        {
            targetImages[i].sprite = possibleSprites[Random.Range(0, possibleSprites.Length)];
        }
    }
}
