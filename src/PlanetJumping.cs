using UnityEngine;

/// <summary>
/// Flies the player from its planet to the planet picked in the jump menu, and tells
/// Player.PlanetChange the planet the player starts on. Needs Player and RespectPlanet on the
/// same object; Movement and a Rigidbody are paused during the flight when present.
/// </summary>
public class PlanetJumping : MonoBehaviour
{
    [SerializeField, Tooltip("Seconds from take-off to landing")]
    private float JumpDuration = 2.0f;
    [SerializeField, Tooltip("How far the flight arcs up above the straight line between the planets")]
    private float FlightHeight = 20.0f;
    [SerializeField, Tooltip("How far above the destination's surface the player lands")]
    private float LandingHeight = 1.0f;

    private Player Player;
    private RespectPlanet RespectPlanet;
    private Movement Movement;
    private Rigidbody Rigidbody;

    private bool HasToldStartingPlanet;

    private int DestinationIndex;
    private GameObject Destination;
    private Vector3 StartPosition;
    private Vector3 StartUp;
    private float FlightTime;

    /// <summary>
    /// True from StartJump until the player lands.
    /// </summary>
    public bool IsJumping { get; private set; }


    void Start()
    {
        FindComponents();
        IsJumping = false;
    }

    void Update()
    {
        // Update runs after every Start on this object, so Player.Start has found the HUD's
        // PlanetClearedText that PlanetChange needs.
        if (!HasToldStartingPlanet)
        {
            TellStartingPlanet();
        }

        if (IsJumping)
        {
            Fly();
        }
    }

    /// <summary>
    /// Starts the flight to PlanetData.planetObjects[planet]. Ignored while a flight is under way
    /// or when there is no such planet.
    /// </summary>
    public void StartJump(int planet)
    {
        if (IsJumping || PlanetData.planetObjects == null || planet < 0 || planet >= PlanetData.planetObjects.Count)
        {
            return;
        }
        if (PlanetData.planetObjects[planet] == null)
        {
            return;
        }
        if (Player == null)
        {
            FindComponents();
        }

        // JumpMenu finds this player through PlayerData.Players, so Player.Start has run and the
        // planet it leaves can be told now if it has not been yet.
        if (!HasToldStartingPlanet)
        {
            TellStartingPlanet();
        }

        DestinationIndex = planet;
        Destination = PlanetData.planetObjects[planet];
        StartPosition = transform.position;
        StartUp = transform.up;
        FlightTime = 0.0f;
        IsJumping = true;

        // Gravity and walking would pull the player back while it flies.
        SetGroundComponentsEnabled(false);
    }

    private void Fly()
    {
        if (Destination == null)
        {
            // The destination is gone; the player stays where it is.
            Land(transform.position, transform.up);
            return;
        }

        Vector3 landingUp = LandingUp();
        Vector3 landingPosition = Destination.transform.position + landingUp * (Destination.transform.lossyScale.x / 2 + LandingHeight);

        FlightTime += Time.deltaTime;
        float t = JumpDuration > 0.0f ? Mathf.Clamp01(FlightTime / JumpDuration) : 1.0f;

        if (t >= 1.0f)
        {
            Land(landingPosition, landingUp);
            return;
        }

        // Eased along the line, with a sine arc upward that is highest halfway.
        float s = t * t * (3.0f - 2.0f * t);
        transform.position = Vector3.Lerp(StartPosition, landingPosition, s) + Vector3.up * (Mathf.Sin(Mathf.PI * t) * FlightHeight);
        Face(landingPosition - StartPosition, Vector3.Lerp(StartUp, landingUp, s));

        if (Rigidbody != null)
        {
            Rigidbody.velocity = Vector3.zero;
        }
    }

    private void Land(Vector3 position, Vector3 up)
    {
        if (!HasToldStartingPlanet)
        {
            TellStartingPlanet();
        }

        transform.position = position;
        Face(position - StartPosition, up);

        if (Rigidbody != null)
        {
            Rigidbody.velocity = Vector3.zero;
        }

        if (Destination != null)
        {
            RespectPlanet.Planet = Destination;
        }
        SetGroundComponentsEnabled(true);
        IsJumping = false;

        if (Destination != null)
        {
            Player.PlanetChange(DestinationIndex);
        }
    }

    /// <summary>
    /// The player lands on the side of the destination that faces where it took off.
    /// </summary>
    private Vector3 LandingUp()
    {
        Vector3 up = StartPosition - Destination.transform.position;
        if (up.sqrMagnitude < 0.0001f)
        {
            up = StartUp;
        }
        return up.normalized;
    }

    private void Face(Vector3 direction, Vector3 up)
    {
        if (up.sqrMagnitude < 0.0001f)
        {
            up = Vector3.up;
        }

        Vector3 forward = Vector3.ProjectOnPlane(direction, up);
        if (forward.sqrMagnitude < 0.0001f)
        {
            forward = Vector3.ProjectOnPlane(transform.forward, up);
        }
        if (forward.sqrMagnitude < 0.0001f)
        {
            return;
        }
        transform.rotation = Quaternion.LookRotation(forward, up);
    }

    private void FindComponents()
    {
        Player = GetComponent<Player>();
        RespectPlanet = GetComponent<RespectPlanet>();
        Movement = GetComponent<Movement>();
        Rigidbody = GetComponent<Rigidbody>();
    }

    private void SetGroundComponentsEnabled(bool isEnabled)
    {
        if (RespectPlanet != null)
        {
            RespectPlanet.enabled = isEnabled;
        }
        if (Movement != null)
        {
            Movement.enabled = isEnabled;
        }
    }

    /// <summary>
    /// Player.PlanetChange takes its first call as the planet the player starts on; it is given the
    /// planet RespectPlanet holds, once that planet is known.
    /// </summary>
    private void TellStartingPlanet()
    {
        if (Player == null || RespectPlanet == null || RespectPlanet.Planet == null)
        {
            return;
        }

        PopulatePlanet planet = RespectPlanet.Planet.GetComponent<PopulatePlanet>();
        if (planet == null || PlanetData.planetObjects == null || planet.PlanetID >= PlanetData.planetObjects.Count)
        {
            return;
        }

        HasToldStartingPlanet = true;
        Player.PlanetChange(planet.PlanetID);
    }
}
