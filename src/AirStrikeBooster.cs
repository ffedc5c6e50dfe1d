/*
 * The air strike booster on its button's object. Embark pays the price, plays the launch sound and
 * drops airStrike from height above the ground point under the pointer. The AirStrike object is
 * kept inactive between strikes; enabling it starts its fall.
 */
using UnityEngine;

public class AirStrikeBooster : Booster
{
    public int price = 100;
    public AirStrike airStrike;
    public float height = 30f;

    public override void Embark()
    {
        PlayerData.instance.AddMoney(-price);
        GameController.instance.UpdateGoldText();

        if (AudioManager.instance)
        {
            AudioManager.instance.PlayAirStrikeLaunch();
        }

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray.origin, ray.direction, out hit, 1000f, 1 << LayerMask.NameToLayer("Terrain")))
        {
            airStrike.gameObject.SetActive(false);
            airStrike.transform.position = hit.point + Vector3.up * height;
            airStrike.gameObject.SetActive(true);
        }
    }
}
