/*
 * Pairs a map type with its battle fields; SetActive toggles the whole GameObject.
 */
using UnityEngine;

public class Location : MonoBehaviour {
	public TypeOfMap typeOfMap;
	public BattleField[] battleFields;

	public void SetActive(bool value)
	{
		gameObject.SetActive(value);
	}
}
