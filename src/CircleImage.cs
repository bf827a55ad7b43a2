/*
 * Replaces Image's quad with a filled circle built as a triangle fan. The fan has a centre vertex
 * plus 101 rim vertices, and the last rim vertex lands at 2π on top of the first to close the
 * circle.
 */
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;

public class CircleImage : Image
{
    int segmentCount = 0;
    int circleVertexCount = 0;

    protected override void OnPopulateMesh(VertexHelper vertexHelper)
    {
        segmentCount = 100;
        circleVertexCount = segmentCount + 2;
        vertexHelper.Clear();
        float w = rectTransform.rect.width;
        float h = rectTransform.rect.height;
        Vector4 v = overrideSprite != null ? DataUtility.GetOuterUV(overrideSprite) : Vector4.zero;

        float uvCenterX = (v.x + v.z) * 0.5f;
        float uvCenterY = (v.y + v.w) * 0.5f;
        // UVs map rim offsets, divided by the rect size, into the sprite's outer UV rectangle, so
        // the circle is cut from a sprite stretched over the whole rect. For a 200x100 rect, r is
        // 50 and the circle spans half the sprite's width and its full height. Without a sprite,
        // every UV is zero.
        float uvScaleX = (v.z - v.x) / w;
        float uvScaleY = (v.w - v.y) / h;

        float angleStep = 2 * Mathf.PI / segmentCount;
        // The circle is centred in the rect and fits its shorter side, whatever the pivot.
        float r = Mathf.Min(w, h) * 0.5f;

        UIVertex vertex = new UIVertex();
        vertex.position = rectTransform.rect.center;
        vertex.color = color;
        vertex.uv0 = new Vector2(uvCenterX, uvCenterY);
        vertexHelper.AddVert(vertex);

        float degree = 0;
        for (int i = 0; i < circleVertexCount - 1; i++)
        {
            UIVertex circleVertex = new UIVertex();
            float x = Mathf.Cos(degree) * r;
            float y = Mathf.Sin(degree) * r;
            circleVertex.position = new Vector2(vertex.position.x + x, vertex.position.y + y);
            circleVertex.color = color;
            circleVertex.uv0 = new Vector2(x * uvScaleX + uvCenterX, y * uvScaleY + uvCenterY);
            vertexHelper.AddVert(circleVertex);
            degree += angleStep;
        }

        // Triangles (i, 0, i+1) for i = 1 to 100 join each pair of rim vertices to the centre.
        for (int i = 1; i < circleVertexCount - 1; i++)
        {
            vertexHelper.AddTriangle(i, 0, i + 1);
        }

    }




}
