/*
 * While the pointer is over a button, its label is indented by moving the left offset of the
 * text's RectTransform to HighlightMargin. When the pointer leaves, the left offset recorded in
 * Awake is put back. The bottom offset is left unchanged both times.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace VELRALIX.UI{
    public class PhabletButtonEvents : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public Text buttonText;
        public RectTransform textRectTransform;

        public float HighlightMargin;
        float InitialHighlightMargin;
        
        void Awake()
        {
            // Any buttonText and textRectTransform set in the Inspector are replaced here by the
            // first child Text and its RectTransform.
            buttonText = GetComponentInChildren<Text>();
            textRectTransform = buttonText.GetComponent<RectTransform>();
            InitialHighlightMargin = textRectTransform.offsetMin.x;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            textRectTransform.offsetMin = new Vector2(HighlightMargin, textRectTransform.offsetMin.y);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            textRectTransform.offsetMin = new Vector2(InitialHighlightMargin, textRectTransform.offsetMin.y);
        }
    }
}
