using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A score text that rises from a cell and fades.
/// </summary>
public static class ScoreTag
{
    public static void Create(Vector3 pos, string text)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>("Effect/ScoreTag"));
        go.transform.SetParent(GamePanel.instance.transform, false);
        go.transform.position = pos;
        Text label = go.GetComponent<Text>();
        label.text = text;
        go.transform.DOMove(pos + Vector3.up * 80, 0.8f);
        label.DOFade(0, 0.8f).OnComplete(() => Object.Destroy(go));
    }
}
