/*
 * Menu component that declares an OnEnable hook and an UpdateInfo method, neither of which
 * performs any action.
 */
using UnityEngine;

public class ChooseEnemyOrUpgradesMenu : MonoBehaviour {

    void OnEnable () {

    }
	
	void UpdateInfo()
    {

    }
}
