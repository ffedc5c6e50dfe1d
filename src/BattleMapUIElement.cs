/*
 * Button on the battle map. Clicking it stores its id as the selected battle location, opens the
 * level menu, plays the tap sound and picks the enemy country from the player's country.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleMapUIElement : MonoBehaviour {

    public int id;

    public Button selectButton;
    
    void Start()
    {
        selectButton.onClick.AddListener(() => {
            PlayerData.instance.selectedLocationBattleId = id;
            MenuController.instance.ShowSelectLevelMenu();
            AudioManager.instance.PlayTapSound();
            // Enemy by battle id and player country: battle 0 maps country 0 to 1, and countries 1
            // and 2 to 0. Battle 1 maps countries 0 and 1 to 2, and country 2 to 1. Any other id
            // or country leaves enemyCountry as it was.
            if (id == 0)
            {
                switch (PlayerData.instance.selectedCountry)
                {
                    case 0:
                        PlayerData.instance.enemyCountry = 1;
                        break;
                    case 1:
                        PlayerData.instance.enemyCountry = 0;
                        break;
                    case 2:
                        PlayerData.instance.enemyCountry = 0;
                        break;
                }
            }
            else if (id == 1)
            {
                switch (PlayerData.instance.selectedCountry)
                {
                    case 0:
                        PlayerData.instance.enemyCountry = 2;
                        break;
                    case 1:
                        PlayerData.instance.enemyCountry = 2;
                        break;
                    case 2:
                        PlayerData.instance.enemyCountry = 1;
                        break;
                }
            }
        });
    }
}
