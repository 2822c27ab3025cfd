/// <summary>
/// Holds the game's shared enumerations: comparison directions, controller inputs, enemy kinds and
/// their AI states, world events and stages, messages, menu actions, upgrades and purchase
/// outcomes, weapon archetypes and tween settings. None carries behavior. Members without an
/// explicit value are numbered by position from zero, so reordering them changes their integer
/// values.
/// </summary>
public enum Conditional
{
    Greater,
    Less,
}

public enum DpadDirection
{
    Up,
    Down,
    Left,
    Right,
}

/// <summary>
/// None is the zero value, so a default-initialized ENEMY field reads as None; Player is listed
/// alongside the enemy kinds.
/// </summary>
public enum ENEMY
{
    None,
    Player,
    Greeblet,
    Rollie,
    Wurm,
    Spidder,
    Mech,
}

public enum EVENTS
{
    Meteors,
    MatingSeason,
    Infestation,
    HuntingSeason,
}

/// <summary>
/// Values rise from Start (0) to Doom (6) in declaration order, so relational comparisons on stages
/// follow that order.
/// </summary>
public enum EVENTSTAGE
{
    Start,
    Early,
    MidEarly,
    Middle,
    MidLate,
    Late,
    Doom,
}

public enum EaseTypes
{
    linear,
    easeInBounce,
    easeOutBounce,
    easeInOutBounce,
}

/// <summary>
/// The first member is set to 1, so the rest follow as Error = 2 and All = 3; a default-initialized
/// ErrorLevel holds 0, which matches no member.
/// </summary>
public enum ErrorLevel
{
    ErrorLevel_Message = 1,
    ErrorLevel_Error,
    ErrorLevel_All,
}

/// <summary>
/// Its first three names match GenericStates at the same values (0, 1, 2), but the two are distinct
/// types with no implicit conversion between them.
/// </summary>
public enum FinalStates
{
    Wander,
    RunTowards,
    Attack,
    RunAway,
    StandInPlace,
}

public enum GamePadButton
{
    A,
    B,
    Back,
    Guide,
    LeftShoulder,
    LeftStick,
    RightShoulder,
    RightStick,
    Start,
    X,
    Y,
}

public enum GamePadStick
{
    LeftVertical,
    RightVertical,
    LeftHorizontal,
    RightHorizontal,
}

public enum GamePadTrigger
{
    Left,
    Right,
}

public enum GenericStates
{
    Wander,
    RunTowards,
    Attack,
}

public enum InfluenceTypes
{
    Always,
    ObjectInside,
    ObjectOutside,
}

public enum InputActions
{
    ReleasedUp,
    TriggeredRightOnDpad,
    HeldRightOnRightStick,
}

public enum InputState
{
    Active,
    Inactive,
    Triggered,
    Released,
}

public enum LoopTypes
{
    none,
    loop,
    pingPong,
}

public enum MESSAGE
{
    Arrived,
    Death,
    Pause,
    Unpause,
    StageChange,
    Meteors,
    Raiders,
    MatingSeason,
    FuelMass,
    Collapse,
    NewPlanet,
    Portals,
    Blackhole,
    SuperNova,
    HuntingSeason,
    Flourishing,
    Tentacles,
    Abandonment,
}

/// <summary>
/// Declared internal, so unlike the other enums here it is visible only within its own assembly.
/// </summary>
internal enum MenuInputActions
{
    MoveUp,
    MoveDown,
    MoveLeft,
    MoveRight,
    Select,
    Cancel,
    Pause,
    JumpMenu,
}

public enum MenuObjectActions
{
    Previous,
    NewCanvas,
    CODA,
    RestartLevel,
    MainMenu,
    NextLevel,
    QuitGame,
    JumpMenu,
    Toggle,
    SwitchImage,
}

public enum MultiPositionType
{
    MultiPositionType_SingleSource,
    MultiPositionType_MultiSources,
    MultiPositionType_MultiDirections,
}

public enum MultiPositionTypeLabel
{
    Simple_Mode,
    Large_Mode,
    MultiPosition_Mode,
}

public enum OnType
{
    OnNormal,
    OnComplete,
    OnStart,
}

public enum PlanetButtonActions
{
    Previous,
    JumpToPlanet,
}

public enum PreparationType
{
    Preparation_Load,
    Preparation_Unload,
}

public enum RTPCValue_type
{
    RTPCValue_Default,
    RTPCValue_Global,
    RTPCValue_GameObject,
    RTPCValue_Unavailable,
}

public enum RolyStates
{
    Wander,
    Attack,
}

public enum SHOOTSTYLES
{
    Projectile,
    Raycast,
}

public enum SpiderStates
{
    Wander,
    RunTowards,
    Attack,
    RunAway,
    SideLunge,
}

/// <summary>
/// Nothing is the last member (36), not zero, so a default-initialized UPGRADES field holds
/// Flashlight rather than Nothing.
/// </summary>
public enum UPGRADES
{
    Flashlight,
    PhotonProjector,
    MagneticTractorBeam,
    GravityWellTractorBeam,
    DeployableSentry,
    SentryShield,
    SentryMissiles,
    RocketBoots,
    JetPack,
    GasBoosters,
    IonThrusters,
    PowerArmor,
    AeroloySuit,
    Overshield,
    Particleizer,
    Moleculerizer,
    PulseRifle,
    ConstantLaserRifle,
    SonicWaveGun,
    SeismicWaveGun,
    NukeFissionLauncher,
    StarFusionLauncher,
    RailCannon,
    AcceleratorCannon,
    MicrowaveRaygun,
    GammaRaygun,
    Mop,
    Vacuum,
    TeslaCoil,
    ProtonCoil,
    ThermalChargeMines,
    PlasmaImploderMines,
    RotaryIceBlaster,
    ChainFreezer,
    MatterPhaser,
    RealityScrambler,
    Nothing,
}

/// <summary>
/// Error is the zero value, so an unassigned result reads as Error rather than Purchased.
/// </summary>
public enum UPGRADE_RESULTS
{
    Error,
    NotEnoughMoney,
    DoNotHavePrereq,
    AtLimit,
    Purchased,
}

public enum VariableType
{
    Bool,
    Int,
    Float,
    Trigger,
}

/// <summary>
/// Random is the zero value, so an unset field reads as Random; this RailCannon is a separate
/// member from UPGRADES.RailCannon.
/// </summary>
public enum WEAPON_ARCHETYPE
{
    Random,
    Pistol,
    Magnum,
    RailCannon,
    BattleRifle,
    MachineGun,
    Flamethrower,
    ShotGun,
    GrenadeLauncher,
    Chaingun,
    RocketLauncher,
}

public enum WormStates
{
    Turn,
    Shoot,
    Burrow,
}
