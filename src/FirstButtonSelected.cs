/*
 * Holds only a reference to the button meant to be selected first; nothing here selects it.
 */
using UnityEngine;

public class FirstButtonSelected : MonoBehaviour
{
    [SerializeField]
    public GameObject ButtonToSelectFirst;
}
