/*
 * Keeps one AudioSource per map type. Awake gives every source the shared volume,
 * PlayAdditiveMusic starts the matching one, and StopAdditiveMusic stops them all.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AdditiveMusic : MonoBehaviour
{

    public float volume;

    [OneLine.OneLine(Header = OneLine.LineHeader.Short)]
    [OneLine.HideLabel]
    public List<AdditiveElement> additiveElements;

    private void Awake()
    {
        // Volume is copied only here, so changing the field later does not reach the sources
        // through this code.
        foreach (var item in additiveElements)
        {
            item.music.volume = volume;
        }
    }

    public void PlayAdditiveMusic(TypeOfMap currentTypeOfMap)
    {
        // With no match nothing plays; if several elements share a map type, only the first one
        // listed plays.
        if (additiveElements.FirstOrDefault(x => x.typeOfMap == currentTypeOfMap) != null)
        {
            additiveElements.FirstOrDefault(x => x.typeOfMap == currentTypeOfMap).music.Play();
        }
    }

    public void StopAdditiveMusic()
    {
        for (int i = 0; i < additiveElements.Count; i++)
        {
            additiveElements[i].music.Stop();
        }
    }
}

[System.Serializable]
public class AdditiveElement
{
    public AudioSource music;
    public TypeOfMap typeOfMap;
}
