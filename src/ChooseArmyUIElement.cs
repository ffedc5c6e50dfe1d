/*
 * Represents one unit card in the army menu; ChooseArmyMenu sets its id and back-reference and
 * fills its texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseArmyUIElement : MonoBehaviour 
{
    [HideInInspector]
    public ChooseArmyMenu chooseArmyMenu;

    public int id;
    

    public Text nameText;
    public Image avatarImage;
    public ParamUIElement[] paramUIElements;
    public Button selectButton;
    public Image selectImage;
    public Text costText;
    public Image elementPanelImage;
    public Image unableUnit;

    public GameObject lockImage;
    [HideInInspector]
    public Text lockText;

    private bool isFirstClick = false;

    void Start () 
    {
        SetStartInfo();
        

    }

    public Text GetLockText()
    {
        // Looks the text up again on every call; the result can be null, which ChooseArmyMenu
        // checks before writing.
        lockText = lockImage.GetComponentInChildren<Text>();
        return lockText;
    }

    public void CheckButton(bool value)
    {
        selectButton.interactable = value;
    }

    private void SetStartInfo()
    {
        isFirstClick = true;
        for (int i = 0; i < paramUIElements.Length; i++)
        {
            // Tags each parameter row with this card's id and its own row index.
            paramUIElements[i].parentId = id;
            paramUIElements[i].id = i;
        }

        selectButton.onClick.AddListener(() =>
        {
            // id is read at click time, so it reflects the value ChooseArmyMenu assigned; a tap
            // sound then plays.
            chooseArmyMenu.SelectElement(id);
            if (isFirstClick)
            {
                isFirstClick = false;
            }
            AudioManager.instance.PlayTapSound();
        });
    }
}
