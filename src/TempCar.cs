/*
 * Drives a car's nitro: touching objects named Nitro banks charges, and pressing nitro spends one
 * charge for a boost that drains to zero over nitroTime seconds. Once the ranking's countdown
 * ends, it also switches the child attack on, one time only.
 */
using UnityEngine;

public class TempCar : MonoBehaviour {

	private ACInput input;
	private float nitro;
	private int nitroCount;
	private bool inNitro;
	public float nitroBoost = 0.5f;
	public float nitroTime = 3;
	private ACAttack attack;
	private bool attackTurnedOn;
	private ranking rankScript;

	public void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "Nitro")
		{
			nitroCount++;
			input.EnableNitroTex(true);
		}
	}

	void Start () {
		input = FindObjectOfType(typeof(ACInput)) as ACInput;
		attack = transform.GetComponentInChildren<ACAttack>();
		attackTurnedOn = false;

		rankScript = FindObjectOfType(typeof(ranking)) as ranking;
	}

	void Update () {
		
		// While the countdown runs, nothing happens: the attack is not switched on and nitro
		// neither drains nor fires.
		if(rankScript.IsDoingCountdown())
		 return;

		if(!attackTurnedOn)
		{
			attack.SetActive(true);
			attackTurnedOn = true;
		}

		if(nitro > 0)
		{
			// Drains nitroBoost over nitroTime seconds: with 0.5 and 3, each frame removes
			// 0.5*dt/3, so the boost reaches zero after 3 s.
			nitro = Mathf.Max(nitro-nitroBoost*(Time.deltaTime/nitroTime), 0);
			if(nitro == 0)
			{
				attack.SetInNitro(false);
				inNitro = false;
			}
		}

		// A press during a boost refills nitro to full and spends another charge instead of
		// stacking.
		if(input.GetNitro() && nitroCount > 0)
		{
			nitro = nitroBoost;
			attack.SetInNitro(true);
			nitroCount--;
			inNitro = true;
			if(nitroCount == 0)
			{
				input.EnableNitroTex(false);
			}
		}

	}

	public bool IsInNitro()
	{
		return inNitro;
	}
}
