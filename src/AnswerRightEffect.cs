/*
 * Plays coin-burst animations on a UI canvas in response to MEventControl events. Start pools the
 * hidden prefab under "GoldExplosion" and subscribes the handlers. ShowRightAnswerEffet then
 * builds a container at startPos on first use and runs EffectTwo, which spawns coins through
 * CreateCurrencyObjTwo; each coin arcs along a Bezier path to endPos. The running coroutine handle
 * ani doubles as the busy flag, so a second request is dropped until the closing pulse of endPos
 * clears it and broadcasts that the button may be touched. SuspendEffect flies a single coin from
 * the position last sent by MSuspendPos, and MEndPosChange retargets later flights.
 */
using DG.Tweening;
using MyProjectSpace.MySpace;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnswerRightEffect : MonoBehaviour
{
    [Header("[Count Param]")]
    public int maxIcon;
    public int minIcon;
    public int maxCurrency;
    [Header("[Boomb Param]")]
    public float range;
    /// <summary>
    /// Seconds for each phase of _BoombToCollectCurrency: timeToBoom for the scatter, timeToStop
    /// for the pauses (doubled before the scatter), timeToCollect for the flight.
    /// </summary>
    public float timeToBoom;
    public float timeToStop;
    public float timeToCollect;
    [Header("[UnityObj]")]
    public UnityEngine.UI.Image prefab;
    public GameObject startPosG;
    public GameObject endPos;
    /// <summary>
    /// Handle of the running effect coroutine; non-null means an effect is in progress.
    /// </summary>
    private Coroutine ani;
    /// <summary>
    /// Container that every coin is parented to; CreateParent creates it once.
    /// </summary>
    private Transform parentOfCurrency;

    private Vector3 _startPos;

    private GameObject parentG;

    public bool isPlaying
    {
        get { return ani != null; }
    }

    /// <summary>
    /// Only read when CreateParent first builds the container, so setting it later does not move an
    /// existing container.
    /// </summary>
    public Vector3 startPos
    {
        get { return _startPos; }

        set { _startPos = value; }
    }

    void Start()
    {
        // Read once here; CreateCurrencyObjTwo clamps bend points only when this is under 0.5,
        // e.g. 1080x2400 gives 0.45.
        float w = Screen.width;
        float h = Screen.height;
        aspectRatio = w / h;
        _startPos = startPosG.transform.position;

        // Deactivated before pooling so pooled copies start hidden; 20 copies are requested under
        // the key both spawn methods use.
        prefab.gameObject.SetActive(false);
        MPools.GetInstance().InitPool("GoldExplosion", 20, prefab.gameObject);
        MEventControl.MShowAnswerRightEffet.Subscribe(ShowRightAnswerEffet);
        MEventControl.MSuspendEffet.Subscribe(SuspendEffect);
        MEventControl.MSuspendPos.Subscribe(OnSetSuspendPos);
        MEventControl.MEndPosChange.Subscribe(ChangeEndPos);
    }

    private void OnDestroy()
    {
        MEventControl.MShowAnswerRightEffet.Subscribe(ShowRightAnswerEffet).Release();
        MEventControl.MSuspendEffet.Subscribe(SuspendEffect).Release();
        MEventControl.MSuspendPos.Subscribe(OnSetSuspendPos).Release();
        MEventControl.MEndPosChange.Subscribe(ChangeEndPos).Release();
    }

    public void ChangeEndPos(GameObject endPosT)
    {
        endPos = endPosT;
    }

    private void OnSetSuspendPos(Vector3 obj)
    {
        _suspendPos = obj;
    }

    //挂起结算弹窗的请求效果
    public void SuspendEffect()
    {
        CreateParent();
        List<Transform> currencyObj = new List<Transform>();
        for (int i = 0; i < 1; i++)
        {
            currencyObj.Add(CreateCurrencyObj(false));
        }
        // The coin takes 1s to reach endPos while it shrinks to half over 0.9s and then fades over
        // 0.1s, so it vanishes about as it arrives; the fade callback restores full scale and
        // opacity for reuse.
        GameObject obj = currencyObj[0].gameObject;
        obj.transform.DOMove(endPos.transform.position, 1f).onComplete = () =>
        {
            endPos.transform.DOScale(1.2f, 0.3f).onComplete = () =>
            {
                endPos.transform.DOScale(1f, 0.3f);
            };
            obj.SetActive(false);
        };
        obj.transform.DOScale(0.5f, 0.9f).onComplete = () =>
        {
            obj.transform.GetComponent<UnityEngine.UI.Image>().DOFade(0f, 0.1f).onComplete = () =>
            {
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                obj.transform.GetComponent<UnityEngine.UI.Image>().color = new Color(255, 255, 255, 1);
            };
        };
        MAudioManager.GetInstance().PlaySound(5);
    }

    public void ShowRightAnswerEffet()
    {
        // Requests made while an effect runs are ignored, not queued.
        if (isPlaying)
            return;
        CreateParent();
        // Re-armed here because EffectTwo clears it once its spawn count is reached.
        whileCan = true;
        ani = StartCoroutine("EffectTwo");
        MAudioManager.GetInstance().PlaySound(5);
    }

    void CreateParent()
    {
        // Built on first use; later calls only re-activate it, since _BoombToCollectCurrency hides
        // it when done.
        if (parentG == null)
        {
            parentG = new GameObject("parentOfCurrency");
            parentOfCurrency = parentG.transform;
            parentOfCurrency.SetParent(transform);
            parentOfCurrency.position = startPos;
        }
        else
        {
            parentG.SetActive(true);
        }
    }

    Transform CreateCurrencyObj(bool eff = true)
    {
        GameObject obj = MPools.GetInstance().GetPooledObject("GoldExplosion");

        if (obj == null)
        {
            obj = Instantiate(prefab.gameObject);
        }
        obj.transform.SetParent(parentOfCurrency);
        obj.SetActive(true);
        // With eff true the coin is shaken and placed at world (0,0,100) for the burst; with false
        // it sits at the last MSuspendPos position.
        if (eff)
        {
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
            obj.transform.DOShakeScale(1f, 1f, 10, 90f, true);
            obj.transform.position = new Vector3(0f, 0f, 100f);
        }
        else
        {
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
            obj.transform.position = _suspendPos;
        }
        return obj.transform;
    }

    /// <summary>
    /// Spawns count coins, pauses 2*timeToStop, scatters them, pauses timeToStop, then flies them
    /// to 'to'. With timeToStop 0.2, timeToBoom 0.5 and timeToCollect 0.8, the coins land about
    /// 1.9s after the call.
    /// </summary>
    IEnumerator _BoombToCollectCurrency(int count, Vector3 to)
    {
        //create
        List<Transform> currencyObj = new List<Transform>();
        for (int i = 0; i < count; i++)
        {
            currencyObj.Add(CreateCurrencyObj());
        }

        yield return new WaitForSeconds(timeToStop * 2);

        yield return StartCoroutine(ExporeOut(currencyObj));

        yield return new WaitForSeconds(timeToStop);

        yield return StartCoroutine(FlyToPos(currencyObj, to));

        // Resets every child of the container, not just this run's coins, so pooled coins come
        // back at full size.
        for (int i = 0; i < parentG.transform.childCount; i++)
        {
            parentG.transform.GetChild(i).localScale = new Vector3(1f, 1f, 1f);
            parentG.transform.GetChild(i).gameObject.SetActive(false);
        }

        parentG.SetActive(false);
        // Cleared before the pulse, so a new effect may start while endPos is still animating.
        ani = null;

        endPos.transform.DOScale(1.2f, 0.3f).OnComplete(() =>
        {
            endPos.transform.DOScale(1f, 0.3f).onComplete = () =>
            {
                MEventControl.MShowAnswerRightEffetButtonCanTouch.BroadCastEvent(true);
            };
        });
    }

    IEnumerator InsRedPack(List<Transform> currencyObj)
    {
        List<Vector3> currencyObjTopos = new List<Vector3>();
        List<Vector3> currencyObjFrompos = new List<Vector3>();
        foreach (var item in currencyObj)
        {
            Vector3 pos = new Vector3(0, 0, 0);
            pos = pos * range + item.transform.position;
            currencyObjTopos.Add(pos);
            currencyObjFrompos.Add(item.transform.position);
        }
        for (int i = 0; i < currencyObj.Count; i++)
        {
            var from = currencyObjFrompos[i];
            Vector3 to = currencyObjTopos[i];
            to.x = Mathf.Clamp(to.x, -1.85f, 1.95f);
            currencyObj[i].transform.position = new Vector3(0, 0, 0);
        }
        yield return null;
    }

    /// <summary>
    /// Targets are random points within range of each coin, raised by 1 unit, with x clamped to
    /// [-1.85, 1.95]. Each frame lerps from the coin's current position with t = timer/timeToBoom,
    /// so the motion eases out; on the last frame t reaches 1 and the coin lands exactly on its
    /// target. A non-positive timeToBoom skips the loop.
    /// </summary>
    IEnumerator ExporeOut(List<Transform> currencyObj)
    {
        List<Vector3> toPos = new List<Vector3>();
        List<Vector3> fromPos = new List<Vector3>();
        foreach (var item in currencyObj)
        {
            Vector3 pos = Random.insideUnitCircle;
            pos = pos * range + item.transform.position;
            pos.y = pos.y + 1;
            toPos.Add(pos);
            fromPos.Add(item.transform.position);
        }
        float timer = 0;
        while (timer < timeToBoom)
        {
            timer += Time.deltaTime;
            for (int i = 0; i < currencyObj.Count; i++)
            {
                var from = fromPos[i];
                var to = toPos[i];
                to.x = Mathf.Clamp(to.x, -1.85f, 1.95f);
                currencyObj[i].transform.position = Vector3.Lerp(currencyObj[i].transform.position, to, timer / timeToBoom);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Unlike ExporeOut, this lerps from positions recorded at the start, so the flight is linear
    /// and ends exactly at 'to' once timer passes timeToCollect.
    /// </summary>
    IEnumerator FlyToPos(List<Transform> currencyObj, Vector3 to)
    {
        List<Vector3> fromPos = new List<Vector3>();
        foreach (var item in currencyObj)
        {
            fromPos.Add(item.transform.position);
        }
        float timer = 0;
        while (timer < timeToCollect)
        {
            timer += Time.deltaTime;
            for (int i = 0; i < currencyObj.Count; i++)
            {
                var from = fromPos[i];
                var item = currencyObj[i];
                var pos = Vector3.Lerp(from, to, timer / timeToCollect);
                item.transform.position = pos;
                item.DOScale(new Vector3(0.5f, 0.5f, 1f), timeToCollect);
            }

            yield return null;
        }
    }

    /// <summary>
    /// whileCan keeps EffectTwo spawning; insNumber counts spawns starting from -1.
    /// </summary>
    bool whileCan = true;
    float insNumber = -1;
    IEnumerator EffectTwo()
    {
        while (whileCan)
        {
            CreateCurrencyObjTwo();
            yield return new WaitForSeconds(0.05f);
            // Since insNumber is -1 before the first coin, it passes 20 after the 22nd spawn; at
            // 0.05s apart the spawning lasts about 1.1s. The counter and the left/right toggle are
            // reset for the next run.
            insNumber++;
            if (insNumber > 20)
            {
                insNumber = -1;
                whileCan = false;
                currentnode = 0;
            }
        }
        // Waits for the last 1s Bezier flight to finish; ani is cleared and the button re-enabled
        // only after the pulse of endPos completes.
        yield return new WaitForSeconds(1f);
        endPos.transform.DOScale(1.2f, 0.3f).OnComplete(() =>
        {
            endPos.transform.DOScale(1f, 0.3f).onComplete = () =>
            {
                StopCoroutine(ani);
                ani = null;
                MEventControl.MShowAnswerRightEffetButtonCanTouch.BroadCastEvent(true);
            };
        });
    }

    /// <summary>
    /// Alternates spawns between left and right offsets; 0 means the next coin goes left.
    /// </summary>
    int currentnode = 0;
    float aspectRatio = 0;
    //创建
    Vector3 _suspendPos = new Vector3(0, 0, 0);
    Transform CreateCurrencyObjTwo()
    {
        GameObject obj = MPools.GetInstance().GetPooledObject("GoldExplosion");

        if (obj == null)
        {
            obj = Instantiate(prefab.gameObject);
        }
        obj.transform.SetParent(parentOfCurrency);
        obj.SetActive(true);
        // Every coin starts at the container's position, which is startPos as it was when the
        // container was created.
        obj.transform.position = parentOfCurrency.transform.position;
        Vector3 pos;
        // Left offsets take x in [-1.7, -0.2] and right offsets x in [0.5, 2.3], with y in [-1,
        // 1]; with range 2 and a start of (0,0,0), the offset (-1, 0.5, 0) gives the bend point
        // (-2, 1, 0).
        if (currentnode == 0)
        {
            //左移动
            pos = new Vector3(Random.Range(-1.7f, -0.2f), Random.Range(-1f, 1f), 0);
            currentnode = 1;
        }
        else
        {
            pos = new Vector3(Random.Range(0.5f, 2.3f), Random.Range(-1f, 1f), 0);
            currentnode = 0;
        }
        pos = pos * range + obj.transform.position;
        // On narrow screens, only points beyond ±1.5*range are pulled into the fixed x bounds
        // [-1.85, 1.95].
        if (aspectRatio < 0.5f)
        {
            if (pos.x <= -1.5f * range || pos.x >= 1.5f * range)
            {
                pos.x = Mathf.Clamp(pos.x, -1.85f, 1.95f);
            }
        }

        // The path is computed once from endPos's current position, so moving endPos mid-flight
        // does not redirect coins already in the air.
        Vector3[] path = BezierUtils.GetBeizerList(obj.transform.position, pos, endPos.transform.position, 120);
        float angle = 0;
        // Coins bending right tilt by an int in [-90, -1] and coins bending left by one in [0,
        // 89], because the int overload of Random.Range excludes its maximum.
        if (pos.x > 0)
        {
            angle = Random.Range(-90, 0);
        }
        else
        {
            angle = Random.Range(0, 90);
        }
        // A 0.5s rotation, 0.4s shrink and 0.1s fade add up to the 1s flight, so the coin fades as
        // it lands; the last callback restores full scale and opacity for reuse.
        obj.transform.DORotate(new Vector3(0f, 0f, angle), 0.5f).onComplete = () =>
        {
            obj.transform.DOScale(new Vector3(0.5f, 0.5f, 1f), 0.4f).onComplete = () =>
            {
                obj.transform.GetComponent<UnityEngine.UI.Image>().DOFade(0f, 0.1f).onComplete = () =>
                {
                    obj.transform.localScale = new Vector3(1f, 1f, 1f);
                    obj.transform.GetComponent<UnityEngine.UI.Image>().color = new Color(255, 255, 255, 1);
                };
            };
        };
        // Hides the coin when its 1s flight ends.
        obj.transform.DOBezier(path, 1.0f).onComplete = () =>
        {
            obj.SetActive(false);
        };
        return obj.transform;
    }
}
