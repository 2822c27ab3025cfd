/// <summary>
/// Keeps aim sensitivity, aim inversion and volume settings as private static fields.
/// </summary>
internal static class OptionsData
{
    private static float AimSensitivity;
    private static bool InvertAim;
    private static float SFXVolume;
    private static float MusicVolume;
}
