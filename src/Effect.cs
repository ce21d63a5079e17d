using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short-lived effects on the board: each is made from a view, tweened and destroyed.
/// </summary>
public static class Effect
{
    static GameObject Make(GameObject original, Vector3 pos)
    {
        GameObject go = Object.Instantiate(original);
        go.transform.SetParent(GamePanel.instance.transform, false);
        go.transform.position = pos;
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// A merged tile flies to the merge cell.
    /// </summary>
    public static void CreateFly(Block.BlockType type, Vector3 from, Vector3 to)
    {
        GameObject go = Make(Resources.Load<GameObject>("Effect/Tile"), from);
        go.GetComponent<Image>().sprite = Block.GetSprite(type);
        go.transform.DOMove(to, 0.3f).OnComplete(() => Object.Destroy(go));
    }

    /// <summary>
    /// A tile bursts.
    /// </summary>
    public static void CreateBurst(Block.BlockType type, Vector3 pos)
    {
        GameObject go = Make(Resources.Load<GameObject>("Effect/Tile"), pos);
        Image image = go.GetComponent<Image>();
        image.sprite = Block.GetSprite(type);
        go.transform.DOScale(1.6f, 0.3f);
        image.DOFade(0, 0.3f).OnComplete(() => Object.Destroy(go));
    }

    /// <summary>
    /// The blast of a tile past the top tier.
    /// </summary>
    public static void CreateBlast(Vector3 pos, Vector3 scale)
    {
        GameObject go = Make(Resources.Load<GameObject>("Effect/Blast"), pos);
        go.transform.localScale = Vector3.zero;
        go.transform.DOScale(scale, 0.4f).OnComplete(() =>
        {
            go.GetComponent<Image>().DOFade(0, 0.3f).OnComplete(() => Object.Destroy(go));
        });
    }

    /// <summary>
    /// A copy of the material icon flies to its counter and goes.
    /// </summary>
    public static void CollectMaterial(GameObject image, Vector3 target)
    {
        GameObject go = Make(image, image.transform.position);
        go.transform.DOMove(target, 0.6f).OnComplete(() =>
        {
            Object.Destroy(go);
            if (GamePanel.instance != null) GamePanel.instance.ChangeSuperStuffCount();
        });
    }
}
