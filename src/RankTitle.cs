/*
 * Shows one rank row. The unlock line is the localized Text.UnlockRank string formatted with
 * needExp when needExp is positive, and empty otherwise; the default color is all zeros, fully
 * transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankTitle : MonoBehaviour 
{
	public Image avatar;
	public Text name;
	public Text expToUp;

	public void SetUp(Sprite avatarSpr,string nameStr, int needExp, Color color = new Color ())
	{
		avatar.sprite = avatarSpr;
		name.text = nameStr;

		if (needExp > 0)
			expToUp.text = string.Format(MonoSingleton<LocalizationService>.Instance.GetTextByKey("Text.UnlockRank"), needExp).ToUpper();
		else
			expToUp.text = string.Empty;

		expToUp.color = color;
	}
}
