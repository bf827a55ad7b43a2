/*
 * Lets a UI panel be dragged, and zoomed by two-finger pinch on Android or by the mouse wheel
 * elsewhere, while keeping it inside bounds. Each move or zoom first recomputes
 * minX/maxX/minY/maxY, then clamps the new position through a DragRangeLimit overload.
 * SetDragRange and the one-argument overload work in world or screen positions. SetDragRangeTWo
 * and the camera overload work in the parent's local space and are used when the canvas is
 * ScreenSpaceCamera. OnBeginDrag stores a pointer-to-panel offset that OnDrag reuses. Awake caches
 * the panel, the render mode and the platform string that all later handling branches on.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// The EventSystem calls OnBeginDrag and OnDrag through these interfaces while a pointer drags this
/// object's graphic. Only transform.localScale.x is read when computing bounds, so the same factor
/// is applied to both axes.
/// </summary>
public class DragBg : MonoBehaviour,IDragHandler, IBeginDragHandler
{
    /// <summary>
    /// World-space vector from the pointer's hit point to the panel position. It is set in
    /// OnBeginDrag and added to every dragged pointer position, and it is zero until the first drag
    /// begins.
    /// </summary>
    private Vector3 offset = Vector3.zero;

    /// <summary>
    /// Update moves this image to the latest single touch or mouse click. It is dereferenced there
    /// without a null check, so it has to be assigned.
    /// </summary>
    [Tooltip("预留的触摸粒子效果")]
    [SerializeField]
    public Image iiiii;
    /// <summary>
    /// UI节点
    /// </summary>
    [Header("UI节点")] 
    private RectTransform panelRectTransform;
    /// <summary>
    /// 限制节点 
    /// </summary> 
    [Tooltip("可以为空的限制节点")]
    public RectTransform container;
    /// <summary>
    /// 画布类型
    /// </summary>
    [Tooltip("获取Canvas")]
    public Canvas mCanvas;
    /// <summary>
    /// Cached once in Awake from mCanvas, so mCanvas must be set before Awake and later render-mode
    /// changes are not seen. ScreenSpaceCamera selects the parent-local path, and every other mode
    /// uses the world/screen path.
    /// </summary>
    private RenderMode mCanvasRender;

    // Drag Data  
    // 边界距离0偏移  
    private float minX, maxX, minY, maxY;

    // 触摸点和中心点  
    private Vector2 _start1;
    private Vector2 _start2;
    // 记录触摸点缩放  
    private Vector2 _touchScale;
    // 记录手指长度  
    private float _touchLength;
    /// <summary>
    /// Touch count seen in the previous Android frame. When it was not 2, Update treats the current
    /// two-finger frame as the start of a pinch and records a new baseline.
    /// </summary>
    private int _priorInputCount;

    //双指缩放系数
    private float wheelSpeed = 0.01f;
    private bool isTwoTouch = false;
    private Vector3 firstTouch;
    private Vector3 secondTouch;

    private float twoTouchDistance;

    /// <summary>
    /// Finger distance from the previous SuoFang frame. Each frame's scale change is the growth
    /// since then, divided by 100.
    /// </summary>
    private float lastDistance;
    /// <summary>
    /// Holds Application.platform as text. Update compares it with "Android" to choose touch input
    /// over mouse input, so the editor and desktop builds take the mouse branch.
    /// </summary>
    private string PlatForm = "";
    #region 拖拽代码
    /// <summary>
    /// Projects the press point onto the panel's plane. If the projection fails, offset keeps
    /// whatever value it had before.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(panelRectTransform, eventData.position, eventData.enterEventCamera,  out globalMousePos))
        {
            // Example: panel at (500,300) and pointer hit at (450,320) give offset (50,-20).
            // Dragging the pointer to (600,320) then places the panel at (650,300), so it does not
            // jump to the finger.
            offset = panelRectTransform.position - globalMousePos;
        }
    }

    /// <summary>
    /// Drag events are ignored while two or more fingers are down, so during a pinch only Update
    /// changes the panel.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (Input.touchCount < 2)
        {
            Vector3 globalMousePos;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(panelRectTransform, eventData.position, eventData.pressEventCamera, out globalMousePos))
            {
                // On a camera canvas the target world point is turned back into a screen point.
                // DragRangeLimit then maps it into the parent's local rect and clamps it, which is
                // why the result goes to localPosition rather than position.
                if (mCanvasRender == RenderMode.ScreenSpaceCamera)
                {
                    SetDragRangeTWo();
                    panelRectTransform.localPosition = DragRangeLimit(RectTransformUtility.WorldToScreenPoint(eventData.pressEventCamera, globalMousePos + offset), eventData.pressEventCamera);
                }
                else
                {
                    // Other render modes clamp the world position directly against bounds from
                    // SetDragRange.
                    SetDragRange();
                    panelRectTransform.position = DragRangeLimit(globalMousePos + offset);
                }
            }
        }
    }

    #region 有限制条件缩放
    /// <summary>
    /// Sets the range the panel's pivot may occupy. Each edge of the container rect, or of the
    /// screen when there is no container, is pulled inward by the part of the scaled panel on that
    /// side of its pivot. When the scaled panel is larger than the screen on an axis, the excess
    /// widens the range on both sides so the overflow can be panned into view.
    /// </summary>
    private void SetDragRange()
    {
        if (container)
        {
            // These stay 0 while the scaled panel fits the screen on that axis, so the bounds only
            // shrink inward.
            float widthOffset = 0;
            float hightOffset = 0;
            float scale = transform.localScale.x;

            if (panelRectTransform.rect.width * scale > Screen.width)
            {
                widthOffset = panelRectTransform.rect.width * scale - Screen.width;
            }

            if (panelRectTransform.rect.height * scale > Screen.height)
            {
                hightOffset = panelRectTransform.rect.height * scale - Screen.height;
            }
            // PCScale * width /2  
            minX = container.position.x - container.pivot.x * container.rect.width  //pivot表面子物体X方向上中心点占父物体的百分点，width父物体的宽度
                + panelRectTransform.rect.width * scale * panelRectTransform.pivot.x - widthOffset; //panelRectTransform为覆盖后物体

            maxX = container.position.x + (1 - container.pivot.x) * container.rect.width  //pivot表面子物体X方向上中心点占父物体的百分点，width父物体的宽度
                - panelRectTransform.rect.width * scale * (1 - panelRectTransform.pivot.x) + widthOffset; //panelRectTransform为覆盖后物体

            minY = container.position.y - container.pivot.y * container.rect.height  //pivot表面子物体Y方向上中心点占父物体的百分点，height父物体的高度
                + panelRectTransform.rect.height * scale * panelRectTransform.pivot.y - hightOffset; //panelRectTransform为覆盖后物体

            maxY = container.position.y + (1 - container.pivot.y) * container.rect.height  //pivot表面子物体Y方向上中心点占父物体的百分点，height父物体的高度
                - panelRectTransform.rect.height * scale * (1 - panelRectTransform.pivot.y) + hightOffset; ; //panelRectTransform为覆盖后物体
        }
        else
        { 
            var scale = transform.localScale.x;

            float scaleWidthOffset = 0;
            float scaleHeightOffset = 0;

            if ((panelRectTransform.rect.width * scale) > Screen.width)
            {
                scaleWidthOffset = panelRectTransform.rect.width * scale - Screen.width;
            }

            if ((panelRectTransform.rect.height * scale) > Screen.height)
            {
                scaleHeightOffset = panelRectTransform.rect.height * scale - Screen.height;
            }

            // Example without a container: width 1000 at scale 1.2 is 1200, and on a 1080-wide
            // screen the excess is 120. With pivot 0.5, minX = 600 - 120 = 480 and maxX = 1080 -
            // 600 + 120 = 600.
            minX = (panelRectTransform.rect.width) * scale * (panelRectTransform.pivot.x) - scaleWidthOffset;
            maxX = Screen.width - (panelRectTransform.rect.width) * scale * (1.0f - panelRectTransform.pivot.x) + scaleWidthOffset;

            minY = panelRectTransform.rect.height * scale * panelRectTransform.pivot.y - scaleHeightOffset;
            maxY = Screen.height - (panelRectTransform.rect.height) * scale * (1.0f - panelRectTransform.pivot.y) + scaleHeightOffset; 
        }
    }


    /// <summary>
    /// Same bounds as SetDragRange, but for a camera canvas: without a container the range is
    /// centred on zero to match parent local coordinates.
    /// </summary>
    private void SetDragRangeTWo()
    {
        if (container)
        {
            float scaleWidthOffset = 0;
            float scaleHeightOffset = 0;
            float scale = transform.localScale.x;

            if ((panelRectTransform.rect.width * scale) > Screen.width)
            {
                scaleWidthOffset = panelRectTransform.rect.width * scale - Screen.width;
            }

            if ((panelRectTransform.rect.height * scale) > Screen.height)
            {
                scaleHeightOffset = panelRectTransform.rect.height * scale - Screen.height;
            }
            // PCScale * width /2  
            minX = container.position.x - container.pivot.x * container.rect.width  //pivot表面子物体X方向上中心点占父物体的百分点，width父物体的宽度
                + panelRectTransform.rect.width * scale * panelRectTransform.pivot.x - scaleWidthOffset; //panelRectTransform为覆盖后物体

            maxX = container.position.x + (1 - container.pivot.x) * container.rect.width  //pivot表面子物体X方向上中心点占父物体的百分点，width父物体的宽度
                - panelRectTransform.rect.width * scale * (1 - panelRectTransform.pivot.x) + scaleWidthOffset; //panelRectTransform为覆盖后物体

            minY = container.position.y - container.pivot.y * container.rect.height  //pivot表面子物体Y方向上中心点占父物体的百分点，height父物体的高度
                + panelRectTransform.rect.height * scale * panelRectTransform.pivot.y - scaleHeightOffset; //panelRectTransform为覆盖后物体

            maxY = container.position.y + (1 - container.pivot.y) * container.rect.height  //pivot表面子物体Y方向上中心点占父物体的百分点，height父物体的高度
                - panelRectTransform.rect.height * scale * (1 - panelRectTransform.pivot.y) + scaleHeightOffset; ; //panelRectTransform为覆盖后物体
        }
        else
        {
            var scale = transform.localScale.x;
            float scaleWidthOffset = 0;
            float scaleHeightOffset = 0;
            if ((panelRectTransform.rect.width * scale) > Screen.width)
            {
                scaleWidthOffset = panelRectTransform.rect.width * scale - Screen.width;
            }

            if ((panelRectTransform.rect.height * scale) > Screen.height)
            {
                scaleHeightOffset = panelRectTransform.rect.height * scale - Screen.height;
            }

            // Parent-local space has its origin at the centre here, so the screen half-extents
            // replace 0 and Screen.width. Example: 1200 scaled width on a 1080 screen with pivot
            // 0.5 gives minX = -540 + 600 - 120 = -60 and maxX = 540 - (600 - 120) = 60.
            minX = -Screen.width * 0.5f + panelRectTransform.rect.width * scale * panelRectTransform.pivot.x - scaleWidthOffset;
            maxX = Screen.width * 0.5f - ((panelRectTransform.rect.width) * scale * (1.0f - panelRectTransform.pivot.x) - scaleWidthOffset);

            minY = -Screen.height * 0.5f + panelRectTransform.rect.height * scale * panelRectTransform.pivot.y - scaleHeightOffset;
            maxY = Screen.height * 0.5f - ((panelRectTransform.rect.height) * scale * (1.0f - panelRectTransform.pivot.y) - scaleHeightOffset); 
        }
    }

    #endregion

    #region 判断触摸点是否在拖拽范围内  
    /// <summary>
    /// Clamps each axis on its own into the bounds last set by SetDragRange. The z value passes
    /// through unchanged, so SetDragRange must run first each time.
    /// </summary>
    private Vector3 DragRangeLimit(Vector3 pos)
    {
        pos.x = Mathf.Clamp(pos.x, minX, maxX);
        pos.y = Mathf.Clamp(pos.y, minY, maxY);

        return pos;
    }

    /// <summary>
    /// Takes a screen point, converts it into the parent RectTransform's local space with camera c,
    /// and clamps the result against bounds from SetDragRangeTWo. The returned value is meant for
    /// localPosition. The c ? c : null form relies on Unity's object bool check, so a destroyed
    /// camera is passed on as a real null.
    /// </summary>
    private Vector3 DragRangeLimit(Vector3 pos, Camera c = null)
    {
        Vector2 localPoint;
        // Callers pass Vector2 screen points, which widen to a Vector3 with z = 0, so the returned
        // pos has z = 0.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform.parent as RectTransform, pos, c ? c : null, out localPoint))
        {
            pos.x = Mathf.Clamp(localPoint.x, minX, maxX);
            pos.y = Mathf.Clamp(localPoint.y, minY, maxY);
          
            if (localPoint.x != pos.x && localPoint.y != pos.y)
            {
                if (localPoint.x - pos.x >= pos.x)
                {
                    if (localPoint.x > 0)
                    {
                        pos.x = maxX;
                    }
                    else
                    { 
                        pos.x = minX;
                    }
                }

            }
            return pos;
        }
        else
        {
            return transform.parent.TransformPoint(pos);
        }
    }
    #endregion

    #region 转化屏幕坐标到物体坐标
    /// <summary>
    /// Converts a screen point into rT's local space, always using Camera.main as the camera,
    /// whatever mCanvas.worldCamera is.
    /// </summary>
    private Vector2 ScreenToAnchorPosition(Vector2 pos, RectTransform rT)
    {
        Vector2 localPoint; 
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rT, pos, Camera.main,  out localPoint);
        return localPoint;
    }

    #endregion  

    //双指缩放
    private void SuoFang()
    {
        // The second finger's Began phase stores the baseline distance. On each later call while
        // isTwoTouch is set, the scale grows by the change in distance divided by 100, is clamped,
        // and the panel is re-clamped. Example: fingers moving from 300 to 350 apart add 0.5, so a
        // scale of 1.0 becomes 1.5 and is then clamped to 1.2.
        if (Input.touchCount > 1)
        {
            //第二触摸手指开始触摸屏幕  
            if (Input.GetTouch(1).phase == TouchPhase.Began)
            {
                isTwoTouch = true;
                firstTouch = Input.touches[0].position;
                secondTouch = Input.touches[1].position;
                //得到初始值  
                lastDistance = Vector2.Distance(firstTouch, secondTouch);
            }
            if (isTwoTouch)
            {
                firstTouch = Input.touches[0].position;
                secondTouch = Input.touches[1].position;
                //得到结束值  
                twoTouchDistance = Vector2.Distance(firstTouch, secondTouch);

                Vector3 scale = new Vector3(transform.localScale.x, transform.localScale.y, 1);

                //Xvalue用来代表缩放的值  
                float Xvalue = (twoTouchDistance - lastDistance) / 100f;

                //newScale用来代表未来缩放的值  
                Vector3 newScale = new Vector3(Xvalue, Xvalue, 0);
                transform.localScale = scale + newScale; 

                // Keeps x and y within 0.8–1.2 and forces z to 1.
                transform.localScale = new Vector3(Mathf.Clamp(transform.localScale.x, 0.8f, 1.2f), Mathf.Clamp(transform.localScale.y, 0.8f, 1.2f), 1);
                SetDragRange();
                panelRectTransform.position = DragRangeLimit(panelRectTransform.position);
                //把这一次的距离赋给初始值  
                lastDistance = twoTouchDistance;
            }
            // Lifting the second finger ends the pinch, and another Began phase is needed before
            // scaling resumes.
            if (Input.GetTouch(1).phase == TouchPhase.Ended)
            {
                //让计数器和两个缓存值归0  
                isTwoTouch = false;
                firstTouch = Vector3.zero;
                secondTouch = Vector3.zero;
            }

        }

    }

    #endregion 缩放结束


    private void Awake()
    {
        panelRectTransform = transform as RectTransform;
        mCanvasRender = mCanvas.renderMode;
        PlatForm = Application.platform.ToString();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Touch input applies only on Android; every other platform uses the mouse and wheel
        // branch below.
        if (PlatForm == "Android")
        {
            int nCount = Input.touchCount;

            // OneFinger  
            if (nCount == 1)
            {
                float mouseX = Input.GetTouch(0).position.x;
                float mouseY = Input.GetTouch(0).position.y;
                // On a camera canvas the image is placed in canvas-local space from
                // Input.mousePosition. The other modes use the first touch's coordinates instead.
                if (mCanvasRender == RenderMode.ScreenSpaceCamera)
                {
                    Vector3 m = Input.mousePosition;
                    iiiii.transform.localPosition =  ScreenToAnchorPosition(new Vector2(m.x, m.y), mCanvas.transform as RectTransform);

                }
                else
                {
                    // The Vector2 assignment drops the world z before the point is converted back
                    // to screen coordinates. That screen result is then assigned as a world
                    // position.
                    Vector2 _point = Camera.main.ScreenToWorldPoint(new Vector2(mouseX, mouseY));
                    iiiii.transform.position = Camera.main.WorldToScreenPoint(_point);
                }
            }
            // TwoFinger  
            if (nCount == 2)
            {

                Touch t1 = Input.GetTouch(0);
                Touch t2 = Input.GetTouch(1);
                Vector2 pos1 = t1.position;
                Vector2 pos2 = t2.position;
                // 转换触摸点到panelRectTransform局部坐标  
                _start1 = ScreenToAnchorPosition(pos1, panelRectTransform);
                _start2 = ScreenToAnchorPosition(pos2, panelRectTransform);

                // A different count last frame marks the start of a pinch. The current scale and
                // finger distance become the baseline, and later frames scale by the ratio of
                // distances.
                if (_priorInputCount != 2)
                {
                    // 记录目前触摸点缩放  
                    _touchScale = panelRectTransform.localScale;
                    // 记录两指距离  
                    _touchLength = Vector2.Distance(pos1, pos2);
                }

                

                // Example: baseline scale 1.0 at 200 px apart. At 240 px this gives 240 * 1.0 /
                // 200 = 1.2, while 300 px gives 1.5 and is clamped to 1.2.
                float currentLength = Vector2.Distance(pos1, pos2) * _touchScale.x / _touchLength;
                currentLength = Mathf.Clamp(currentLength, 0.8f, 1.2f);  

                // Scale  
                panelRectTransform.localScale = new Vector3(currentLength, currentLength, 1);  
                if (mCanvasRender == RenderMode.ScreenSpaceCamera)
                {
                    SetDragRangeTWo();
                    // Re-clamps the current position using the canvas's worldCamera, so zooming
                    // cannot leave the panel outside the new, scale-dependent bounds.
                    panelRectTransform.localPosition = DragRangeLimit(RectTransformUtility.WorldToScreenPoint(mCanvas.worldCamera, panelRectTransform.position), mCanvas.worldCamera);
                }
                else
                {
                    SetDragRange();
                    panelRectTransform.position = DragRangeLimit(panelRectTransform.position);
                }

            }

            // 记录触控手指数  
            _priorInputCount = Input.touchCount;
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (mCanvasRender == RenderMode.ScreenSpaceCamera)
                {
                    Vector3 m = Input.mousePosition;
                    iiiii.transform.localPosition = ScreenToAnchorPosition(new Vector2(m.x, m.y), mCanvas.transform as RectTransform);

                }
                else
                {
                    Vector3 pos = Input.mousePosition;
                    Vector3 _point = Camera.main.ScreenToWorldPoint(pos);
                    // Moves the image late in its parent's child order so it draws over siblings
                    // with lower indices.
                    iiiii.transform.SetSiblingIndex(99);
                    iiiii.transform.position = Camera.main.WorldToScreenPoint(_point);
                }

            }

            Input.GetAxis("Mouse ScrollWheel");

            // Scrolling up adds mouseScrollDelta.y * wheelSpeed to all three scale axes and caps
            // the result at 1.2. For example, a delta of 1 with wheelSpeed 0.01 adds 0.01.
            if (Input.GetAxis("Mouse ScrollWheel") > 0.0f)
            {
                transform.localScale += new Vector3(Input.mouseScrollDelta.y * wheelSpeed, Input.mouseScrollDelta.y * wheelSpeed, Input.mouseScrollDelta.y * wheelSpeed);
                if (transform.localScale.x >= 1.2)
                {
                    transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                }
                if (mCanvasRender == RenderMode.ScreenSpaceCamera)
                {
                    SetDragRangeTWo();
                    panelRectTransform.localPosition = DragRangeLimit(RectTransformUtility.WorldToScreenPoint(mCanvas.worldCamera, panelRectTransform.position), mCanvas.worldCamera);
                }
                else
                {
                    SetDragRange();
                    panelRectTransform.position = DragRangeLimit(panelRectTransform.position);
                }

            }
            else if (Input.GetAxis("Mouse ScrollWheel") < 0.0f)
            {
                // When scrolling down the delta is negative, so the same expression shrinks the
                // panel, with a floor of 0.8 on every axis.
                transform.localScale += new Vector3(Input.mouseScrollDelta.y * wheelSpeed, Input.mouseScrollDelta.y * wheelSpeed, Input.mouseScrollDelta.y * wheelSpeed);
                if (transform.localScale.x <= 0.8)
                {
                    transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                }

                if (mCanvasRender == RenderMode.ScreenSpaceCamera)
                {
                    SetDragRangeTWo();
                    panelRectTransform.localPosition = DragRangeLimit(RectTransformUtility.WorldToScreenPoint(mCanvas.worldCamera, panelRectTransform.position), mCanvas.worldCamera);
                }
                else
                {
                    SetDragRange();
                    panelRectTransform.position = DragRangeLimit(panelRectTransform.position);
                }

            }
        }

    }
}
