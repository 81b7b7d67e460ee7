using UnityEngine;
using VELRALIX;

public class VELRALIX_HotSpotsPopUpGUI : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }
}
