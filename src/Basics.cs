/*
 * Moves two cubes by (-2, 2, 0) over one second and back forever, one through the transform
 * shortcut and one through a getter/setter tween.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Demonstrates the 2 main ways to animate an object's position - using transform.DOMove and DOTween.To
/// </summary>
public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;

    void Start()
    {
        // The arguments disable recycling of tweens by default, enable safe mode and log only
        // errors.
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // Setup transform DOMove animation
        cubeA.DOMove(new Vector3(-2, 2, 0), 1)
            .SetRelative()          // Makes the movement relative to current position
            .SetLoops(-1, LoopType.Yoyo);

        // Setup DOTween To function animation
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
            .SetRelative()
            .SetLoops(-1, LoopType.Yoyo);
    }
}
