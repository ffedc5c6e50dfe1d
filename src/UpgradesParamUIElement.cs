/*
 * One buyable parameter row of a vehicle; UpgradesMenu.UpdateInfo writes its price and
 * isButtonAvailable. Init wires the buy button, and both the button and the increment text are
 * hidden once the parameter reaches its step count.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradesParamUIElement : MonoBehaviour
{
	public int id;
	public int parentId;

	public Text paramNameText;
	public Text curValueParamText;
	public Text incrementValueParamText;

	public Button buyUpgradeButton;
	public Text upgradeCostText;

	public int step;

	[Space]
	public int price;

	private int unavailableClickCount;

	public bool isButtonAvailable = true;


    public void Init()
	{
		buyUpgradeButton.onClick.AddListener(() =>
		{
			// The reset happens before the current click is counted, so a run of unaffordable
			// clicks opens the in-app window on the 3rd, 5th, 7th click and so on.
			if(unavailableClickCount>= 2)
			{
				unavailableClickCount = 0;
                PoppupController.instance.poppup.ShowInAppWindow();
			}


			if (isButtonAvailable)
			{
				MenuController.instance.upgradesMenu.OnUpgradeButtonClick(parentId, id, price);
				AudioManager.instance.PlayBuyUpgradeSound();
				CheckAvailableInfo();
			}
			else
			{
				unavailableClickCount++;
			}

		});
		CheckMaxUpgrade();
	}

    public void SetImage(float alpha)
    {
        Color col = buyUpgradeButton.GetComponent<Image>().color;
        col.a = alpha;
        buyUpgradeButton.GetComponent<Image>().color = col;

    }

    private void CheckAvailableInfo()
	{
		step++;
		if (step < PlayerData.instance.upgradeParams[id].stepsCount)
		{
			 
			buyUpgradeButton.gameObject.SetActive(true);
			incrementValueParamText.gameObject.SetActive(true);
        }
		CheckMaxUpgrade();
    }

	private void CheckMaxUpgrade()
	{
		// Reads country 2 directly, the index ShowChooseEnemyORUpgradeMenu writes to
		// selectedCountry; with stepsCount 5 and 5 upgrades the button is hidden.
		bool hasStepsLeft = PlayerData.instance.upgradeParams[id].stepsCount > PlayerData.instance.countrys[2].possibleVehicles[parentId].upgrades[id];
		buyUpgradeButton.gameObject.SetActive(hasStepsLeft);
		incrementValueParamText.gameObject.SetActive(hasStepsLeft);
	}
}
