/*
 * Shows and sells vehicle stat upgrades for the selected country. Element u stands for
 * possibleVehicles[u], and parameter row p for upgradeParams[p]. UpdateInfo derives each
 * parameter's current value, step and price from the start value and upgrade count, and dims
 * buttons the player cannot afford. A purchase spends gold, raises the level, refreshes and saves,
 * then reports the vehicle's total and lowest upgrade levels through the two callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradesMenu : MonoBehaviour
{
	public UpgradesUIElement[] elements;

	private Country country;

    public System.Action<int> OnMaxUpgradeLevel;
    public System.Action<int> OnUpgradeCheckMinLevel;

    void Start()
	{
		SetStartInfo();
	}

	void SetStartInfo()
	{
		for (int u = 0; u < elements.Length; u++)
		{
			elements[u].id = u;
            elements[u].SetStartInfo();
		}
	}


    void OnEnable()
	{
		MenuController.instance.UpdateMoneyTexts();
		UpdateInfo();
	}


	public void UpdateInfo()
	{
		// The country is cached here and reused by OnUpgradeButtonClick, so UpdateInfo must run
		// before any purchase.
		country = PlayerData.instance.countrys[PlayerData.instance.selectedCountry];
		for (int u = 0; u < elements.Length; u++)
		{
			bool isAvailableMachine = country.possibleVehicles[u].levelToAvailable <= PlayerData.instance.currentMaxLevel;
			elements[u].lockImage.SetActive(!isAvailableMachine);
			if (!isAvailableMachine)
			{
				elements[u].lockInfoText.text = string.Format(MonoSingleton<LocalizationService>.Instance.GetTextByKey("Text.UnlockUnit"), country.possibleVehicles[u].levelToAvailable);
            }

            elements[u].nameText.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey(country.possibleVehicles[u].name).ToUpper();
            elements[u].avatarImage.sprite = country.possibleVehicles[u].avatarSprite;

            for (int p = 0; p < elements[u].upgradeParamElements.Length; p++)
			{
				float startVal = country.possibleVehicles[u].startParams[p];
				// Parameter 3 is shown scaled by 60, and its price is divided by 60 below.
				if(p == 3)
				{
					startVal *= 60;
				}

				
				// The step is a twentieth of the start value, rounded up: 45 gives 2.25 and then
				// 3, and with 2 upgrades the value shown is 45 + 2×3 = 51.
				float incrementValue = startVal / 20f;

				incrementValue = Round(incrementValue);


				elements[u].upgradeParamElements[p].paramNameText.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey(PlayerData.instance.upgradeParams[p].name).ToUpper(); 

				float upgradedVal = startVal + country.possibleVehicles[u].upgrades[p] * incrementValue;

				upgradedVal = Round(upgradedVal);
				elements[u].upgradeParamElements[p].curValueParamText.text = upgradedVal.ToString();

				string sign = incrementValue > 0 ? "+" : string.Empty;
				elements[u].upgradeParamElements[p].incrementValueParamText.text = sign + incrementValue.ToString();

				// The price is step × the parameter's increment × 10, truncated, so step 3 with
				// increment 2 costs 60. For parameter 3 it is then integer-divided by 60, so 100
				// becomes 1.
				int price = (int) ((incrementValue) * PlayerData.instance.upgradeParams[p].increment * 10);
				if(p == 3)
				{
					price = price / 60;
				}
				elements[u].upgradeParamElements[p].price = price;
				elements[u].upgradeParamElements[p].upgradeCostText.text = price.ToString();
				elements[u].upgradeParamElements[p].isButtonAvailable = price <= PlayerData.instance.gold;

				if (!elements[u].upgradeParamElements[p].isButtonAvailable)
				{
                    elements[u].upgradeParamElements[p].SetImage(0.6f);
                }
                else
				{
                    elements[u].upgradeParamElements[p].SetImage(1f);
                }
				
				float textNext = startVal + (country.possibleVehicles[u].upgrades[p]+1)
				                 * incrementValue;
				
				textNext = Round(textNext);
			}
		}
	}

	private float Round(float val)
	{
		// A positive value with a fraction is rounded up: 2.25 + 1 − 0.25 = 3. Whole numbers are
		// returned unchanged.
		if (val % 1 != 0)
		{
			return val + 1 - val % 1;
		}
		return val;
	}

	public void OnUpgradeButtonClick(int vehicleId, int paramId, int price)
	{
		// Gold is spent here without a balance check; UpgradesParamUIElement calls this only when
		// its isButtonAvailable is true.
		int priceToAdd = price;
		country.spendedMoneyForUpgrades += priceToAdd;
		PlayerData.instance.AddMoney(-priceToAdd);

		MenuController.instance.UpdateMoneyTexts();

		country.possibleVehicles[vehicleId].upgrades[paramId]++;

		// Refreshing after the level change recomputes values and affordability against the
		// reduced gold before saving.
		UpdateInfo();
		PlayerData.instance.SaveData();

		// With upgrades {2, 3, 1} the callbacks receive a total of 6 and a minimum of 1.
		int totalUpgradeLevel = 0;

		for (int i = 0; i < country.possibleVehicles[vehicleId].upgrades.Length; i++)
		{
			totalUpgradeLevel += country.possibleVehicles[vehicleId].upgrades[i];
		}

        OnMaxUpgradeLevel?.Invoke(totalUpgradeLevel);

		int minLevelToVehicel = int.MaxValue;
		{
			for (int i = 0; i < country.possibleVehicles[vehicleId].upgrades.Length; i++)
			{
				if(country.possibleVehicles[vehicleId].upgrades[i] < minLevelToVehicel)
				{
					minLevelToVehicel = country.possibleVehicles[vehicleId].upgrades[i];
				}
			}
		}
        OnUpgradeCheckMinLevel?.Invoke(minLevelToVehicel);

	}

}
