/*
 * Switches an Image between its default material and a grey copy, which is made on the first
 * disable and reused after that.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 可置灰的图片：isEnabled为false时Image换成一份灰色的材质
/// </summary>
[RequireComponent(typeof(Image))]
public class UIImage : MonoBehaviour
{
    private bool mIsEnabled = true;
    private Material mGreyMaterial;

    public bool isEnabled
    {
        get { return mIsEnabled; }
        set
        {
            mIsEnabled = value;
            Image image = GetComponent<Image>();
            if (!value && mGreyMaterial == null)
            {
                // Made only once per component; Unity does not free materials created with new, so
                // DestroyMaterial must run.
                mGreyMaterial = new Material(image.material);
                mGreyMaterial.color = Color.gray;
            }
            image.material = value ? null : mGreyMaterial;
        }
    }

    public void DestroyMaterial()
    {
        if (mGreyMaterial != null)
        {
            // Detaches the material before destroying it, so the Image is not left pointing at a
            // destroyed asset.
            GetComponent<Image>().material = null;
            Destroy(mGreyMaterial);
            mGreyMaterial = null;
        }
    }
}
