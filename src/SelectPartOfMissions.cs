/*
 * Button that stores a mission index range, max exclusive, in PlayerData and then opens the level
 * menu. The range must be set first, because showing that menu re-runs its OnEnable, which reads
 * it.
 */
using UnityEngine;

public class SelectPartOfMissions : MonoBehaviour
{

    public int minMissionIndex;
    public int maxMissionIndex;


    // Start is called before the first frame update
    void Start()
    {
        
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(InitMissionsEdge);
    }

    void InitMissionsEdge()
    {
        PlayerData.instance.minMissions = minMissionIndex;
        PlayerData.instance.maxMissions = maxMissionIndex;
        MenuController.instance.ShowSelectLevelMenu();
    }
}
