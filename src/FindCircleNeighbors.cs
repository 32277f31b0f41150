/*
 * Links the slots of concentric rings into a neighbour graph. Each slot is joined to neighbouring
 * slots in the next ring out and to its two neighbours in its own ring, and every link is added in
 * both directions.
 */
using System.Collections.Generic;
using UnityEngine;

public class FindCircleNeighbors : MonoBehaviour
{
    public void FindNeighbors(List<List<Circle>> circleList)
    {
        if (circleList.Count <= 1)
            return;
        FindZigzagNeighbors(circleList);
        FindNearestNeighbors(circleList);
    }

    private void FindZigzagNeighbors(List<List<Circle>> circleList)
    {
        for (int i = 0; i < circleList.Count - 1; i++)
        {
            List<Circle> row = circleList[i];
            List<Circle> nextRow = circleList[i + 1];
            // The single centre slot links to six outer slots; every other slot links to three.
            int neighborCount = (i == 0) ? 6 : 3;
            int index = -1;
            for (int j = 0; j < row.Count; j++)
            {
                Circle c = row[j];
                for (int k = 0; k < neighborCount; k++)
                {
                    // A negative index wraps to the last slot. For ring 1 (6 slots) to ring 2 (12
                    // slots), slot 0 gets slots 11, 0 and 1, and slot 1 gets 1, 2 and 3.
                    this.JointNeighbors(c, nextRow[index < 0 ? nextRow.Count - 1 : index]);
                    index++;
                }
                // Stepping back one index makes consecutive slots share one outer neighbour.
                index--;
            }
        }
    }

    private void FindNearestNeighbors(List<List<Circle>> circleList)
    {
        foreach (List<Circle> list in circleList)
        {
            if (list.Count > 1)
            {
                for (int j = 0; j < list.Count; j++)
                {
                    // The last slot wraps around to the first, which closes the ring.
                    this.JointNeighbors(list[j], list[(j + 1 >= list.Count) ? 0 : (j + 1)]);
                }
            }
        }
    }

    private void JointNeighbors(Circle c1, Circle c2)
    {
        c1.AddNeighbor(c2);
        c2.AddNeighbor(c1);
    }
}
