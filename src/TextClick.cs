/*
 * Logs the ID of the TextMeshPro link under a click. The pointer position is tested through the
 * camera named UiCamera, and FindIntersectingLink returns -1 when no link is hit.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
public class TextClick : MonoBehaviour, IPointerClickHandler
    
{
    public TextMeshProUGUI text;

    public void OnPointerClick(PointerEventData eventData)
    {
        Vector3 mousePosition = new Vector3(eventData.position.x, eventData.position.y, 0);
        int linkTaged = TMP_TextUtilities.FindIntersectingLink(this.text, mousePosition, GameObject.Find("UiCamera").GetComponent<Camera>());
        if (linkTaged > -1)
        {
            TMP_LinkInfo linkInfo = this.text.textInfo.linkInfo[linkTaged];

            Debug.LogError(linkInfo.GetLinkID());
        }
    }
}
