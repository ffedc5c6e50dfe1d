/*
 * Builds a two-second sequence. Rising and rotating run together, then the scale follows, and a
 * sideways move spans the whole sequence.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Plays a sequence animation made up of 4 different animations
/// </summary>
public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(target.DOMoveY(2, 1));                                    // First add the movement upwards
        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1, RotateMode.Fast)); // Join makes the animation play at the same time as the previous
        mySequence.Append(target.DOScaleY(.2f, 1));                                 // The scale animation is played after the move and rotation because of the previous appends
        // Duration() is 2 at this point, one second for the joined move and rotate plus one for
        // the scale, so this move lasts the full sequence.
        mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative()); // Insert inserts an animation at the specific point in time of the sequence

        // Four yoyo loops play the sequence forward, backward, forward, backward.
        mySequence.SetLoops(4, LoopType.Yoyo); // Makes the sequence loop
    }
}
