/*
 * Declares callback signatures for notifying listeners of changes; the WithOld, String and Value
 * variants hand over both the new and previous value so a listener can compare them.
 */
using UnityEngine;

public delegate void BasicDelegate();

public delegate void BoolArrayDelegate(bool[] newValue);

public delegate void BoolArrayWithOldDelegate(bool[] newValue, bool[] oldValue);

public delegate void BoolDelegate(bool value);

public delegate void ColorValueDelegate(Color newValue);

public delegate void EventDelegate(EVENTS eventType, bool isOccurring);

public delegate void IntValueDelegate(int newValue);

public delegate void MethodDelegate();

public delegate void StringValueDelegate(string newValue, string oldValue);

public delegate void ValueDelegate(float newValue, float oldValue);
