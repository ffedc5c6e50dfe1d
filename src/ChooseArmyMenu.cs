/*
 * Drives the army-selection screen. It fills each unit card from the current country's vehicles,
 * shows the player's points, and decides which cards can be picked based on level unlock,
 * daily-mission mode and cost. Cards index possibleVehicles by their own position, so the country
 * needs at least as many vehicles as there are cards. UpdateInfo is the central refresh and runs
 * after points are granted, on a country change from the arrow buttons, and at start;
 * SelectElement and OnRemoveAllUnits only recolour and re-enable cards afterward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChooseArmyMenu : MonoBehaviour
{
    public int pointsCount;
    public Text pointsText;
    public Button StartBattleButton;
    public ChooseArmyUIElement[] elements;
	public GameObject additiveText;

    public GameObject chooseCountryPanelGO;
    public Text countryNameText;

    public List<GameObject> boosters;

    public bool alreadyGotMoney = false;

    public Color interactableColor;
    public Color notInteractableColor;

    private Country country;
    /// <summary>
    /// -1 means no card is selected; CheckIsHaveMoneyToSeletItem treats it as not affordable.
    /// </summary>
    public int selectedElementId = -1;

    public Color selectedColor;
    public Color unSelectedColor;

    [Space]
    public List<Sprite> listOfSprites;

    public Image yourTeam;

    void Start()
    {
        if (PlayerData.instance.gameType == GameType.Sandbox)
        {
            chooseCountryPanelGO.SetActive(true);
        }
        else
        {
            chooseCountryPanelGO.SetActive(false);
        }
        SetStartInfo();
		selectedElementId = -1;
        // Unity calls OnEnable before Start, so the first UpdateInfo in OnEnable used the earlier
        // selectedCountry; this resets it to index 2 and refreshes again.
        PlayerData.instance.selectedCountry = 2;
        UpdateInfo();
    }

    private void SetStartInfo()
    {
        for (int i = 0; i < elements.Length; i++)
        {
            // Gives each card its back-reference and its position, which the card passes to
            // SelectElement when clicked.
            elements[i].chooseArmyMenu = this;
            elements[i].id = i;
        }
    }

    public void SetActiveBoosters(bool value)
    {
        for (int i = 0; i < boosters.Count; i++)
        {
            boosters[i].SetActive(value);
        }
    }
    private void OnEnable()
    {
        // Points are granted once per instance: 2000 in sandbox, otherwise the current level's
        // allowance; later re-enables only refresh the display.
        if (!alreadyGotMoney)
        {
            if (PlayerData.instance.gameType == GameType.Sandbox)
            {
                pointsCount = 2000;
                alreadyGotMoney = true;
            }

            else if (PlayerData.instance.gameType == GameType.Deafult)
            {
                pointsCount = GameController.instance.missionController.currentlevel.pointToPlayer;
                alreadyGotMoney = true;
            }
        }
        UpdateInfo();
    }
    public void UpdateInfo()
    {
        bool isAvailabled = false;
        pointsText.text = pointsCount.ToString() + " " + MonoSingleton<LocalizationService>.Instance.GetTextByKey("PTS").ToUpper();

        // Caches the country in a field that OnRemoveAllUnits and CheckIsHaveMoneyToSeletItem
        // read, so UpdateInfo must have run before them.
        country = PlayerData.instance.countrys[PlayerData.instance.selectedCountry];
        countryNameText.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey(PlayerData.instance.countrys[PlayerData.instance.selectedCountry].name);
        // Maps UI parameter row j to a vehicle parameter index, so a card can show at most five
        // rows.
        int[] listOfStartParamsId = { 0, 3, 2, 1, 4 };

        for (int i = 0; i < elements.Length; i++)
        {
            // The last card is labelled with a "Hero " prefix and the raw vehicle name instead of
            // a localized key.
            if (i == elements.Length - 1)
            {
                elements[i].nameText.text = "Hero " + country.possibleVehicles[i].name;
            }
            else
            {
                elements[i].nameText.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey(country.possibleVehicles[i].name);
            }
            elements[i].avatarImage.sprite = country.possibleVehicles[i].avatarSprite;
            elements[i].costText.text = country.possibleVehicles[i].pointsCost.ToString() + " " + MonoSingleton<LocalizationService>.Instance.GetTextByKey("PTS").ToUpper();

            for (int j = 0; j < elements[i].paramUIElements.Length; j++)
            {
                int paramId = listOfStartParamsId[j];

                float value;

                float startValue = country.possibleVehicles[i].startParams[paramId];
                // Parameter 3 is multiplied by 60 before display.
                if (paramId == 3)
                {
                    startValue *= 60;
                }

                // Each upgrade step adds a twentieth of the start value, rounded up. Example: a
                // start of 50 gives a step of 2.5, rounded to 3; with 2 upgrades the shown value
                // is 56.
                float toAdd = startValue / 20;
                toAdd = Round(toAdd);

                elements[i].paramUIElements[j].paramNameText.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey(PlayerData.instance.upgradeParams[paramId].name).ToUpper();

                value = startValue + country.possibleVehicles[i].upgrades[paramId] * toAdd;
                value = Round(value);

                elements[i].paramUIElements[j].curValueParamText.text = value.ToString();
            }
            switch (PlayerData.instance.gameType)
            {
                case GameType.Deafult:
                    StartBattleButton.gameObject.SetActive(GameController.instance.botController.teamsInfos[0].botsTanks.Count > 0 || GameController.instance.botController.teamsInfos[0].botsSolders.Count > 0);
                    // isAvailabled is computed only in default mode; in sandbox it stays false but
                    // is not read there.
                    isAvailabled = country.possibleVehicles[i].levelToAvailable <= PlayerData.instance.currentMaxLevel;
                    elements[i].lockImage.SetActive(!PlayerData.instance.isDailyMissions && !isAvailabled);
                    if (!isAvailabled && elements[i].GetLockText() != null)
                    {
                        elements[i].GetLockText().text = (string.Format(MonoSingleton<LocalizationService>.Instance.GetTextByKey("Text.UnlockUnit"), country.possibleVehicles[i].levelToAvailable)).ToUpper();
                    }
                    // Daily missions ignore the level lock.
                    elements[i].selectButton.interactable = PlayerData.instance.isDailyMissions ? true : isAvailabled;

                    break;
                case GameType.Sandbox:
                    StartBattleButton.gameObject.SetActive(GameController.instance.botController.teamsInfos[GameController.instance.curSandboxPoint].botsTanks.Count > 0 || GameController.instance.botController.teamsInfos[GameController.instance.curSandboxPoint].botsSolders.Count > 0);
                    elements[i].lockImage.SetActive(false);
                    elements[i].selectButton.interactable = true;
                    break;
                default:
                    break;
            }

            // This block runs after the switch and overrides its interactable choice. A card
            // costing more than the current points is always disabled and greyed; otherwise
            // default mode repeats the level and daily-mission rule, and sandbox enables the card.
            if (country.possibleVehicles[i].pointsCost > pointsCount)
            {
                elements[i].selectButton.interactable = false;
                elements[i].selectImage.color = notInteractableColor;
                elements[i].unableUnit.gameObject.SetActive(true);
            }
            else if (PlayerData.instance.gameType == GameType.Deafult)
            {
                elements[i].selectButton.interactable = PlayerData.instance.isDailyMissions ? true : isAvailabled;
                elements[i].unableUnit.gameObject.SetActive(!PlayerData.instance.isDailyMissions && !isAvailabled);
            }
            else
            {
                elements[i].selectButton.interactable = true;
                elements[i].unableUnit.gameObject.SetActive(false);
            }
        }
    }

    public void OnRemoveAllUnits()
    {
        for (int j = 0; j < elements.Length; j++)
        {
            if (PlayerData.instance.gameType == GameType.Deafult)
            {
                // Re-enables cards by level unlock only; cost is not checked here.
                elements[j].selectButton.interactable = country.possibleVehicles[j].levelToAvailable <= PlayerData.instance.currentMaxLevel;
            }
            else
            {
                elements[j].selectButton.interactable = true;
            }
            if (j != selectedElementId)
            {
                elements[j].selectImage.color = unSelectedColor;
            }
            else
            {
                elements[j].selectImage.color = selectedColor;
            }
        }
    }

    private float Round(float val)
    {
        // Rounds fractional positive values up. Example: 2.3 becomes 2.3 + 1 - 0.3 = 3; whole
        // numbers pass through unchanged.
        if (val % 1 != 0)
        {
            return val + 1 - val % 1;
        }
        return val;
    }

    public void SelectElement(int id)
    {
        selectedElementId = id;
        for (int i = 0; i < elements.Length; i++)
        {
            // Uses the interactable state left by UpdateInfo or OnRemoveAllUnits to choose between
            // the unselected and greyed colours before highlighting id.
            if (elements[i].selectButton.interactable)
            {
                elements[i].selectImage.color = unSelectedColor;
            }
            else
            {
                elements[i].selectImage.color = notInteractableColor;
            }
        }
        elements[id].selectImage.color = selectedColor;
    }

    public bool CheckIsHaveMoneyToSeletItem()
    {
        if (selectedElementId >= 0)
        {
            return country.possibleVehicles[selectedElementId].pointsCost <= pointsCount;
        }
        else
        {
            return false;
        }
    }

    public void OnArrowButtonClick(int turn)
    {
        PlayerData.instance.selectedCountry += turn;
        // Wraps around the country list: stepping +1 from the last index lands on 0, and stepping
        // -1 from 0 lands on the last. listOfSprites needs an entry for every country index.
        if(PlayerData.instance.selectedCountry >= PlayerData.instance.countrys.Length)
        {
            PlayerData.instance.selectedCountry = 0;
        }
        else if(PlayerData.instance.selectedCountry < 0)
        {
            PlayerData.instance.selectedCountry = PlayerData.instance.countrys.Length - 1;
        }
        yourTeam.sprite = listOfSprites[PlayerData.instance.selectedCountry];
        UpdateInfo();
    }
}
