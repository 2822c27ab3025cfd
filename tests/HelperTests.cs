/*
 * Drives the effect and helper behaviours in a loaded main-menu scene, one test per script. Each
 * test builds bare objects with Obj and attaches the script under test with Put, which passes
 * field name and value pairs to Scenes.Add. It then advances simulated time with Run and checks
 * transforms, colours or flags against numbers worked out from the settings it gave. xUnit makes a
 * new class instance for every test, so the play field loads a fresh main menu each time. Close
 * and Near compare within a tolerance, because stepped motion and float arithmetic rarely land
 * exactly on a target.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The effect and helper scripts, each on an object in the loaded main menu.</summary>
public class HelperTests
{
    /// <summary>
    /// Built once per test instance, so each test starts in a newly loaded MainMenu; Run and the
    /// Texts lookup in the objectives test both go through it.
    /// </summary>
    readonly Play play = new Play("MainMenu");

    /// <summary>
    /// Calls add up, so Run(1) followed by Run(1) checks the state at 2 s.
    /// </summary>
    void Run(float seconds) { play.Runner.Run(seconds); }

    /// <summary>
    /// Field values are given as alternating name and value arguments, for example "Duration", 2f,
    /// and the added component is returned.
    /// </summary>
    static T Put<T>(GameObject go, params object[] fields) where T : Component { return Scenes.Add<T>(go, fields); }

    /// <summary>
    /// Parenting with worldPositionStays false and then setting localPosition makes the position
    /// relative to the parent when there is one and world-space otherwise.
    /// </summary>
    static GameObject Obj(string name, Vector3 position, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// Passes when actual lies within expected ± tolerance, ends included; with the default 0.01,
    /// Close(45, 44.995) passes.
    /// </summary>
    static void Close(float expected, float actual, float tolerance = 0.01f) { Assert.InRange(actual, expected - tolerance, expected + tolerance); }

    /// <summary>
    /// Compares by straight-line distance, so the tolerance bounds the whole error vector rather
    /// than each axis; the failure message shows both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + ", got " + actual);
    }

    /// <summary>
    /// Reads the type of a private instance field by reflection and parses the name into it, so a
    /// test can pass an enum value whose type it never names.
    /// </summary>
    static object EnumOf(Type type, string field, string value)
    {
        return Enum.Parse(type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).FieldType, value);
    }

    [Theory]
    [InlineData("Local", 7f, 3f)] // start ± offset
    [InlineData("World", 6f, 5f)] // start .. start + offset / 2
    public void FloatBobsOnItsCurve(string frame, float top, float bottom)
    {
        // The parent at x = 100 puts the child's world start at (100, 5, 0); both frames must keep
        // x at 100 while only y moves.
        var go = Obj("Float", new Vector3(0, 5, 0), Obj("Parent", new Vector3(100, 0, 0)).transform);
        Put<Float>(go, "FloatOffset", new Vector3(0, 2, 0), "WorldOrLocal", EnumOf(typeof(Float), "WorldOrLocal", frame));
        // With an offset of 2, Local gives 5 + 2 = 7 at 1 s and 5 − 2 = 3 at 2 s, and World gives
        // 5 + 1 = 6 and then 5.
        Run(1f);
        Near(new Vector3(100, top, 0), go.transform.position);
        Run(1f);
        Near(new Vector3(100, bottom, 0), go.transform.position);
    }

    [Fact]
    public void FloatAbovePlanetBobsAboveItsHeight()
    {
        var planet = Obj("Planet", new Vector3(0, 500, 0));
        planet.transform.localScale = Vector3.one * 2;
        var go = Obj("Loot", new Vector3(0, 505, 0));
        Put<RespectPlanet>(go, "Planet", planet, "GravityType", RespectPlanet.GravityMode.None, "HeightToMaintain", 4f);
        Put<FloatAbovePlanet>(go, "FloatHeightOffset", 2f);
        // With GravityMode.None the test expects only the bob to change the height: after 1 s the
        // object is FloatHeightOffset 2 above its 505 start, and after 2 s it is back at 505.
        Run(1f);
        Near(new Vector3(0, 507, 0), go.transform.position);
        Run(1f);
        Near(new Vector3(0, 505, 0), go.transform.position);
    }

    [Fact]
    public void MoveStepsEachFixedTickAlongItsOwnAxes()
    {
        var go = Obj("Mover", Vector3.zero);
        go.transform.rotation = Quaternion.Euler(0, 90, 0);
        Put<Move>(go, "MovementRelativity", Move.Relativity.Local, "Movement", new Vector3(0, 0, 0.1f), "ScaleTransformation", new Vector3(0.01f, 0, 0));
        Run(1f); // 50 fixed steps, each 1.2 ticks of 1/60 s; local forward is world +x
        // 50 × 1.2 = 60 ticks, so the position moves 60 × 0.1 = 6 along world x and the scale's x
        // grows by 60 × 0.01 = 0.6, from 1 to 1.6.
        Near(new Vector3(6, 0, 0), go.transform.position);
        Near(new Vector3(1.6f, 1, 1), go.transform.localScale);
    }

    [Fact]
    public void MoveOnCurveEasesToItsTargets()
    {
        var go = Obj("Curver", new Vector3(1, 0, 0));
        Put<MoveOnCurve>(go, "Movement", new Vector3(3, 0, 0), "RotationalMovement", new Vector3(0, 90, 0), "ScaleTransformation", Vector3.one * 2, "ScaleDuration", 2f);
        // Starting at x = 1 with Movement 3, the object is at 2 after 0.5 s and at 3 at the end,
        // so Movement acts as the end point, not a distance added to the start; the rotation is
        // likewise half of 90 at 0.5 s.
        Run(0.5f);
        Near(new Vector3(2, 0, 0), go.transform.position);
        Close(45f, go.transform.eulerAngles.y);
        // At 2.5 s the 2 s scale ease has also finished, so the scale has reached exactly 2.
        Run(2f);
        Near(new Vector3(3, 0, 0), go.transform.position);
        Close(90f, go.transform.eulerAngles.y);
        Near(Vector3.one * 2, go.transform.localScale);
    }

    [Fact]
    public void MoveBetweenTwoPointsSwingsAroundItsStart()
    {
        var go = Obj("Swinger", new Vector3(0, 1, 0));
        Put<MoveBetweenTwoPoints>(go, "Offset", new Vector3(0, 3, 0));
        // Starting at y = 1 with an offset of 3, the object is at start + offset (4) after 1 s and
        // at start − offset (−2) after 2 s, so it swings to both sides of its start.
        Run(1f);
        Near(new Vector3(0, 4, 0), go.transform.position);
        Run(1f);
        Near(new Vector3(0, -2, 0), go.transform.position);
    }

    [Fact]
    public void TranformContinuousMovesTurnsAndGrowsPerSecond()
    {
        var go = Obj("Drifter", Vector3.zero);
        // At 2 units a second on z and 1 scale unit a second, 2 s give z = 4 and a scale of 1 + 2
        // = 3.
        Put<TranformContinuous>(go, "PositionChange", new Vector3(0, 0, 2), "RotationChange", new Vector3(0, 90, 0), "ScaleChange", Vector3.one);
        Run(2f);
        Near(new Vector3(0, 0, 4), go.transform.position);
        Close(2f, Quaternion.Angle(Quaternion.identity, go.transform.rotation), 0.1f);
        Near(Vector3.one * 3, go.transform.localScale);
    }

    [Fact]
    public void PositionOverTimeRisesAndFadesItsText()
    {
        // The first text gets both a rise and a custom fade curve; the second gets only a FadeTime
        // and keeps the default curve.
        var go = Scenes.Ui("Score", null, typeof(Text));
        Put<PositionOverTime>(go, "Duration", 2f, "PositionOffset", new Vector3(0, 10, 0), "FadeCurve", AnimationCurve.EaseInOut(0, 1, 1, 0));
        var plain = Scenes.Ui("Label", null, typeof(Text));
        Put<PositionOverTime>(plain, "FadeTime", 4f); // the default fade curve falls from full alpha
        Run(1f);
        // Half of the 2 s duration gives half of the 10 offset, so y = 5, while the alpha has
        // already reached the custom curve's end value of 0.
        Near(new Vector3(0, 5, 0), go.transform.localPosition);
        Close(0f, go.GetComponent<Text>().color.a);
        // 0.84375 is 1 − (3·0.25² − 2·0.25³), an ease-in-out fall from 1 to 0 a quarter of the way
        // through the 4 s fade.
        Close(0.84375f, plain.GetComponent<Text>().color.a);
    }

    [Fact]
    public void FadeOnCurveWaitsThenSetsAlphaOnly()
    {
        var image = Scenes.Ui("Flash", null, typeof(Image)).GetComponent<Image>();
        // Red at alpha 0.2 separates waiting (still 0.2 at 0.4 s) from fading (near 0 just past
        // the 0.5 s delay), and the last checks show alpha reaching 1 while red stays 1.
        image.color = new Color(1, 0, 0, 0.2f);
        Put<FadeOnCurve>(image.gameObject, "TimeBeforeStart", 0.5f);
        Run(0.4f);
        Close(0.2f, image.color.a);
        Run(0.2f);
        Assert.InRange(image.color.a, 0f, 0.1f);
        Run(1.5f);
        Close(1f, image.color.a);
        Close(1f, image.color.r);
    }

    [Fact]
    public void SetPositionEveryFrameClosesTheGapBySpeedTimesDeltaTime()
    {
        var go = Obj("Follower", Vector3.zero);
        Put<SetPositionEveryFrame>(go, "Position", new Vector3(10, 0, 0));
        Run(1f);
        // At 60 frames a second, each frame removes 1/60 of the remaining gap, which leaves 10 ·
        // (59/60)^60 ≈ 3.65 after 1 s, so x ≈ 6.35.
        Near(new Vector3(10f * (1f - (float)Math.Pow(59.0 / 60.0, 60)), 0, 0), go.transform.position);
    }

    [Fact]
    public void SetWorldRotationCancelsTheParentsTurn()
    {
        var parent = Obj("Turned", Vector3.zero);
        // The parent's turn mixes yaw and roll, so a child with an identity local rotation would
        // still be tilted; the test requires the world rotation itself to be identity within 0.1°.
        parent.transform.rotation = Quaternion.Euler(0, 45, 30);
        var child = Obj("Upright", Vector3.zero, parent.transform);
        Put<SetWorldRotation>(child);
        Run(0.05f);
        Close(0f, Quaternion.Angle(Quaternion.identity, child.transform.rotation), 0.1f);
    }

    [Fact]
    public void SmoothLookAtTurnsGraduallyOntoItsTarget()
    {
        var target = Obj("Target", new Vector3(0, 0, 10));
        target.transform.rotation = Quaternion.Euler(0, 90, 0);
        var looker = Obj("Looker", Vector3.zero);
        looker.transform.rotation = Quaternion.Euler(0, -90, 0);
        // The offset is in the target's frame, whose forward is world right: the focal point is (10, 0, 10).
        Put<SmoothLookAt>(looker, "Target", target.transform, "TargetLocalOffset", new Vector3(0, 0, 10));
        // This is the direction from the looker at the origin to (10, 0, 10); the looker starts
        // facing −x, 135° away from it.
        Vector3 focal = new Vector3(1, 0, 1).normalized;
        Run(0.05f);
        // After 0.05 s the angle must be below 130 but not yet below 5, so the turn has begun
        // without snapping onto the target.
        Assert.InRange(Vector3.Angle(focal, looker.transform.forward), 5f, 130f);
        Run(1f);
        Near(focal, looker.transform.forward);
    }

    /// <summary>
    /// The velocity sits on a Rigidbody at y 500 with gravity off, and the scripts under test go on
    /// the child Model, which has no Rigidbody of its own.
    /// </summary>
    static GameObject Body(Vector3 velocity)
    {
        var root = Obj("Body", new Vector3(0, 500, 0));
        Put<Rigidbody>(root, "useGravity", false, "velocity", velocity);
        return Obj("Model", Vector3.zero, root.transform);
    }

    [Fact]
    public void RotateForwardTowardVelocityTiltsUpToMaxRotation()
    {
        var model = Body(new Vector3(6, 0, 0));
        Put<RotateForwardTowardVelocity>(model);
        Run(1f);
        // The other tilt test treats 1.5 as half the speed cap, so the cap is 3; a speed of 6 is
        // twice that, and the tilt is clamped at the full 20°, leaning toward +x with up
        // unchanged.
        Close(20f, Vector3.Angle(Vector3.forward, model.transform.forward), 0.1f);
        Assert.True(model.transform.forward.x > 0);
        Near(Vector3.up, model.transform.up);
    }

    [Fact]
    public void RotateTopTowardVelocityTiltsWithSpeed()
    {
        var model = Body(new Vector3(1.5f, 0, 0));
        Put<RotateTopTowardVelocity>(model);
        Run(1f);
        Close(10f, Vector3.Angle(Vector3.up, model.transform.up), 0.1f); // half the speed cap, half of 20
        Assert.True(model.transform.up.x > 0);
    }

    [Fact]
    public void DecreaseEmissionOverTimeScalesEverySystemFromTheFirst()
    {
        var go = Obj("Smoke", Vector3.zero);
        var first = Put<ParticleSystem>(go);
        // EmissionModule is a struct that forwards to its system, so setting rate on this local
        // copy changes the particle system itself.
        var emission = first.emission;
        emission.rate = new ParticleSystem.MinMaxCurve(50f);
        // Sparks is a child that keeps its default rate, yet it is expected at 25 as well: the
        // first system's 50 scaled by the curve.
        var second = Put<ParticleSystem>(Obj("Sparks", Vector3.zero, go.transform));
        Put<DecreaseEmissionOverTime>(go, "Duration", 2f, "EmissionCurve", AnimationCurve.EaseInOut(0, 1, 1, 0));
        var steam = Put<ParticleSystem>(Obj("Steam", Vector3.zero));
        var steamEmission = steam.emission;
        steamEmission.rate = new ParticleSystem.MinMaxCurve(40f);
        Put<DecreaseEmissionOverTime>(steam.gameObject, "Duration", 4f); // the default curve falls from the full rate
        Run(1f);
        // EaseInOut from 1 to 0 is 0.5 at the halfway point, 1 s of 2 s, so 50 · 0.5 = 25.
        Close(25f, first.emission.rate.constantMax, 0.1f);
        Close(25f, second.emission.rate.constantMax, 0.1f);
        // A quarter of the way through 4 s, the default curve gives the same 0.84375 as the text
        // fade: 40 · 0.84375 = 33.75.
        Close(33.75f, steam.emission.rate.constantMax, 0.1f);
    }

    [Fact]
    public void DestroyAfterTimeRemovesItsObject()
    {
        var go = Obj("Debris", Vector3.zero);
        Put<DestroyAfterTime>(go, "TimeBeforeDestroy", 1f);
        // go == null uses Unity's overloaded equality, which becomes true once the object is
        // destroyed even though the C# reference remains; the checks at 0.9 s and 1.1 s bracket
        // the 1 s delay.
        Run(0.9f);
        Assert.False(go == null);
        Run(0.2f);
        Assert.True(go == null);
    }

    [Fact]
    public void LimitObjectsWithTagDestroysOneExtraPerCheck()
    {
        // 13 objects against a limit of 10: the check in the first frame removes one (12), later
        // checks 0.5 s apart remove one each until 10 remain, and the count then holds.
        for (int i = 0; i < 13; i++) Obj("Crumb" + i, Vector3.zero).tag = "Limited";
        Put<LimitObjectsWithTag>(new GameObject("Limiter"), "ObjectTag", "Limited", "Limit", 10, "CheckTime", 0.5f);
        Run(1f / 60f);
        Assert.Equal(12, GameObject.FindGameObjectsWithTag("Limited").Length);
        Run(1.5f);
        Assert.Equal(10, GameObject.FindGameObjectsWithTag("Limited").Length);
    }

    [Fact]
    public void ActivateComponentAfterTimeEnablesItOnce()
    {
        var go = Obj("Delayed", Vector3.zero);
        // Any component can be the target; SetWorldRotation only serves as something to switch on,
        // and the checks at 0.9 s and 1.1 s bracket a 1 s delay.
        var late = Put<SetWorldRotation>(go);
        late.enabled = false;
        Put<ActivateComponentAfterTime>(go, "ComponentToActivate", late);
        Run(0.9f);
        Assert.False(late.enabled);
        Run(0.2f);
        Assert.True(late.enabled);
    }

    [Fact]
    public void ColorToPlanetTakesThePlanetsColoursSlightlyBrighter()
    {
        var planet = Obj("Planet", Vector3.zero);
        // The planet's main and emission colours have distinct hue, saturation and value, so each
        // copied channel can be checked on its own.
        var material = new Material { color = Color.HSVToRGB(0.3f, 0.5f, 0.5f) };
        material.SetColor("_EmissionColor", Color.HSVToRGB(0.6f, 0.8f, 0.2f));
        Put<MeshRenderer>(planet).material = material;
        var creature = Obj("Creature", new Vector3(0, 2, 0));
        // RespectPlanet ties the creature to the planet whose renderer holds the colours.
        Put<RespectPlanet>(creature, "Planet", planet, "GravityType", RespectPlanet.GravityMode.None);
        var skin = Put<SkinnedMeshRenderer>(Obj("Body", Vector3.zero, creature.transform));
        skin.material = new Material();
        Put<ColorToPlanet>(creature, "MeshToRecolor", skin);
        Run(0.05f);
        float h, s, v;
        Color.RGBToHSV(skin.material.color, out h, out s, out v);
        // Hue and saturation are copied unchanged, and value rises by 0.025 in both colours: 0.5
        // becomes 0.525 and 0.2 becomes 0.225, so the brightening is added, not multiplied.
        Near(new Vector3(0.3f, 0.5f, 0.525f), new Vector3(h, s, v), 0.001f);
        Color.RGBToHSV(skin.material.GetColor("_EmissionColor"), out h, out s, out v);
        Near(new Vector3(0.6f, 0.8f, 0.225f), new Vector3(h, s, v), 0.001f);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(3)]
    public void RandomizeFacePicksOneOfItsFaces(int count)
    {
        // With one face the pick is forced; with three, any of them passes, so the test checks
        // membership rather than a particular sprite.
        var faces = Enumerable.Range(0, count).Select(i => new Sprite { name = "Face" + i }).ToArray();
        var go = Obj("Greeblet", Vector3.zero);
        var sprite = Put<SpriteRenderer>(go);
        Put<RandomizeFace>(go, "SpriteRender", sprite, "Faces", faces);
        Run(0.05f);
        Assert.Contains(sprite.sprite, faces);
    }

    [Fact]
    public void ParticleTestTurnsParticlesToTheObjectsUp()
    {
        var go = Obj("Sparks", Vector3.zero);
        go.transform.rotation = Quaternion.Euler(90, 0, 0); // up is world forward, forward is world down
        var particles = Put<ParticleSystem>(go);
        Put<ParticleTest>(go);
        Run(0.05f);
        // startRotation3D is in radians, so π about z is a 180° start rotation.
        Near(new Vector3(0, 0, Mathf.PI), particles.startRotation3D, 0.001f);
    }

    [Fact]
    public void CameraShakeShakesWithinTheAmountAndSettles()
    {
        var rig = Obj("CameraRig", new Vector3(0, 500, 0));
        var camera = Put<Camera>(Obj("Camera", new Vector3(0, 0, -10), rig.transform));
        // ShakeCamera is called straight away; the shake moves the camera's local position, so the
        // checks compare against its local start (0, 0, −10).
        Put<CameraShake>(rig, "MainCamera", camera).ShakeCamera();
        Run(0.1f);
        Vector3 offset = camera.transform.localPosition - new Vector3(0, 0, -10);
        Assert.NotEqual(Vector3.zero, offset);
        // Each axis stays within its own amount, 0.5 on x and z and 0.25 on y, and the offset must
        // not be zero, so the shake has begun by 0.1 s.
        Assert.True(Mathf.Abs(offset.x) <= 0.5f && Mathf.Abs(offset.y) <= 0.25f && Mathf.Abs(offset.z) <= 0.5f);
        Run(0.3f);
        // By 0.4 s the camera is back at its start within 1e-4.
        Near(new Vector3(0, 0, -10), camera.transform.localPosition, 1e-4f);
    }

    [Fact]
    public void MeteorLogicExplodesOnImpactAndGoesPastTheEdge()
    {
        // A sphere of radius 5 at y = 500 puts the planet's top surface at y = 505.
        Put<SphereCollider>(Obj("Planet", new Vector3(0, 500, 0)), "radius", 5f);
        var boom = new AudioClip { name = "MeteorBoom" };
        Func<Vector3, Vector3, GameObject> meteor = (at, velocity) =>
        {
            var m = Obj("Meteor", at);
            Put<SphereCollider>(m);
            Put<Rigidbody>(m, "useGravity", false, "velocity", velocity);
            Put<MeteorLogic>(m, "explosionSfx", boom, "LevelEdge", 2000f);
            return m;
        };
        // Falling at 10 units a second from 510, this meteor reaches the surface about 0.5 s in.
        var hit = meteor(new Vector3(0, 510, 0), new Vector3(0, -10, 0));
        // At 200 units a second from x = 1900, this meteor crosses the 2000 level edge within
        // about 0.5 s.
        var lost = meteor(new Vector3(1900, 500, 0), new Vector3(200, 0, 0));
        // Moving 1 unit a second sideways at x = 50, this meteor meets nothing and stays inside
        // the edge.
        var passing = meteor(new Vector3(50, 500, 0), new Vector3(0, 0, 1));
        Run(1f);
        Assert.True(hit == null);
        Assert.True(lost == null);
        Assert.False(passing == null);
        // Only the impact plays the explosion clip; the meteor that leaves past the edge is
        // destroyed without it.
        Assert.Equal(1, AudioSource.Played.Count(n => n == "MeteorBoom"));
    }

    [Fact]
    public void AnimationTestControllerSetsParametersFromKeys()
    {
        var end = new Play("EndGame"); // any key would start the game from the menu; the end screen wants Return only
        var go = Obj("Rig", Vector3.zero);
        var animator = Put<Animator>(go);
        Put<AnimationTestController>(go, "testObjects", new[]
        {
            new AnimationTestObject { variableType = VariableType.Bool, variableName = "Run", input = KeyCode.W },
            new AnimationTestObject { variableType = VariableType.Int, variableName = "Idle", input = KeyCode.W, invertValue = true },
            new AnimationTestObject { variableType = VariableType.Float, variableName = "Speed", input = KeyCode.S },
            new AnimationTestObject { variableType = VariableType.Trigger, variableName = "Fire", input = KeyCode.F },
        });
        // Keys count only for their own step: during this one W and F are down, so Run is true,
        // the inverted Idle reads 0 and the Fire trigger is set.
        end.Feed("0.1 W F");
        Assert.True(animator.GetBool("Run"));
        Assert.Equal(0, animator.GetInteger("Idle"));
        Assert.True(animator.GetBool("Fire"));
        // W is no longer down, so Run turns false and the inverted Idle becomes 1, while S drives
        // the Speed float to 1.
        end.Feed("0.1 S");
        Assert.False(animator.GetBool("Run"));
        Assert.Equal(1, animator.GetInteger("Idle"));
        Assert.Equal(1f, animator.GetFloat("Speed"));
    }

    [Fact]
    public void IKTestPinsTheRightHandToItsObject()
    {
        var go = Obj("Arm", Vector3.zero);
        var animator = Put<Animator>(go);
        var handle = Obj("Handle", new Vector3(1, 2, 3));
        handle.transform.rotation = Quaternion.Euler(0, 90, 0);
        Put<IK_Test>(go, "IK_Object", handle.transform, "IK_Weight", 0.5f);
        Run(0.05f);
        go.SendMessage("OnAnimatorIK"); // the animator's IK pass
        Assert.Equal(0.5f, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
        Near(new Vector3(1, 2, 3), animator.GetIKPosition(AvatarIKGoal.RightHand));
        // The expected rotation is the handle's 90° yaw followed by a −90° turn about its own z
        // axis, so the hand's rotation is not the handle's unchanged.
        Close(0f, Quaternion.Angle(Quaternion.Euler(0, 90, -90), animator.GetIKRotation(AvatarIKGoal.RightHand)), 0.1f);
    }

    [Fact]
    public void StressManagerIsAtCapFromTheLimit()
    {
        var manager = Put<StressManager>(new GameObject("StressManager"), "PopulationLimit", 3);
        for (int i = 0; i < 3; i++)
        {
            // AtCap is true only once the count reaches PopulationLimit: false at 0, 1 and 2, true
            // at 3, and false again after one decrease.
            Assert.False(manager.AtCap());
            manager.IncreasePop();
        }
        Assert.True(manager.AtCap());
        manager.DecreasePop();
        Assert.False(manager.AtCap());
        Assert.Equal(2, manager.GetPop());
    }

    [Fact]
    public void UIAnimationAlphaFadesOutThenInAfterItsDelay()
    {
        var go = Scenes.Ui("Panel", null, typeof(CanvasGroup));
        var group = go.GetComponent<CanvasGroup>();
        var linear = AnimationCurve.Linear(0, 0, 1, 1);
        // Both curves run linearly from 0 to 1, so elapsed time converts directly into alpha.
        var fades = Put<UIAnimation_Alpha>(go, "fadeOutTime", 0.5f, "fadeOutCurve", linear, "fadeInTime", 0.5f, "fadeInDelay", 0.5f, "opaqueCurve", linear);
        fades.FadeOut_TransparentAlpha(group);
        Run(0.25f);
        // A quarter second into a half-second linear fade-out gives 1 − 0.5 = 0.5.
        Close(0.5f, group.alpha, 0.05f);
        Run(0.3f);
        Close(0f, group.alpha);
        // Passed true, the fade-in waits: alpha is still 0 at 0.4 s and 1 by 1.1 s, after the 0.5
        // s delay and the 0.5 s fade.
        fades.FadeIn_OpaqueAlpha(group, true);
        Run(0.4f);
        Close(0f, group.alpha);
        Run(0.7f);
        Close(1f, group.alpha);
    }

    [Fact]
    public void UIAnimationColorTintsAfterItsDelay()
    {
        var go = Scenes.Ui("Banner", null, typeof(Image));
        var image = go.GetComponent<Image>();
        Put<UIAnimation_Color>(go, "customColor", Color.red, "time", 0.5f, "delayTime", 0.5f, "colorCurve", AnimationCurve.Linear(0, 0, 1, 1))
            .ColorTo((RectTransform)go.transform, true);
        Run(0.4f);
        // A new Image is white, so green stays 1 through the 0.5 s delay and falls to 0 once the
        // tint to red has run.
        Close(1f, image.color.g);
        Run(0.7f);
        Close(0f, image.color.g);
        Close(1f, image.color.r);
    }

    [Fact]
    public void ObjectivesShowsEachStepsImageAndText()
    {
        var panel = Scenes.Ui("TutorialObjectives", null);
        var image = Scenes.Ui("Image", panel.transform, typeof(Image)).GetComponent<Image>();
        var text = Scenes.Ui("Text", panel.transform, typeof(Text)).GetComponent<Text>();
        var sprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "Step" + i }).ToArray();
        var words = new[] { "Move", "Shoot", "Jump", "Revive" };
        var objectives = Put<Objectives>(panel, "ObjectivesGroup", panel, "ObjectivesImage", image, "ObjectivesImageArray", sprites,
            "ObjectivesText", text, "ObjectivesStringArray", words);
        var steps = new Action[] { objectives.ChangeToStep_1, objectives.ChangeToStep_2, objectives.ChangeToStep_3, objectives.ChangeToStep_4 };
        for (int i = 0; i < 4; i++)
        {
            steps[i]();
            Assert.Same(sprites[i], image.sprite);
            // Texts is keyed by the object's path, parent name then child name, and each step must
            // show the matching entry of both arrays.
            Assert.Equal(words[i], play.Texts["TutorialObjectives/Text"]);
        }
    }

    [Fact]
    public void PlanetJumpButtonSetsUpAndLightsOnHover()
    {
        var button = new GameObject("PlanetButton");
        button.SetActive(false); // fields are set before Awake, as in a scene
        Put<Button>(button);
        var highlight = Scenes.Ui("ButtonHighlight", button.transform, typeof(Image)).GetComponent<Image>();
        var ring = Scenes.Ui("ThreatLevelRing", button.transform, typeof(Image)).GetComponent<Image>();
        var name = Scenes.Ui("PlanetName", button.transform, typeof(Text)).GetComponent<Text>();
        // Four icons, Player1 to Player4, of which only player 2 is marked as on the planet; after
        // setup only that icon is active.
        for (int p = 1; p <= 4; p++) Put<PlayerIconController>(Scenes.Ui("Player" + p + "_Icon", button.transform, typeof(Image)), "IsPlayerOnPlanet", p == 2);
        var rings = Enumerable.Range(0, 5).Select(i => new Sprite { name = "Threat" + i }).ToArray();
        // ThreatLevel 7 is beyond the five ring sprites, and the ring shown is the last one,
        // rings[4]; the planet name appears upper-cased.
        var controller = Put<PlanetJump_ButtonController>(button, "ButtonHighlight", highlight.gameObject, "TextToNamePlanet", "Mars",
            "ThreatRingSprites", rings, "ThreatLevel", 7);
        button.SetActive(true);
        Run(0.1f);
        Assert.Same(rings[4], ring.sprite);
        Assert.Equal("MARS", name.text);
        Assert.Equal(new[] { false, true, false, false }, Enumerable.Range(1, 4).Select(p => button.transform.Find("Player" + p + "_Icon").gameObject.activeSelf));
        // Before hovering, the highlight is fully transparent and the ring has not turned.
        Close(0f, highlight.canvasRenderer.GetAlpha());
        Close(0f, ring.transform.localEulerAngles.z); // the spin waits, paused
        controller.OnPointerEnter(new PointerEventData(null));
        Run(0.5f);
        // Half a second of hover brings both the highlight and the name to full alpha.
        Close(1f, highlight.canvasRenderer.GetAlpha());
        Close(1f, name.canvasRenderer.GetAlpha());
        Close(30f, ring.transform.localEulerAngles.z, 1f); // 60 degrees a second while hovered
        controller.OnPointerExit(new PointerEventData(null));
        Run(0.3f);
        // 0.3 s after the pointer leaves, the name has faded back to 0.
        Close(0f, name.canvasRenderer.GetAlpha());
    }

    [Fact]
    public void VacuumColliderFlagsAndPullsSuckableTargets()
    {
        var vacuum = Obj("Vacuum", new Vector3(0, 500, 0));
        Put<Vacuum>(vacuum, "InitialSuctionForce", 4f);
        var mouth = Obj("VacuumCollider", Vector3.zero, vacuum.transform);
        Put<SphereCollider>(mouth, "isTrigger", true, "radius", 3f);
        Put<VacuumCollider>(mouth);
        // The mouth has a Rigidbody once VacuumCollider is added; making it kinematic keeps
        // physics from moving it.
        mouth.GetComponent<Rigidbody>().isKinematic = true;
        Func<string, Vector3, bool, SuctionTarget> target = (name, at, suckable) =>
        {
            var go = Obj(name, at);
            Put<SphereCollider>(go);
            Put<Rigidbody>(go, "useGravity", false);
            return Put<SuctionTarget>(go, "Suckable", suckable);
        };
        // The loot at x = 2 and the rock at z = 2 are both inside the mouth's 3-unit trigger, so
        // only Suckable decides which one is pulled.
        var loot = target("Loot", new Vector3(2, 500, 0), true);
        var rock = target("Rock", new Vector3(0, 500, 2), false);
        Run(0.05f);
        Assert.True(loot.IsBeingSuctioned);
        // The pulled velocity is (−4, 0, 0): the InitialSuctionForce of 4, pointing from the loot
        // back toward the vacuum.
        Near(new Vector3(-4, 0, 0), loot.GetComponent<Rigidbody>().velocity);
        Assert.False(rock.IsBeingSuctioned);
        Near(Vector3.zero, rock.GetComponent<Rigidbody>().velocity);
        loot.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Moved 20 units out, far beyond the 3-unit trigger, the loot loses its suctioned flag;
        // its velocity is zeroed first so the teleport is the only change.
        loot.transform.position = new Vector3(20, 500, 0);
        Run(0.05f);
        Assert.False(loot.IsBeingSuctioned);
    }
}
