using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tile of a piece. W is the distance between two cells of a row, H the distance between rows.
/// </summary>
public class Block : MonoBehaviour
{
    public enum BlockType { none, x1, x2, x3, x4, x5, x6, x7, x8 }

    public const float W = 96f;
    public const float H = 84f;

    public static GameObject PREFAB
    {
        get { return Resources.Load<GameObject>("Block"); }
    }

    public static Sprite GetSprite(BlockType type)
    {
        return Resources.Load<Sprite>("Image/Block/" + type);
    }

    public BlockType blockType;
    public Plan plan;
    public Grid grid;
    public GameObject materialImg;
    private GameObject lightImg;
    private Image image;

    void Awake()
    {
        image = GetComponent<Image>();
        lightImg = gameObject.FindChild("light");
        materialImg = gameObject.FindChild("materialImg");
    }

    public void SetType(BlockType type)
    {
        blockType = type;
        image.sprite = GetSprite(type);
    }

    public void LightOn()
    {
        lightImg.SetActive(true);
    }

    public void LightOff()
    {
        lightImg.SetActive(false);
    }

    public void ChangeImg(Sprite sprite)
    {
        materialImg.GetComponent<Image>().sprite = sprite;
    }

    public void ShowImg()
    {
        materialImg.transform.localRotation = Quaternion.identity;
        materialImg.SetActive(true);
    }

    /// <summary>
    /// Shown on a piece that is turned half round, so the material stays upright.
    /// </summary>
    public void ShowRotateImg()
    {
        materialImg.transform.localRotation = Quaternion.Euler(0, 0, 180);
        materialImg.SetActive(true);
    }

    public void RotateImg()
    {
        materialImg.transform.localRotation *= Quaternion.Euler(0, 0, 180);
    }

    public void HideImg()
    {
        materialImg.SetActive(false);
    }
}
