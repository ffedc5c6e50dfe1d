/*
 * One location's camera pan box for CameraMove: how far the camera may move right, left, up and
 * down from the location's pivot.
 */
using System;

[Serializable]
public class MaxValue
{
    public float maxHRMove = 10f;
    public float maxHLMove = 40f;
    public float maxVUMove = 20f;
    public float maxVDMove = 10f;
}
