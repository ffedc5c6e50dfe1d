/*
 * Country-choice button: on click it records its id as the player's country, works out the enemy
 * country, opens the next menu and plays the tap sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseSideUIElement : MonoBehaviour {

    /// <summary>
    /// Set by ChooseSideMenu from the element's array index, which is why it is hidden in the
    /// Inspector.
    /// </summary>
    [HideInInspector]
    public int id;
    
    public Button selectButton;
    public Image avatarImage;
    public Text nameText;

    void Start()
    {
        selectButton.onClick.AddListener(()=> {
            PlayerData.instance.selectedCountry = id;
            SetEnemyCountry();
            MenuController.instance.ShowChooseEnemyORUpgradeMenu();
            AudioManager.instance.PlayTapSound();
        });
    }

    void SetEnemyCountry()
    {
        // Country 0 faces 1, country 1 faces 2 and country 2 faces 1; any other id keeps the
        // previous enemy.
        switch (PlayerData.instance.selectedCountry)
        {
            case 0:
                PlayerData.instance.enemyCountry = 1;
                break;
            case 1:
                PlayerData.instance.enemyCountry = 2;
                break;
            case 2:
                PlayerData.instance.enemyCountry = 1;
                break;
        }
    }
}
