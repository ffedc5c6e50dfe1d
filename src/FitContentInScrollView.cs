/*
 * At Start, widens the GridLayoutGroup's RectTransform to fit its children in one row: padding
 * plus cell widths plus the gaps between cells. The height is kept.
 */
using UnityEngine;
using UnityEngine.UI;

public class FitContentInScrollView : MonoBehaviour{
    private GridLayoutGroup currentLayoutGroup;
    private int countOfChild;

    void Start ()
    {
        Init();
        (currentLayoutGroup.transform as RectTransform).sizeDelta = new Vector2(currentLayoutGroup.padding.left + currentLayoutGroup.padding.right + CalculateContentSize(currentLayoutGroup), (currentLayoutGroup.transform as RectTransform).sizeDelta.y);
    }

    private void Init()
    {
        currentLayoutGroup = gameObject.GetComponent<GridLayoutGroup>();
        countOfChild = currentLayoutGroup.transform.childCount;
    }

    
    /// <summary>
    /// Example: 4 children with cell width 100 and spacing 10 give 400 + 30 = 430, before padding.
    /// The child count is read only once, in Init.
    /// </summary>
    private float CalculateContentSize(GridLayoutGroup grid)
    {
        return grid.cellSize.x * countOfChild + grid.spacing.x * (countOfChild - 1);
    }
}
