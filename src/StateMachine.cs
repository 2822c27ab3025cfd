using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Runs the states of one enum on a MonoBehaviour. Each frame Update calls the current state's
/// Update&lt;StateName&gt;() of the derived class, private methods included, and a change calls the
/// new state's Enter&lt;StateName&gt;(System.Enum previous) with the state that was left.
/// States are taken by their int value in the machine's own enum, so any enum member can be
/// passed: a RolySM given SpiderStates.RunTowards (1) changes to RolyStates.Attack (1).
/// A change is taken only if the current state registered it with AddTransitionsToState; a change
/// into the current state re-enters it unless that state was registered with
/// allowEqualityTransitions false.
/// </summary>
public class StateMachine : MonoBehaviour
{
    private Type StateType;
    private Enum CurrentState;
    private bool IsInitialized;

    // Keyed by the state's int value, and built anew by each InitializeStateMachine, so a copy of
    // this component never shares them.
    private Dictionary<int, Action> UpdateMethods;
    private Dictionary<int, Action<Enum>> EnterMethods;
    private Dictionary<int, HashSet<int>> Transitions;
    private Dictionary<int, bool> EqualityTransitions;


    /// <summary>
    /// Sets the machine's enum and its starting state, and finds each state's Update and Enter
    /// methods on the derived class. The starting state's Enter is not called.
    /// </summary>
    protected void InitializeStateMachine<TEnum>(TEnum initialState) where TEnum : struct
    {
        StateType = typeof(TEnum);
        UpdateMethods = new Dictionary<int, Action>();
        EnterMethods = new Dictionary<int, Action<Enum>>();
        Transitions = new Dictionary<int, HashSet<int>>();
        EqualityTransitions = new Dictionary<int, bool>();

        foreach (object value in Enum.GetValues(StateType))
        {
            int key = Convert.ToInt32(value);
            string stateName = Enum.GetName(StateType, value);

            MethodInfo update = FindStateMethod("Update" + stateName, Type.EmptyTypes);
            if (update != null && !UpdateMethods.ContainsKey(key))
            {
                UpdateMethods.Add(key, (Action)Delegate.CreateDelegate(typeof(Action), this, update));
            }

            MethodInfo enter = FindStateMethod("Enter" + stateName, new Type[] { typeof(Enum) });
            if (enter != null && !EnterMethods.ContainsKey(key))
            {
                EnterMethods.Add(key, (Action<Enum>)Delegate.CreateDelegate(typeof(Action<Enum>), this, enter));
            }
        }

        CurrentState = ToMachineState((Enum)(object)initialState);
        IsInitialized = CurrentState != null;
    }

    /// <summary>
    /// Registers the states that the given state may change into. Calling it again for the same
    /// state adds to its targets, and the last call sets allowEqualityTransitions.
    /// </summary>
    protected void AddTransitionsToState(Enum state, Enum[] targets, bool allowEqualityTransitions = true)
    {
        Enum from = ToMachineState(state);
        if (from == null || Transitions == null)
        {
            return;
        }
        int fromKey = Convert.ToInt32(from);

        HashSet<int> targetKeys;
        if (!Transitions.TryGetValue(fromKey, out targetKeys))
        {
            targetKeys = new HashSet<int>();
            Transitions.Add(fromKey, targetKeys);
        }

        foreach (Enum target in targets)
        {
            Enum to = ToMachineState(target);
            if (to != null)
            {
                targetKeys.Add(Convert.ToInt32(to));
            }
        }

        EqualityTransitions[fromKey] = allowEqualityTransitions;
    }

    /// <summary>
    /// Changes to the given state and runs its Enter method, and returns whether the change was
    /// taken. The bool is allowEqualityTransition: false refuses the change when the machine is
    /// already in that state (true, the default, leaves that to the state's registration). It
    /// never refuses a registered change into a different state, so those are always taken.
    /// </summary>
    public bool ChangeCurrentState(Enum state, bool allowEqualityTransition = true)
    {
        if (!IsInitialized)
        {
            return false;
        }

        Enum next = ToMachineState(state);
        if (next == null)
        {
            return false;
        }

        int currentKey = Convert.ToInt32(CurrentState);
        int nextKey = Convert.ToInt32(next);

        if (nextKey == currentKey)
        {
            bool stateAllows;
            if (!EqualityTransitions.TryGetValue(currentKey, out stateAllows))
            {
                stateAllows = true;
            }
            if (!stateAllows || !allowEqualityTransition)
            {
                return false;
            }
        }
        else
        {
            HashSet<int> targetKeys;
            if (!Transitions.TryGetValue(currentKey, out targetKeys) || !targetKeys.Contains(nextKey))
            {
                return false;
            }
        }

        Enum previous = CurrentState;
        CurrentState = next;

        Action<Enum> enter;
        if (EnterMethods.TryGetValue(nextKey, out enter))
        {
            enter(previous);
        }
        return true;
    }

    /// <summary>
    /// Runs the current state's Update method. Machines that declare their own Update call this
    /// with base.Update().
    /// </summary>
    protected virtual void Update()
    {
        if (!IsInitialized)
        {
            return;
        }

        Action update;
        if (UpdateMethods.TryGetValue(Convert.ToInt32(CurrentState), out update))
        {
            update();
        }
    }

    /// <summary>
    /// The member of the machine's enum with the same int value, or null when there is none.
    /// </summary>
    private Enum ToMachineState(Enum state)
    {
        if (StateType == null || state == null)
        {
            return null;
        }

        object value = Enum.ToObject(StateType, Convert.ToInt32(state));
        if (!Enum.IsDefined(StateType, value))
        {
            return null;
        }
        return (Enum)value;
    }

    /// <summary>
    /// Looks from the most derived class down to this one, so private methods of each class are
    /// found and a derived class's method wins.
    /// </summary>
    private MethodInfo FindStateMethod(string methodName, Type[] parameters)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        for (Type type = GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(methodName, flags, null, parameters, null);
            if (method != null && method.ReturnType == typeof(void))
            {
                return method;
            }
        }
        return null;
    }
}
