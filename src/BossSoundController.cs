/*
 * Polls once a second to play boss ambience, and plays the attack and stone sounds once when the
 * AI can attack.
 */
using UnityEngine;

public class BossSoundController : MonoBehaviour
{
	public AudioSource Attack;
	public AudioSource Stone;
	public AudioSource Ambient;

	private AIManager ai;
	private bool Attacked;
	public float Volume = 1;

	void Start()
	{
		ai = Singleton<AIManager>.Instance;

		InvokeRepeating("InvokedCheckSound", 1, 1);
		Attacked = false;


	}
	
	void InvokedCheckSound()
	{
		// A clip still playing skips this poll; otherwise a 25% chance picks the movement sound
		// over the ambient one.
		if(Ambient.isPlaying) return;

		if(Random.value > 0.75f)
			SFX.I.Play3DFrom(SFX.I.BossMovement, Ambient, Volume);
		else
			SFX.I.Play3DFrom(SFX.I.BossAmbient, Ambient, Volume);
	}
	
	void Update()
	{
		if(ai.CanAttack)
		{
			// Attacked latches, so both clips start only on the first qualifying frame.
			if(Attacked) return;
			
			Attacked = true;

			if(!Attack.isPlaying)
				SFX.I.Play3DFrom(SFX.I.BossAttackB, Attack);

			
			if(!Stone.isPlaying)
				SFX.I.Play3DFrom(SFX.I.Stone, Stone);
		}
	}
}
