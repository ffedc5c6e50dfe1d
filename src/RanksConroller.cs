/*
 * Fills rank row i with avatar i, title i and GetExpToLevel(i) minus current exp; ranks already
 * reached give zero or less, which shows no unlock text.
 */
using UnityEngine;

public class RanksConroller : MonoBehaviour
{
	public Color colorForTitle;
	public RankTitle[] rankTitle;


	public void Start()
	{
		for (int i = 0; i < rankTitle.Length; i++)
		{
			rankTitle[i].SetUp
			(
				PlayerData.instance.avatars[i],
				PlayerData.instance.GetRunkTitleForSever(i),
				PlayerData.instance.GetExpToLevel(i) - PlayerData.instance.GetExp(),
				colorForTitle
			);
		}
	}
}
