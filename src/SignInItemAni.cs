/*
 * Pulses its object between scale 1 and 1.3 in endless half-second yoyo loops on unscaled time,
 * restarting on each enable.
 */
using UnityEngine;
using DG.Tweening;

public class SignInItemAni : MonoBehaviour
{
    private void OnEnable()
    {
        transform.DOKill();
        transform.localScale = Vector3.one;
        transform.DOScale(Vector3.one * 1.3f, 0.5f).SetUpdate(true).SetLoops(-1, LoopType.Yoyo);
    }
}
