using DG.Tweening;
using UnityEngine;

/// <summary>
/// The tutorial's pointing hand.
/// </summary>
public class TipHand : MonoBehaviour
{
    public static TipHand instance;
    public GameObject hand;

    void Awake()
    {
        instance = this;
        hand.SetActive(false);
    }

    /// <summary>
    /// Shows the hand moving from one screen point to another, over and over when loop is set.
    /// </summary>
    public void DoMove(Vector3 from, Vector3 to, float seconds, bool loop)
    {
        hand.transform.DOKill();
        hand.SetActive(true);
        hand.transform.position = from;
        Tweener tween = hand.transform.DOMove(to, seconds);
        if (loop) tween.SetLoops(-1, LoopType.Restart);
    }

    public void Hide()
    {
        hand.transform.DOKill();
        hand.SetActive(false);
    }
}
