/*
 * Keeps the SFX and music volumes as 0–1 values, forwards each change to the sound engine, and
 * loads the Main bank at most once per run.
 */
using UnityEngine;

public static class AudioSettings {
	
	
	static bool BankLoaded = false; // so only loads once

	static float SFXVolume =1f, MusicVolume = 1f;
	public static void SetSFXVolume(float volume)
	{
		// The volume is clamped to 0–1 and then sent as a 0–100 RTPC value, so 1.4 becomes 1 and
		// is sent as 100.
		if (volume> 1f)
			volume = 1f;
		if (volume < 0f)
			volume = 0f;
		SFXVolume = volume;
		
		AkSoundEngine.SetRTPCValue("SFX_Volume",volume*100f);
	}
	
	public static float GetSFXVolume()
	{
		return SFXVolume;
	}
	
	public static void SetMusicVolume(float volume)
	{
		if (volume> 1f)
			volume = 1f;
		if (volume < 0f)
			volume = 0f;
		
		MusicVolume = volume;
		
		AkSoundEngine.SetRTPCValue("Music_Volume",volume*100f);
	}
	
	public static float GetMusicVolume()
	{
		return MusicVolume;
	}
	
	
	public static void LoadBank()
	{
		if (BankLoaded)
			return;
		
		AkBankManager.LoadBank("Main");
		
		BankLoaded = true;
	}
	
	
}
