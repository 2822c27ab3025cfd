/*
 * Sets its camera's viewport rectangle from ScreenPosition and reapplies it every frame, so the
 * value AddPlayer assigns right after spawning, or any later change, takes effect.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class SplitScreen : MonoBehaviour
{
    public enum Position
    {
        Full,
        Top,
        TopLeft,
        TopRight,
        Bottom,
        BottomLeft,
        BottomRight
    }

    private Camera Camera;
    [SerializeField]
    public Position ScreenPosition;

    // Use this for initialization
    private void Start()
    {
        Camera = GetComponent<Camera>();
        SetScreenPosition(ScreenPosition);
    }

    private void SetScreenPosition(Position newScreenPosition)
    {
        switch (newScreenPosition)
        {
            case Position.Top:
                Camera.rect = new Rect(0.25f, 0.5f, 0.5f, 1f);
                break;
            case Position.TopLeft:
                // Rects with origin -0.5 and size 1 reach past the screen edges; TopLeft spans x
                // -0.5 to 0.5 and y 0.5 to 1.5, so the part on screen is the upper left quarter.
                Camera.rect = new Rect(-0.5f, 0.5f, 1, 1f);
                break;
            case Position.TopRight:
                Camera.rect = new Rect(0.5f, 0.5f, 1, 1f);
                break;
            case Position.Bottom:
                Camera.rect = new Rect(0.25f, -0.5f, 0.5f, 1);
                break;
            case Position.BottomLeft:
                Camera.rect = new Rect(-0.5f, -0.5f, 1, 1);
                break;
            case Position.BottomRight:
                Camera.rect = new Rect(0.5f, -0.5f, 1, 1);
                break;
            default:
                Camera.rect = new Rect(0, 0, 1, 1);
                break;
        }
    }

    private void Update()
    {
        SetScreenPosition(ScreenPosition);
    }
}
