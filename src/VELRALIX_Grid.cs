/*
 * Divides the bounds of this object's 2D collider into a grid of square nodes for pathfinding, and
 * marks each node walkable or not with physics overlap tests. Start works out the node size and
 * counts from nodeRadius, then builds the grid. GetNodeFromWorldPoint maps a position to a node,
 * and GetNeighBours returns the adjacent nodes; both need the grid that Start builds. path is only
 * read here, to colour gizmos. OnDrawGizmos draws the bounds, and when debugWalkableNodes is set
 * it also draws every node, coloured by walkability, path membership and the player's position.
 */
using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Types;
using Vexe.Runtime.Helpers;
using Vexe.Runtime.Extensions;

[ExecuteInEditMode]
[RequireComponent(typeof(PolygonCollider2D))]
public class VELRALIX_Grid : BaseBehaviour
{
    [Tooltip(" The radius of each node. Lower values smooth the pathfinding algorithm with a cost on computing.")]
    public float nodeRadius;
    [Tooltip("Check to show the node assigment in the walkable area")]
    public bool debugWalkableNodes;

    public Transform player;

    VELRALIX_Node[,] grid;
    float nodeDiameter;
    int gridSizeX, gridSizeY;
    [Hide]
    public List<VELRALIX_Node> path;

    void OnEnable()
    {
        // Runs in the editor too, because of ExecuteInEditMode, so VELRALIX_Player.ii must resolve
        // there as well.
        gameObject.layer = LayerMask.NameToLayer("Walkable");
        player = VELRALIX_Player.ii.transform;
    }

	// Use this for initialization
	void Start ()
    {
        nodeDiameter = nodeRadius * 2;
        // Example: bounds of 2 × 1 with nodeRadius 0.05 give a diameter of 0.1 and 20 × 10 nodes.
        // Rounding means the grid need not cover the bounds exactly.
        gridSizeX = Mathf.RoundToInt(GetComponent<Collider2D>().bounds.size.x / nodeDiameter);
        gridSizeY = Mathf.RoundToInt(GetComponent<Collider2D>().bounds.size.y / nodeDiameter);
        CreateGrid();
    }

    public int MaxSize {
        get { return gridSizeX * gridSizeY; }
    }
    /// <summary>
    /// Called when the component is added or reset in the inspector; it sets the default radius and
    /// makes the collider a trigger.
    /// </summary>
    void Reset()
    {
        nodeRadius = 0.05f;
        GetComponent<Collider2D>().isTrigger = true;
    }
 
    void CreateGrid()
    {
        grid = new VELRALIX_Node[gridSizeX, gridSizeY];
        // The bottom-left corner of the collider's bounds.
        Vector2 worldBottomLeft = (Vector2)GetComponent<Collider2D>().bounds.center 
                                - Vector2.right * GetComponent<Collider2D>().bounds.size.x/2 
                                - Vector2.up * GetComponent<Collider2D>().bounds.size.y/2;

        for (int x = 0; x < gridSizeX; x++)
        {
            for (int y = 0; y < gridSizeY; y++)
            {
                // Nodes are centred half a diameter in from their cell corner: node (0,0) sits at
                // the corner plus (0.05, 0.05) when the radius is 0.05.
                Vector2 worldPoint = worldBottomLeft + Vector2.right * (x * nodeDiameter + nodeRadius)
                                                     + Vector2.up * (y * nodeDiameter + nodeRadius);
                bool walkable = Physics2D.OverlapCircle(worldPoint, nodeRadius, VELRALIX_Defaults.ii.walkableMask);
                bool unwalkable = Physics2D.OverlapCircle(worldPoint, nodeRadius, VELRALIX_Defaults.ii.unWalkableMask);	
				
				// A hit on the unwalkable mask overrides a walkable hit.
				if(unwalkable)
				{
					walkable = false;
				}
                grid[x,y] = new VELRALIX_Node(walkable, worldPoint, x, y);
            }
        }
    }

    public List<VELRALIX_Node> GetNeighBours(VELRALIX_Node node)
    {
        List<VELRALIX_Node> neigbours = new List<VELRALIX_Node>();
        for (int x = -1; x <= 1 ; x++)
        {
            for (int y = -1; y <= 1; y++)
            {
                // Skips the node itself; the other eight offsets include diagonals, so edge nodes
                // get five neighbours and corner nodes three.
                if (x == 0 && y == 0) continue;

                int checkX = node.gridX + x;
                int checkY = node.gridY + y;

                if(checkX >= 0 && checkX < gridSizeX && checkY >= 0 && checkY < gridSizeY)
                {
                    neigbours.Add(grid[checkX, checkY]);
                }
            }
        }
        return neigbours;
    }

    public VELRALIX_Node GetNodeFromWorldPoint (Vector2 worldPosition)
    {
        // The fraction of the way across the bounds: 0 at the left edge and 1 at the right.
        float percentX = (worldPosition.x - GetComponent<Collider2D>().bounds.center.x + GetComponent<Collider2D>().bounds.size.x / 2)/ GetComponent<Collider2D>().bounds.size.x;
        float percentY = (worldPosition.y - GetComponent<Collider2D>().bounds.center.y + GetComponent<Collider2D>().bounds.size.y / 2 )/ GetComponent<Collider2D>().bounds.size.y;

        // Clamping maps points outside the bounds to the nearest edge node.
        percentX = Mathf.Clamp01(percentX);
        percentY = Mathf.Clamp01(percentY);

        // Example: with gridSizeX 20 and percentX 0.25, (19 × 0.25) = 4.75 rounds to column 5.
        int x = Mathf.RoundToInt ((gridSizeX - 1) * percentX);
        int y = Mathf.RoundToInt ((gridSizeY - 1) * percentY);

        return grid[x,y];

    }
    //These draw the nodes in the gizmos
    void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(GetComponent<Collider2D>().bounds.center, GetComponent<Collider2D>().bounds.size);
        // The grid is null until Start has run, which skips node drawing in that case.
        if (grid != null)
        {
            VELRALIX_Node playerNode = GetNodeFromWorldPoint(player.position);
            if (debugWalkableNodes)
            {
                foreach (VELRALIX_Node node in grid)
                {
                    Gizmos.color = (node.walkable) ? Color.white : Color.red;

                   if(path != null )
                     if(path.Contains(node))
                        Gizmos.color = Color.black;
                    // The player's colour is applied last, so it overrides the path colour.
                    if (playerNode == node)
                        Gizmos.color = Color.cyan;
                    // Shrinks each cube by 0.02 so that neighbouring nodes show a visible gap.
                    Gizmos.DrawCube(node.worldPosition, Vector2.one * (nodeDiameter - .02f));
                }
            }
        }
    }
}
