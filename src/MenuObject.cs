using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A menu button that tells its subscribers about its state. Selected is told when the
/// EventSystem selects it, by pointer, keyboard or gamepad navigation, or SetSelectedGameObject.
/// </summary>
public class MenuObject : MonoBehaviour, ISelectHandler
{
    /// <summary>
    /// Nested because callers name it MenuObject.ActivationState.
    /// </summary>
    public enum ActivationState
    {
        Selected,
    }

    // Runtime only, so a copy made by Instantiate starts with no subscribers.
    [System.NonSerialized]
    private Dictionary<ActivationState, MethodDelegate> Subscribers;

    /// <summary>
    /// Adds methodToCall_ to the methods called when the button reaches state_.
    /// </summary>
    public void Subscribe(ActivationState state_, MethodDelegate methodToCall_)
    {
        if (Subscribers == null)
        {
            Subscribers = new Dictionary<ActivationState, MethodDelegate>();
        }

        MethodDelegate existing;
        Subscribers.TryGetValue(state_, out existing);
        Subscribers[state_] = existing + methodToCall_;
    }

    public void OnSelect(BaseEventData eventData_)
    {
        Call(ActivationState.Selected);
    }

    private void Call(ActivationState state_)
    {
        MethodDelegate methods;
        if (Subscribers != null && Subscribers.TryGetValue(state_, out methods) && methods != null)
        {
            methods();
        }
    }
}
