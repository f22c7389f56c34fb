/*
 * Shows a translucent blue box matching the sibling BoxCollider2D in the Scene view while the
 * editor is not playing, and removes itself once play starts. It also offers static 2D bounds
 * helpers: point containment, an overlap test, the centre of the overlap, and a weighted random
 * point inside the overlap drawn from Vector3WeightCategory rectangles.
 */
using UnityEngine;
using System.Collections.Generic;


[RequireComponent(typeof(BoxCollider2D))]
public class ShowRectangle : MonoBehaviour
{
    public enum ColliderType
    {
        Attack = 0, // 攻击范围
        Body = 1, // 碰撞范围
    }

    [Tooltip("碰撞类型")] public ShowRectangle.ColliderType collidertype = ShowRectangle.ColliderType.Attack;

    BoxCollider2D _boxCollider = null;
    void Start()
    {
        // Destroying the component in Start leaves the collider in place and removes this script
        // from running objects; the static helpers need no instance.
        Destroy(this);
    }

    Vector3 drawpos = new Vector3();
    float drawscalex = 0;
    float drawscaley = 0;

    /// <summary>
    /// Gizmos are drawn only in edit mode, and the collider lookup is cached after the first draw.
    /// </summary>
    void OnDrawGizmos()
    {
        if (Application.isPlaying == false)
        {
            if( _boxCollider==null)
                _boxCollider = GetComponent<BoxCollider2D>();
            CaculateBaseData();
            Gizmos.color = new Color(0.0f, 0.0f, 1.0f, 0.2f);
            Gizmos.DrawCube(drawpos, new Vector3(drawscalex, drawscaley, 0.1f));
        }
    }

    /// <summary>
    /// Multiplies localScale up the parent chain; e.g. a scale of 2 under a parent of 0.5 gives 1.
    /// Rotation is not taken into account.
    /// </summary>
    private float caculateratiox(Transform transform)
    {
        float result = transform.localScale.x;
        if (transform.parent != null)
        {
            result *= caculateratiox(transform.parent);
        }
        return result;
    }
    private float caculateratioy(Transform transform)
    {
        float result = transform.localScale.y;
        if (transform.parent != null)
        {
            result *= caculateratioy(transform.parent);
        }
        return result;
    }
    /// <summary>
    /// The position goes through the full transform, while the size uses only the product of
    /// scales.
    /// </summary>
    private void CaculateBaseData()
    {
        drawpos = transform.TransformPoint(_boxCollider.center);
        float ratiox = caculateratiox(transform);
        float ratioy = caculateratioy(transform);
        drawscalex = _boxCollider.size.x * ratiox;
        drawscaley = _boxCollider.size.y * ratioy;
    }


    /// <summary>
    /// 是否在一个形状内
    /// </summary>
    public static bool IsInBounds(Bounds bound, Vector3 point)
    {
        return bound.Contains(point);
    } 

    /// <summary>
    /// 是否互相重叠
    /// </summary>
    public static bool IsIntersects(Bounds bound1, Bounds bound2)
    {
        // Touching edges count as overlap, and z is ignored.
        return bound1.min.x <= bound2.max.x && bound1.max.x >= bound2.min.x && bound1.min.y <= bound2.max.y && bound1.max.y >= bound2.min.y;
    }

    /// <summary>
    /// 获取两个物体的碰撞点
    /// </summary>
    public static Vector3 GetHitPoint(Bounds bound1, Bounds bound2)
    {
        // The overlap lies between the larger minima and the smaller maxima; for x ranges 0..4 and
        // 2..6 it is 2..4, with centre 3.
        var xmin = Mathf.Max(bound1.min.x, bound2.min.x);
        var ymin = Mathf.Max(bound1.min.y, bound2.min.y);
        var xmax = Mathf.Min(bound1.max.x, bound2.max.x);
        var ymax = Mathf.Min(bound1.max.y, bound2.max.y);
        return new Vector3(xmin + (xmax - xmin) / 2, ymin + (ymax - ymin) / 2,0);
    }

    public static Vector3 GetRandomWeightPos( Bounds bound1, Bounds bound2, int weight1, int weight2, int weight3, int weight4)
    {
        var xmin = Mathf.Max(bound1.min.x, bound2.min.x);
        var ymin = Mathf.Max(bound1.min.y, bound2.min.y);
        var xmax = Mathf.Min(bound1.max.x, bound2.max.x);
        var ymax = Mathf.Min(bound1.max.y, bound2.max.y);
        // These are the half extents of the overlap, used to size the four nested rectangles.
        float xBan = (xmax - xmin) / 2; 
        float yBan = (ymax - ymin) / 2;
        Vector3 centerPos = new Vector3(xmin + xBan, ymin + yBan, 0);

        List<Vector3WeightCategory> vector3WeightCategorys = new List<Vector3WeightCategory>();
        // Each rectangle is centred on the overlap and scaled to 0.25, 0.5, 0.75 and 1 of it.
        // Inner rectangles lie inside outer ones, so a point drawn from an outer one can still
        // land near the centre.
        Vector3WeightCategory _vector3WeightCategory1 = new Vector3WeightCategory(centerPos, xBan, yBan, 0.25f, weight1);
        Vector3WeightCategory _vector3WeightCategory2 = new Vector3WeightCategory(centerPos, xBan, yBan, 0.5f, weight2);
        Vector3WeightCategory _vector3WeightCategory3 = new Vector3WeightCategory(centerPos, xBan, yBan, 0.75f, weight3);
        Vector3WeightCategory _vector3WeightCategory4 = new Vector3WeightCategory(centerPos, xBan, yBan, 1, weight4);
        vector3WeightCategorys.Add(_vector3WeightCategory1);
        vector3WeightCategorys.Add(_vector3WeightCategory2);
        vector3WeightCategorys.Add(_vector3WeightCategory3);
        vector3WeightCategorys.Add(_vector3WeightCategory4);

        int weightRes = 0;
        Vector3 posRes = centerPos;
        foreach (var item in vector3WeightCategorys)
        {
            weightRes += item.GetWeight();
        }
        if (weightRes < 0)
        {
            return centerPos;
        }
        // Integer Random.Range excludes the maximum, so with weights 1,1,2,0 the draw is 0..3: 0
        // picks the first rectangle, 1 the second, 2 or 3 the third, and the zero-weight fourth is
        // never chosen. If all weights are 0, no rectangle matches and the centre is returned.
        int randomDistance = Random.Range(0, weightRes);
        int curWight = 0;
        foreach (var item in vector3WeightCategorys)
        {
            if (curWight <= randomDistance && randomDistance < (curWight + item.GetWeight()))
            {
                posRes = item.GetPos();
                break;
            }
            else
            {
                curWight += item.GetWeight();
            }
        }
        return posRes;
    }
}

/// <summary>
/// An axis-aligned rectangle around a centre, with its half size scaled by percentvalue, plus an
/// integer weight used for selection.
/// </summary>
public class Vector3WeightCategory
{
    float min_x;
    float max_x;
    float min_y;
    float max_y;
    int weight;

    public Vector3WeightCategory(Vector3 center, float halfsizex, float halfsizey, float percentvalue, int weight)
    {
        min_x = center.x - halfsizex * percentvalue;
        max_x = center.x + halfsizex * percentvalue;
        min_y = center.y - halfsizey * percentvalue;
        max_y = center.y + halfsizey * percentvalue;
        this.weight = weight;
    }

    public Vector3 GetPos()
    {
        // Float Random.Range includes both ends, so points on the rectangle border are possible.
        return new Vector3(Random.Range(min_x, max_x), Random.Range(min_y, max_y),0);
    }
    public int GetWeight()
    {
        return weight;
    }
}
