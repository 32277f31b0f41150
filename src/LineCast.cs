/*
 * Finds a free slot, meaning a Circle without a child, for a coloured circle. NearestCircle walks
 * rows from index 0 and tries the two slots with the lowest CostTo in each row. StartLineCast
 * casts two lines parallel to the path from f to t, one on each side, against the mask. It then
 * picks the free slot farthest from t.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LineCast
{
    private LayerMask _mask;

    public LineCast(LayerMask mask)
    {
        this._mask = mask;
    }

    public Circle NearestCircle(CircleColor toCircle, List<List<Circle>> list)
    {
        Circle nearest = null;

        int rows = toCircle.Row;
        // A negative Row searches every row. Otherwise only the rows before it are searched; Row 2
        // searches rows 0 and 1.
        int toRows = rows >= 0 ? rows : list.Count;

        System.Func<List<Circle>, Circle> firstEmpty = (circles) =>
        {
            foreach (Circle circle in circles)
            {
                if (circle.hasChild)
                {
                    continue;
                }
                else
                {
                    return circle;
                }
            }

            return null;
        };

        for (int r = 0; r < toRows && nearest == null; r++)
        {
            // GetRange clamps to the row size, so a one-slot row tries one slot and an empty row
            // yields null.
            nearest = firstEmpty(list[r].OrderBy(c => c.CostTo(toCircle.transform)).ToList().GetRange(0, Mathf.Min(list[r].Count, 2)));
        }

        return nearest;

    }

    public Circle StartLineCast(Transform f, Transform t)
    {

        List<Circle> circles = GetCollidingCircles(f, t);
        Circle circleOver = null;
        
        if (circles == null || circles.Count == 0)
        {
            return circleOver;
        }

        circles = SortedCircles(circles, t);

        foreach (Circle c in circles)
        {
            if (!c.hasChild)
            {
                circleOver = c;
                break;
            }
        }
        

        return circleOver;
    }

    private List<Circle> GetCollidingCircles(Transform f, Transform t)
    {
        List<Circle> circles = new List<Circle>();

        // Uses a sideways offset 0.4 long. For f directly right of t, dir is (1, 0), the angle is
        // 0 and the offset is (0, 0.4), so the lines run 0.4 above and below the path.
        Vector3 offset = DefineOffset(f, t, .4f);

        // Only i = -1 and i = 1 run, which gives the two side lines and no centre line.
        for (int i = -1; i <= 1; i++)
        {
            if (i == 0)
            {
                continue;
            }

            Vector3 _from = f.position + offset * i;
            Vector3 _to = t.position + offset * i;

            // Shows each cast in the editor's scene view for 20 seconds.
            Debug.DrawLine(_from, _to, Color.red,20f);

            circles.AddRange(LinecastAll(_from, _to, this._mask.value));
            
        }

        // Distinct drops slots hit by both lines.
        return circles.Distinct().ToList();
    }

    private Vector3 DefineOffset(Transform f, Transform t, float length)
    {
        Vector2 dir = f.position - t.position;
        float angle = Mathf.Atan2(dir.y, dir.x);
        return length * new Vector3(Mathf.Sin(-1 * angle), Mathf.Cos(angle));
    }

    private List<Circle> SortedCircles(List<Circle> circles, Transform t)
    {
        // Farthest from t comes first, so StartLineCast prefers the free slot nearest f.
        return circles.OrderByDescending(o => Vector2.Distance(o.transform.position, t.position)).ToList();
    }

    private List<Circle> LinecastAll(Vector2 start, Vector2 end, int layerMask)
    {
        RaycastHit2D[] hits = Physics2D.LinecastAll(start, end, layerMask);

        // Each hit collider is mapped to its Circle component.
        List<Circle> col =  hits.Select(x => x.collider.gameObject.GetComponent<Circle>()).ToList();
        return col;
    }
}
