/*
 * On Start, numbers each side element by its array index and fills its label with localized text
 * keyed by the matching country's name, so elements and PlayerData.instance.countrys must be in
 * the same order.
 */
using UnityEngine;

public class ChooseSideMenu : MonoBehaviour {

    public ChooseSideUIElement[] elements;

    void Start()
    {
        SetStartInfo();
    }

    void SetStartInfo()
    {
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].id = i;
            elements[i].nameText.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey(PlayerData.instance.countrys[i].name);
        }
    }

    void OnEnable () {
        UpdateInfo();
    }
	
	void UpdateInfo()
    {

    }
}
