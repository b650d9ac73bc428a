using UnityEngine;

/// <summary>
/// Small helpers the HUD shares.
/// </summary>
public static class Methods {

	public static void pauseGame() { Time.timeScale = 0; }

	public static void resumeGame() { Time.timeScale = 1; }

	public static void UpdateText(TextMesh textMesh, string text) { textMesh.text = text; }

	public static void playSound(AudioSource sound) { sound.Play(); }
}
