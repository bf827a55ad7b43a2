using UnityEngine;

/// <summary>
/// Highlight frame of the new player guide: it moves onto the target and takes its size.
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
