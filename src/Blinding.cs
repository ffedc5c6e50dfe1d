/*
 * Pulses a CanvasGroup's alpha toward minAlpha and back, without end, using a DOTween yoyo loop
 * that restarts on each enable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Blinding : MonoBehaviour {

    public float minAlpha = 0.5f;
    public float duration = 1;

    CanvasGroup cg;

    Tween tween;

    void Awake()
    {
        cg = GetComponent<CanvasGroup>();
    }

    void OnEnable()
    {
        
        // Killing the old tween and resetting alpha to 1 makes each enable pulse from full opacity
        // instead of stacking tweens.
        KillTween();

        tween = DOTween.To(()=> cg.alpha, x=> cg.alpha = x, minAlpha, duration).SetLoops(-1, LoopType.Yoyo);        
    }

    public void KillTween()
    {
        if (tween != null)
        {
            tween.Kill();
            cg.alpha = 1;
        }
    }
}
