/*
 * Makes booster selection exclusive: each button gets an extra click listener that deselects every
 * other button that is selected but not cooling down. The static isHovered flag is shared by all
 * BoosterBtn instances.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BoosterPanel : MonoBehaviour
{
    [SerializeField]
    private List<BoosterBtn> boosterBtns;

    public static bool isHovered = false;
    private void Awake()
    {
        foreach (var boosterBtn in boosterBtns)
        {
            boosterBtn.AddListener(() =>
            {
                foreach (var boosterBtnTemp in boosterBtns)
                {
                    if (boosterBtnTemp != boosterBtn)
                    {
                        if (boosterBtnTemp.IsSelected && !boosterBtnTemp.IsInCD)
                        {
                            boosterBtnTemp.SetSelected(false);
                        }
                    }
                }
            });
        }
    }
}
