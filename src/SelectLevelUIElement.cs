/*
 * One campaign mission button; SelectLevelMenu.UpdateInfo writes its id and unlock. An unlocked
 * click stores the level's enemy type and zero-based id in PlayerData and loads the game. A locked
 * click opens the closed-level popup, and the tap sound plays in both cases.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectLevelUIElement : MonoBehaviour
{
	public int id;
	public bool unlock;

	public Button selectButton;

	public GameObject lockGO;

	public Text idText;
	public GameObject idTextGO;

	public Text nameText;
	public GameObject nameTextGO;
	public Image locImage;


    // Use this for initialization
    void Start ()
	{
        selectButton.onClick.AddListener(() =>
		{
			if (unlock)
			{
                PlayerData.instance.enemyCountry = (int)PlayerData.instance.levels[id].typeOfEnemy; 
                PlayerData.instance.selectedLevel = id;

				MenuController.instance.LoadGameScene();
			}
			else
			{
				MenuController.instance.selectLevelMenu.ShowPopup();
			}


			AudioManager.instance.PlayTapSound();
		});
	}
}
