/*
 * Loads the scene named CameraTestScene when any key is pressed.
 */
using UnityEngine;

public class TempStartGame : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        if (Input.anyKeyDown)
        {
            Application.LoadLevel("CameraTestScene");
        }
    }
}
