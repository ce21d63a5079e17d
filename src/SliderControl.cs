/*
 * Moves a horizontal ScrollRect between three snap positions, 0, 0.5 and 1. Each frame mValue
 * follows mTargetValue at a fixed speed and is written back to the ScrollRect. Releasing a drag
 * snaps to the nearest half, and SetNext and SetPre step by one page.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 主界面左右三页的滑动：0 衣柜，0.5 主页，1 商店
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class SliderControl : MonoBehaviour, IEndDragHandler
{
    /// <summary>
    /// 每秒滑过的距离（整个宽度为1）
    /// </summary>
    private const float speed = 2f;

    public float mTargetValue = 0.5f;

    private float mValue;

    public bool isMoving
    {
        // The exact comparison works because MoveTowards lands exactly on the target.
        get { return mValue != mTargetValue; }
    }

    void Awake()
    {
        mValue = mTargetValue;
        Apply();
    }

    void Update()
    {
        if (isMoving)
        {
            mValue = Mathf.MoveTowards(mValue, mTargetValue, speed * Time.deltaTime);
            Apply();
        }
    }

    /// <summary>
    /// 手指滑动松开后停到最近的一页
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        mValue = GetComponent<ScrollRect>().horizontalNormalizedPosition;
        // Rounds to the nearest half: a release at 0.7 gives Round(1.4) = 1, and so a target of
        // 0.5.
        SetTargetValue(Mathf.Round(mValue * 2) / 2);
    }

    public void SetTargetValue(float value)
    {
        // Clamping keeps SetNext from going past 1 and SetPre from going below 0.
        mTargetValue = Mathf.Clamp01(value);
    }

    public void SetNext()
    {
        SetTargetValue(mTargetValue + 0.5f);
    }

    public void SetPre()
    {
        SetTargetValue(mTargetValue - 0.5f);
    }

    private void Apply()
    {
        GetComponent<ScrollRect>().horizontalNormalizedPosition = mValue;
    }
}
