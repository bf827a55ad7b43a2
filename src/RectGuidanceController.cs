using UnityEngine;

/// <summary>
/// 新手引导的高亮框，移到目标上并和目标一样大
/// </summary>
public class RectGuidanceController : MonoBehaviour
{
    public RectTransform Highlight;

    public void SetTarget(RectTransform target)
    {
        Highlight.position = target.position;
        Highlight.sizeDelta = new Vector2(target.rect.width * target.lossyScale.x, target.rect.height * target.lossyScale.y);
    }
}
