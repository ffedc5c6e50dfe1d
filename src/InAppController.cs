/*
 * Applies rewards to PlayerData: AddGold adds money and RemoveAds turns off the isNeedAds flag.
 */
using UnityEngine;

public class InAppController : MonoBehaviour {

    public void AddGold(int gold)
    {
        PlayerData.instance.AddMoney(gold);
    }

    public void RemoveAds()
    {
        PlayerData.instance.isNeedAds = false;
    }
}
