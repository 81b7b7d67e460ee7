/*
 * Moves the player sideways each frame at the rate set through SetMovement times movementSpeed,
 * scaled by frame time. With keyboard input it first casts a ray ahead against the wall layer,
 * which stops movement on a hit, and a ray upward against the interactive layer, which sets the
 * focused object and the hotspot labels. Flip mirrors the player, its speech parent and the
 * close-up camera together.
 */
using UnityEngine;
using VELRALIX;

public class VELRALIX_PlayerMovement : MonoBehaviour {
    private static VELRALIX_PlayerMovement _ii = null;
    public static VELRALIX_PlayerMovement ii {
        get {
            if (_ii == null) {
                _ii = (VELRALIX_PlayerMovement) FindObjectOfType(typeof(VELRALIX_PlayerMovement));
            }
            return _ii;
        }
    }

    public GameObject player;
    public float movementSpeed;
    public BoxCollider2D boxCollider;
    public VELRALIX_CloseUpCam playerCloseUpCam;
    public GameObject playerSpeechParent;

    private float movement;

    private Vector2 velocity;
    private Vector3 flipScale;


    /// <summary>
    /// The wall check runs before handleMovement, so a hit zeroes movement in the same frame; in
    /// the mouse modes no check runs and movement is applied as set.
    /// </summary>
    void Update() {
        switch (Controls.ii.inputType) {
            case InputType.Keyboard:
                checkKeyboardCollisions();
                break;
            case InputType.Mouse:
                break;
            case InputType.KeyboardAndMouse:
                break;
        }

        
        handleMovement();
        

    }

    void handleMovement() {
        // With movement 1 and movementSpeed 3, the player moves 3 units per second to the right;
        // negative movement moves it left.
        this.velocity = new Vector2(this.movement * this.movementSpeed, 0);
        player.transform.Translate(new Vector3(velocity.x, velocity.y, 0) * Time.deltaTime);
    }

    /// <summary>
    /// The facing flag is toggled before the camera reads it, and the speech parent is given the
    /// player's new scale rather than its own scale negated.
    /// </summary>
    public void Flip() {
        VELRALIX_Player.ii.FACINGRIGHT = !VELRALIX_Player.ii.FACINGRIGHT;
        this.flipScale = player.transform.localScale;
        this.flipScale.x *= -1;
        player.transform.localScale = this.flipScale;
        playerSpeechParent.transform.localScale = this.flipScale;

        playerCloseUpCam.Flip(VELRALIX_Player.ii.FACINGRIGHT);
    }

    void checkKeyboardCollisions() {
        RaycastHit2D hit;

            // Casts from half the collider height above the player, reaching one collider width in
            // the facing direction.
            Vector3 startOffset = (player.transform.position + new Vector3(0, this.boxCollider.size.y / 2, 0));

            Debug.DrawRay(startOffset, (Vector3.right * getDirection()) * this.boxCollider.size.x, Color.white);
            hit = Physics2D.Raycast(startOffset, Vector2.right * getDirection(), boxCollider.size.x, VELRALIX_Defaults.ii.wallLayer);
            if (hit) {
            VELRALIX_Player.ii.COLLIDING = true;
                this.movement = 0;
            } else {
            VELRALIX_Player.ii.COLLIDING = false;
        }



        // Hot spots
        RaycastHit2D hotspotHit;

        Vector3 startOffset2 = player.transform.position;
        Debug.DrawRay(startOffset2, Vector3.up * this.boxCollider.size.y, Color.red);
        // Casts straight up from the player for one collider height; the InteractiveObject on
        // whatever it hits becomes the focus.
        hotspotHit = Physics2D.Raycast(startOffset2, Vector3.up, this.boxCollider.size.y, VELRALIX_Defaults.ii.InteractiveLayer);
        if (hotspotHit) {
            
            VELRALIX_Player.ii.FocusedObject = hotspotHit.collider.gameObject.GetComponent<InteractiveObject>();
            VELRALIX_HotSpotsGUI.ii.UpdateText(hotspotHit.collider.gameObject.GetComponent<InteractiveObject>());
            VELRALIX_Player.ii.ONHOSTSPOT = true;

        } else {
            VELRALIX_Player.ii.FocusedObject = null;
            VELRALIX_HotSpotsGUI.ii.ClearText();
            VELRALIX_Player.ii.ONHOSTSPOT = false;
        }
    }

    /// <summary>
    /// Returns 1 when facing right and -1 when facing left, and serves as the sign of the wall
    /// ray's direction.
    /// </summary>
    private int getDirection() {
        if (VELRALIX_Player.ii.FACINGRIGHT)
            return 1;
        return -1;
    }

    /// <summary>
    /// Kept until the next call or until a wall hit zeroes it.
    /// </summary>
    public void SetMovement(float value) {
        this.movement = value;
    }
}
