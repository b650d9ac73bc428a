/*
 * On touching an object that has a Bonus, plays the collect sound, makes that Bonus award itself,
 * and floats a coins label upward for one second before hiding it and resetting its position.
 */
using UnityEngine;

public class BonusPickup : MonoBehaviour
{
	public AudioClip CollectSound;
	public TextMesh CashText;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnTriggerEnter (Collider hit)
	{
		if (hit.transform.GetComponent<Bonus> () != null) {
			playSound (CollectSound);
			hit.transform.SendMessage ("giveBonus", SendMessageOptions.DontRequireReceiver);
			int value = hit.transform.GetComponent<Bonus> ().value;
			// While the label is still showing, later pickups are still awarded but show no new
			// label.
			if(!CashText.gameObject.activeSelf)
			{
				CashText.text = value + " Coins";
				CashText.gameObject.SetActive(true);
				LeanTween.moveLocalY(CashText.gameObject,6000f,1f).setOnComplete(HideCashText);
			}
		}	
	}

	void HideCashText()
	{
		CashText.gameObject.transform.localPosition = new Vector3(-43.9f,5616.0f,9.82f);
		CashText.gameObject.SetActive(false);
	}
	void playSound(AudioClip sound)
	{
		if(sound!=null)
		{
			gameObject.GetComponent<AudioSource>().PlayOneShot(sound);		
		}
	}

}
