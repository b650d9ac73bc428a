/*
 * Awards the pickup's value to the HUD as cash, health or time by bonusType, then destroys the
 * pickup; BonusPickup reaches the private giveBonus by name via SendMessage.
 */
using UnityEngine;

public class Bonus : MonoBehaviour {
	public enum BonusType {TIME,HEALTH,CASH,NONE};
	public BonusType bonusType;
	public int value;
	private HudScript hud;
	private bool isBonusAwarded;

	// Use this for initialization
	void Start ()
	{
		hud = FindObjectOfType<HudScript>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	private void giveBonus()
	{
		hud = FindObjectOfType<HudScript>();

		if(!isBonusAwarded)
		{
			// NONE matches no case, so nothing is awarded, yet the pickup is still destroyed.
			switch(bonusType)
			{
				case BonusType.CASH:
					hud.onCashPicked(value);
					break;
				case BonusType.HEALTH:
					hud.onHealthPicked(value);
					break;
				case BonusType.TIME:
					hud.onTimePicked(value);
					break;
			}
		}

		isBonusAwarded = true;

		Destroy(gameObject);
	}
}
