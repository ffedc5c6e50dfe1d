/*
 * Shows the dialog in mission games and hides itself in sandbox or daily missions. Each step asks
 * the game controller's dialogsController to fill both portraits, both texts and the background.
 * The panel closes when no right portrait is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogPanel : MonoBehaviour {

	[SerializeField]
	private Button skipButton;

	[SerializeField]
	private Image backGroundImage;

	[Header("Right Speakers")]
	[SerializeField]
	private Image RightPersonImage;
	[SerializeField]
	private Text RightDialogText;

	[Header("Left Speakers")]
	[SerializeField]
	private Image LeftPersonImage;
	[SerializeField]
	private Text LeftDialogText;
    
    void Start () {

        if(PlayerData.instance.gameType != GameType.Sandbox && !PlayerData.instance.isDailyMissions)
        {
            // Listeners are cleared first so that Skip is attached only once.
            skipButton.onClick.RemoveAllListeners();
            skipButton.onClick.AddListener(Skip);
            NextStep();
        }
        else
        {
            gameObject.SetActive(false);
        }

    }


	/// <summary>
	/// Skipping also moves the camera and plays ads, which ending the dialog through NextStep does
	/// not do.
	/// </summary>
	void Skip()
	{
		gameObject.SetActive(false);
		GameController.instance.MoveCamera();
        GameController.instance.PlayAds();
    }

	public void OnClick()
	{
		NextStep();
	}

    void NextStep()
    {
        GameController.instance.dialogsController.NextStep(RightPersonImage, LeftPersonImage, RightDialogText, LeftDialogText, backGroundImage);

        //Если ПОСЛЕДНЯЯ реплика
        if(RightPersonImage.sprite == null)
        {
            gameObject.SetActive(false);
        }
    }
}
