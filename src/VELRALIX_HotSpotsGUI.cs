/*
 * Shows the name of the hotspot the player stands under and, with keyboard input, the keys for the
 * actions that hotspot allows. UpdateText builds the name label and prefixes "Use <item> with"
 * when an inventory item is selected, while ClearText empties both labels. Player movement calls
 * one or the other each frame, and other code reaches the instance through ii.
 */
using UnityEngine;
using UnityEngine.UI;
using VELRALIX;

public class VELRALIX_HotSpotsGUI : MonoBehaviour {

    public GameObject hotspotText;
    public GameObject actionText;

    public string LookKey;
    public string TakeKey;
    public string OpenKey;
    public string UseKey;

    private static VELRALIX_HotSpotsGUI _ii = null;
    /// <summary>
    /// Looks up the first object of this type in the scene on first access and caches it; while
    /// none exists it returns null and searches again on every call.
    /// </summary>
    public static VELRALIX_HotSpotsGUI ii {
        get {
            if (_ii == null) {
                _ii = (VELRALIX_HotSpotsGUI) FindObjectOfType(typeof(VELRALIX_HotSpotsGUI));
            }
            return _ii;
        }
    }

    public string HotspotText {
        get {
            return hotspotText.GetComponent<Text>().text;
        }
        set {
            hotspotText.GetComponent<Text>().text = value;
        }
    }

    /// <summary>
    /// With an item selected, the label reads "Use " + item name + " with " + object name;
    /// otherwise it shows only the object name.
    /// </summary>
    public void UpdateText(InteractiveObject obj) {
        if (VELRALIX_Player.ii.SelectedInventoryObject) {
            hotspotText.GetComponent<Text>().text = "Use " + VELRALIX_Player.ii.SelectedInventoryObject.getName() + " with " + obj.Name;
        } else {
            hotspotText.GetComponent<Text>().text = obj.Name;
        }
        if (Controls.ii.inputType == InputType.Keyboard) {
            UpdateActionText(obj.gameObject);
        }
    }

    public void ClearText() {

        // Writes only when the text is not already empty, so the per-frame calls made while off
        // any hotspot leave the Text untouched.
        if (hotspotText.GetComponent<Text>().text != string.Empty) {
            hotspotText.GetComponent<Text>().text = string.Empty;
        }
        if (actionText.GetComponent<Text>().text != string.Empty) {
            actionText.GetComponent<Text>().text = string.Empty;
        }
    }

    /// <summary>
    /// Keys come in a fixed order (use, take, look, open), each followed by two spaces, so an
    /// object that is usable and examinable shows UseKey, two spaces, LookKey, two spaces. obj must
    /// carry an InteractiveObject.
    /// </summary>
    public void UpdateActionText(GameObject obj) {
        string actions = string.Empty;
        InteractiveObject io = obj.GetComponent<InteractiveObject>();
        if (io.usable) {
            actions = actions + this.UseKey + "  ";
        }
        if (io.takeable) {
            actions = actions + this.TakeKey + "  ";
        }
        if (io.examinable) {
            actions = actions + this.LookKey + "  ";
        }
        if (io.openable) {
            actions = actions + this.OpenKey + "  ";
        }
        actionText.GetComponent<Text>().text = actions;
    }
}
