using UnityEngine;

public class SFX : MonoBehaviour
{
	public static SFX I;

	public AudioClip[] BossAttackA;
	public AudioClip[] Stone;
	public AudioClip[] BossAttackB;
	public AudioClip[] BossMovement;
	public AudioClip[] BossAmbient;
	public AudioClip[] Entrance;
	public AudioClip[] ReticuleActive;
	public AudioClip[] EntranceReticuleActive;
	public AudioClip[] FootSteps;
	public AudioClip[] Ambience;
	public AudioClip[] AmbienceA;
	public AudioClip[] AmbienceB;
	public AudioClip[] PickupCoin;
	public AudioClip[] PickupKey;
	public AudioClip[] DoorOpenNoKey;
	public AudioClip[] DoorOpenKey;
	public AudioClip[] DoorRattle;
	public AudioClip[] TrapWater;
	public AudioClip[] TrapSpikes;
	public AudioClip[] TrapTrapDoor;
	public AudioClip[] Fireball;
	public AudioClip[] Chains;
	public AudioClip[] Pendulum;
	public AudioClip[] VoidWind;
	public AudioClip[] Dead;
	public AudioClip[] UIPressPlay;
	public AudioClip[] BreathNormal;
	public AudioClip[] BreathFast1;
	public AudioClip[] BreathFast2;
	public AudioClip[] BreathFast3;
	public AudioClip[] BreathHold;
	public AudioClip[] BreathRelease;
	public AudioClip[] FireballHit;
	public AudioClip[] Win;
	public AudioClip[] EditorPlaceItem;
	public AudioClip[] EditorDeleteBlock;
	public AudioClip[] EditorPlaceTrap;
	public AudioClip[] EditorPressPlay;
	public AudioClip[] EditorAccept;
	public AudioClip[] EditorDecline;

	//Basic functionallity for singleton - For access by other scripts
	public void Awake()
	{
		I = this;
	}
	//For safety: On destroying the object, set the static pointer to null
	public void OnDestroy()
	{
		I = null;
	}

	public void Play2DFromIndexSingle(AudioClip[] set, int index)
	{
		// Stopping first means only one clip plays here at a time, unlike the PlayOneShot methods
		// below, whose sounds overlap.
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().clip = set[index];
		GetComponent<AudioSource>().Play();
	}

	public void Play2DFromIndex(AudioClip[] set, int index , float vol = 1.0f)
	{
		GetComponent<AudioSource>().PlayOneShot(set[index], vol);
	}

	public void Play2DFrom(AudioClip[] set, float vol = 1.0f)
	{
		// Random.Range with int bounds excludes the maximum, so the index runs from 0 to Length -
		// 1; an empty set throws.
		GetComponent<AudioSource>().PlayOneShot(set[Random.Range(0, set.Length)], vol);
	}

	public void Play3DFrom(AudioClip[] set, AudioSource src, float vol = 1.0f)
	{
		// Fully 3D with linear rolloff: full volume within 1 unit, fading to silence at 32.
		src.spatialBlend = 1.0f;
		src.spread = 360;
		src.minDistance = 1.0f;
		src.maxDistance = 32.0f;
		src.rolloffMode = UnityEngine.AudioRolloffMode.Linear;
		src.clip = set[Random.Range(0, set.Length)];
		src.volume = vol;
		src.Play();
	}

	public void Play3DFromIndex(AudioClip[] set, AudioSource src, int index)
	{
		src.spatialBlend = 1.0f;
		src.spread = 360;
		src.minDistance = 1.0f;
		src.maxDistance = 32.0f;
		src.rolloffMode = UnityEngine.AudioRolloffMode.Linear;
		// Unlike Play3DFrom, this leaves the volume as the source already had it.
		src.clip = set[index];
		src.Play();
	}
}
