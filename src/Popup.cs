using UnityEngine;

/// <summary>
/// Base of the popups that PopupSystem opens and closes.
/// </summary>
public class Popup : MonoBehaviour
{
    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnClickBack()
    {
        DoBack();
    }

    protected virtual void DoBack()
    {
        MonoSingleton<PopupSystem>.instance.Pop(this);
    }

    public virtual void OnEnter()
    {
    }

    public virtual void OnExit()
    {
    }
}
