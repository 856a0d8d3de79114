using UnityEngine;

/// <summary>
/// Opens popups from their views in Resources/Popups and closes them.
/// </summary>
public class PopupSystem : MonoSingleton<PopupSystem>
{
    /// <summary>
    /// The popup comes inactive, so its fields can be set before Push.
    /// </summary>
    public T CreatePopup<T>(string name) where T : Popup
    {
        GameObject popupObject = Instantiate(Resources.Load<GameObject>("Popups/" + name));
        popupObject.SetActive(false);
        return popupObject.GetComponent<T>();
    }

    public void Push(Popup popup)
    {
        popup.gameObject.SetActive(true);
        popup.OnEnter();
    }

    public void Pop(Popup popup)
    {
        popup.OnExit();
        Destroy(popup.gameObject);
    }
}
