/*
 * Declares option enums for anti-aliasing, bloom blending, HDR bloom and lens flare styles.
 */
namespace UnityStandardAssets.ImageEffects
{
    public enum AAMode
    {
        FXAA2,
        FXAA3Console,
        FXAA1PresetA,
        FXAA1PresetB,
        NFAA,
        SSAA,
        DLAA,
    }

    public enum BloomScreenBlendMode
    {
        Screen,
        Add,
    }

    /// <summary>
    /// Auto is the zero value, so an unset HDRBloomMode reads as Auto.
    /// </summary>
    public enum HDRBloomMode
    {
        Auto,
        On,
        Off,
    }

    public enum LensflareStyle34
    {
        Ghosting,
        Anamorphic,
        Combined,
    }

    public enum TweakMode34
    {
        Basic,
        Complex,
    }
}
