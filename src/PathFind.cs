/*
 * Flood-fills over slot neighbours from a start circle. It collects every connected circle that
 * carries the same number, excluding the start itself. FindMatchPath returns a MatchPath only when
 * at least two such circles exist, meaning three or more in the group including the start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PathFind
{

    public PathFind() { }

    public MatchPath FindMatchPath(CircleColor path)
    {
        if (path == null)
        {
            return null;
        }

        List<CircleColor> similarNeighbors = new List<CircleColor>();
        List<CircleColor> openPath = new List<CircleColor>();
        List<CircleColor> closePath = new List<CircleColor>();
        openPath.Add(path);

        while (openPath.Count > 0)
        {
            // Takes from the front of the queue; circles already in closePath are skipped. Union
            // keeps both lists free of duplicates.
            CircleColor color = openPath[0];
            if (!closePath.Contains(color))
            {
                closePath.Add(color);
                similarNeighbors = similarNeighbors.Union(FindSimilarNeighbors(color, path)).ToList();
                openPath = openPath.Union(similarNeighbors).ToList();
            }

            openPath.Remove(color);
        }

        // For example, a start joined to two same-numbered circles gives a count of 2 and a match;
        // a start with one gives null.
        return similarNeighbors.Count > 1 ? new MatchPath(path, similarNeighbors) : null;
    }

    public List<CircleColor> FindSimilarNeighbors(CircleColor curr, CircleColor except)
    {
        // Needs curr to be parented under a Circle. Empty neighbour slots yield null children and
        // are filtered out.
        List<Circle> neighbors = curr.transform.parent.gameObject.GetComponent<Circle>().neighbors;

        return neighbors.Select(i => i.GetChild()).Where(i => i != null && i.number == curr.number && i != except).ToList();
    }
}

public class MatchPath
{
    public CircleColor startPath;
    public List<CircleColor> path;
    private int _number;

    public MatchPath(CircleColor startPath, List<CircleColor> path)
    {
        this.startPath = startPath;
        this.path = new List<CircleColor>(path);
    }

    /// <summary>
    /// The number comes from the start circle, and count excludes it.
    /// </summary>
    public int number
    {
        get
        {
            return this.startPath.number;
        }
    }

    public int count
    {
        get
        {
            return path.Count;
        }
    }

    public bool empty
    {
        get
        {
            return count == 0;
        }
    }

}
