using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Types;

namespace VELRALIX{
    /// <summary>
    /// Grid A* pathfinding over a VELRALIX_Grid; the result is written to grid.path rather than
    /// returned.
    /// </summary>
    public class WalkableArea : BaseBehaviour{

    public VELRALIX_Grid grid;

       
		private static WalkableArea _ii = null;
		/// <summary>
		/// Lazily found by FindObjectOfType on first access and cached; null if no WalkableArea is
		/// in the scene.
		/// </summary>
		public static WalkableArea ii
		{
			get
			{
				if (_ii == null)
					_ii = (WalkableArea)FindObjectOfType(typeof(WalkableArea));
					
				return _ii;
			}
		}

    	public void FindPath(Vector2 startPos, Vector2 TargetPos){

            VELRALIX_Node startNode = grid.GetNodeFromWorldPoint(startPos);
            VELRALIX_Node targetNode = grid.GetNodeFromWorldPoint(TargetPos);

            // An unwalkable click target is pulled toward the start so the search can still end on
            // a walkable node.
            if (!targetNode.walkable){

                //find the closest walkable node
                targetNode = findClosestWalkableNode(startNode, targetNode);

            }

            VELRALIX_Heap<VELRALIX_Node> openSet = new VELRALIX_Heap<VELRALIX_Node>(grid.MaxSize);
            HashSet<VELRALIX_Node> closedSet = new HashSet<VELRALIX_Node>();

            //add the first node to the open list
            openSet.Add(startNode);

            //loop until open set is empty
            while (openSet.Count > 0){

                // RemoveFirst returns the node with the lowest cost per the heap's ordering of
                // VELRALIX_Node.
                VELRALIX_Node currentNode = openSet.RemoveFirst();

                //move current node to closedSet
                closedSet.Add(currentNode);

                // If the open set empties without reaching the target, grid.path is left unchanged
                // from the last search.
                if (currentNode == targetNode){

                    RetracePath(startNode, targetNode);
                    return;
                    //found path, finish.
                }

                foreach (VELRALIX_Node neighbour in grid.GetNeighBours(currentNode)){

                    if (!neighbour.walkable || closedSet.Contains(neighbour)){
                        continue;
                    }

                    int newMovementCostToNeighbour = currentNode.gCost + GetNodeDistance(currentNode, neighbour);

                    // A node not yet in the open set has a stale gCost from an earlier search, so
                    // it is always overwritten here.
                    if (newMovementCostToNeighbour < neighbour.gCost || !openSet.Contains(neighbour)){

                        neighbour.gCost = newMovementCostToNeighbour;
                        neighbour.hCost = GetNodeDistance(neighbour, targetNode);
                        neighbour.parent = currentNode;

                        if (!openSet.Contains(neighbour)){
                            openSet.Add(neighbour);
                        } else {
                            // Its cost went down, so it moves up the heap.
                            openSet.UpdateItem(neighbour);
                        }

                    }


                }
                //for each neighbours of the current node

            }

        }

        /// <summary>
        /// Walks parent links back from the end node; the start node itself is excluded from the
        /// path.
        /// </summary>
        void RetracePath(VELRALIX_Node startNode, VELRALIX_Node endNode){

            List<VELRALIX_Node> path = new List<VELRALIX_Node>();
            VELRALIX_Node currentNode = endNode;

            while (currentNode != startNode){
                path.Add(currentNode);
                currentNode = currentNode.parent;
            }

            path.Reverse();

            //store it in the grid where its is potentially drawn using gizmo
            grid.path = path;
        }

        /// <summary>
        /// Octile distance scaled by 10: diagonal steps cost 14, straight steps 10. For dx=5, dy=2:
        /// 14*2 + 10*3 = 58.
        /// </summary>
        int GetNodeDistance(VELRALIX_Node a, VELRALIX_Node b){

            int distX = Mathf.Abs(a.gridX - b.gridX);
            int distY = Mathf.Abs(a.gridY - b.gridY);

            if (distX > distY){
                return 14 * distY + 10 * (distX - distY);
            }else{
                return 14 * distX + 10 * (distY - distX);
            }

        }

        /// <summary>
        /// Samples 30 points lerped from the target back toward the start and returns the first
        /// walkable one; falls back to the original target.
        /// </summary>
        VELRALIX_Node findClosestWalkableNode(VELRALIX_Node startNode, VELRALIX_Node targetNode){

            //check if target is not walkable
            if (!targetNode.walkable){

                for (int i = 1; i <= 30; ++i){

                    //get the 1/30 of distance between startNode and targetNode and using that each time find closest node to target

                    //The following is true and tested, not really sure why
                    //startNode and targetNode worldpositions have to be reversed. DONT KNOW WHY!!!
                    //for some reason using inverted direction always gives closest position and not farthest away.
                    Vector2 newWorldPos = Vector2.Lerp(targetNode.worldPosition, startNode.worldPosition, i / 30f);

                    VELRALIX_Node newTargetNode = WalkableArea.ii.grid.GetNodeFromWorldPoint(newWorldPos);

                    if (newTargetNode.walkable){

                        //if we find a walakble node stop looking and return it
                        return newTargetNode;
                    }


                }
            }

            return targetNode;
        }

    }
}
