/*
 * Holds one parameter row's texts; ChooseArmyUIElement assigns its id and parentId.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParamUIElement : MonoBehaviour {

    
    public int id;

    public int parentId;

    public Text paramNameText;
    public Text curValueParamText;

	
}
