/*
 * Maps keyboard keys onto Animator parameters for testing. Every frame, each entry in testObjects
 * reads its key and writes the held state into the named Bool, Int or Float parameter, or fires
 * the named Trigger on the frame the key goes down. The Animator is fetched from the same
 * GameObject in Start, so Update relies on one being there.
 */
using UnityEngine;

public class AnimationTestController : MonoBehaviour
{
    //Components
    public AnimationTestObject[] testObjects;
    private Animator animator;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        foreach (AnimationTestObject testObject in testObjects)
        {
            // Bool, Int and Float parameters follow the key being held, while a Trigger follows
            // the key being pressed this frame; invertValue flips only the held state, never the
            // tap.
            bool inputChecker = Input.GetKey(testObject.input);
            bool singleTapChecker = Input.GetKeyDown(testObject.input);
            if (testObject.invertValue)
                inputChecker = !inputChecker;

            switch (testObject.variableType)
            {
                case VariableType.Bool:
                    bool oldBoolValue = animator.GetBool(testObject.variableName);

                    // The parameter is written only when it differs from the Animator's current
                    // value.
                    if (oldBoolValue != inputChecker)
                    {
                        animator.SetBool(testObject.variableName, inputChecker);
                    }
                    break;

                case VariableType.Int:
                    int oldIntValue = animator.GetInteger(testObject.variableName);
                    // true converts to 1 and false to 0, so an Int parameter only ever switches
                    // between those two values.
                    int newInt = System.Convert.ToInt32(inputChecker);

                    if (newInt != oldIntValue)
                    {
                        animator.SetInteger(testObject.variableName, newInt);
                    }
                    break;

                case VariableType.Float:
                    float oldFloatValue = animator.GetFloat(testObject.variableName);
                    // The same 0 or 1 conversion is widened to float, so a Float parameter only
                    // sees 0.0 or 1.0.
                    float newFloat = System.Convert.ToInt32(inputChecker);
                
                    if (newFloat != oldFloatValue)
                    {
                        animator.SetFloat(testObject.variableName, newFloat);
                    }
                    break;

                case VariableType.Trigger:
                    if (singleTapChecker)
                    {
                        animator.SetTrigger(testObject.variableName);
                    }
                    break;

                default:
                    Debug.LogError("An invalid variable type was provided. What the heck did you do?");
                    break;
            }
        }

    }
}

/// <summary>
/// One key-to-parameter binding; variableName names the Animator parameter and variableType picks
/// which setter is used.
/// </summary>
[System.Serializable]
public class AnimationTestObject
{
    public VariableType variableType;
    public string variableName = string.Empty;
    public bool invertValue = false;
    public KeyCode input = KeyCode.Space;
}
