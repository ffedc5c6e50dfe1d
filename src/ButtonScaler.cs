/*
 * Pulses the RectTransform forever: from minScale, DOTween yoyos it to maxScale and back, each leg
 * lasting duration seconds.
 */
using DG.Tweening;
using UnityEngine;

public class ButtonScaler : MonoBehaviour {
    public float maxScale = 1.2f;
    public float minScale = 0.9f;
    public float duration = 0.5f;

    void Start () {
        var tr = GetComponent<RectTransform>();
        tr.localScale = Vector3.one * minScale;
        tr.DOScale(maxScale, duration).SetLoops(-1, LoopType.Yoyo);
	}
}
