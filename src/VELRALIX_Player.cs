/*
 * The protagonist actor, found lazily as a scene singleton, holds the focused hotspot and the
 * selected inventory item that player movement and the hotspot labels read and write. Each frame,
 * in edit mode too, it sets the body and head sorting order from its height.
 */
using UnityEngine;
using Vexe.Runtime.Types;
using VELRALIX;

[DefineCategory("Animation")]
[UnityEngine.ExecuteInEditMode]
/// <summary>
/// Base class for the protagonist
/// </summary>
public class VELRALIX_Player : Actor {

    private static VELRALIX_Player _ii = null;
    public static VELRALIX_Player ii {
        get {
            if (_ii == null) {
                _ii = (VELRALIX_Player) FindObjectOfType(typeof(VELRALIX_Player));
            }
            return _ii;
        }
    }

    [Category("ActorState")]
    public InteractiveObject FocusedObject;

    [Category("ActorState")]
    public VELRALIX_Item SelectedInventoryObject;

    void Awake () {
        this.FACINGRIGHT = true;
        this.ONHOSTSPOT = false;
        this.TALKING = false;
    }

    // Update is called once per frame
    void Update () {
        UpdateOrderInLayer();
    }

    /// <summary>
    /// The order is y times -10, truncated: y 1.5 gives -15 and y -2 gives 20, so a lower position
    /// means a higher order and draws in front.
    /// </summary>
    void UpdateOrderInLayer() {
        if (bodySpriteRenderer != null) {
            bodySpriteRenderer.sortingOrder = (int) (this.transform.position.y * -10);
        }
        if (headSpriteRenderer != null) {
            headSpriteRenderer.sortingOrder = (int)(this.transform.position.y * -10);
        }
    }
}
