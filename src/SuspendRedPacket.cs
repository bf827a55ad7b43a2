/*
 * Places a floating red packet at a local position with its coin value in yuan; a click broadcasts
 * its world position, then the coin effect, and deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating red packet.
/// </summary>
public class SuspendRedPacket : MonoBehaviour
{
    public Text CoinText;
    private FloatCoinListItem coinItem;

    public void OnSetSuspend(FloatCoinListItem item, Vector3 pos)
    {
        coinItem = item;
        transform.localPosition = pos;
        CoinText.text = (item.coin * 0.0001f).ToString("f2") + "元";
    }

    /// <summary>
    /// 点击：金币从这里飞向余额，红包隐藏
    /// </summary>
    public void Btn_Click()
    {
        MEventControl.MSuspendPos.BroadCastEvent(transform.position);
        MEventControl.MSuspendEffet.BroadCastEvent();
        gameObject.SetActive(false);
    }
}
