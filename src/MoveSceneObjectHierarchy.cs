/*
 * An editor menu action that reparents this object under the sibling at index nearTragetId of its
 * current parent.
 */
using UnityEngine;

public class MoveSceneObjectHierarchy : MonoBehaviour
{
    public int nearTragetId;

    [ContextMenu("Move")]
    void Move()
    {
        transform.SetParent(transform.parent.GetChild(nearTragetId));
    }
}
