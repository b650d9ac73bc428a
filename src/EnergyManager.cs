using UnityEngine;

/// <summary>
/// Energy, kept in PlayerPrefs: each retry takes one, a level-up fills it.
/// </summary>
public static class EnergyManager {

	const int MAX_ENERGY = 5;

	static int Energy {
		get { return PlayerPrefs.GetInt("Energy", MAX_ENERGY); }
		set { PlayerPrefs.SetInt("Energy", value); }
	}

	public static bool HasEnoughEnergyToPlay() { return Energy > 0; }

	public static void UseEnergy() { Energy = Energy - 1; }

	public static void FillEnergy() { Energy = MAX_ENERGY; }
}
