using System;
using UnityEngine;

/// <summary>
/// One cell of the walkable grid; the heap orders nodes by fCost, then hCost.
/// </summary>
public class VELRALIX_Node : IComparable<VELRALIX_Node> {
    public bool walkable;
    public Vector2 worldPosition;
    public int gridX, gridY;
    public int gCost, hCost;
    public VELRALIX_Node parent;

    public VELRALIX_Node(bool _walkable, Vector2 _worldPos, int _gridX, int _gridY) {
        walkable = _walkable;
        worldPosition = _worldPos;
        gridX = _gridX;
        gridY = _gridY;
    }

    public int fCost {
        get { return gCost + hCost; }
    }

    public int CompareTo(VELRALIX_Node other) {
        int compare = fCost.CompareTo(other.fCost);
        if (compare == 0) {
            compare = hCost.CompareTo(other.hCost);
        }
        return compare;
    }
}
