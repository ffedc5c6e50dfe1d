/*
 * One vehicle's upgrade card. SetStartInfo gives each parameter row this card's id as parentId and
 * its own index before Init, which reads both to check upgrade limits.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradesUIElement : MonoBehaviour
{
	public int id;
	public Text nameText;
	public Image avatarImage;
	public UpgradesParamUIElement[] upgradeParamElements;
	public Text lockInfoText;
	public GameObject lockImage;

	// Use this for initialization
	void Start () 
	{
	}
	public void SetStartInfo()
	{
		for (int i = 0; i < upgradeParamElements.Length; i++)
		{
			upgradeParamElements[i].parentId = id;
			upgradeParamElements[i].id = i;
			upgradeParamElements[i].Init();
		}
	}
}
