/*
 * Rotatable item that eases three pendulum heads toward a shared target rotation about the z axis.
 * Init picks random fall and wait intervals from GameBalancing and starts a timed loop. In that
 * loop, inv_Activate and inv_Deactivate each reverse the target angle, play the pendulum sound and
 * schedule each other. Update moves the left, middle and right heads at slightly different speeds,
 * so they trail one another.
 */
using UnityEngine;

public class EnvironmentItemPendulum : EnvironmentItemRotatable {
	
	[SerializeField] private GameObject m_PendulumHeadLeft;
	[SerializeField] private GameObject m_PendulumHeadMiddle;
	[SerializeField] private GameObject m_PendulumHeadRight;
	
	private bool isActivated;
	private float fallFrequency = 5.0f;
	private float waitFrequency = 5.0f;
	private Quaternion targetRotation;
	private Vector3 rotationVector;
	
	private float leftZRotation = 22f;
	private float rightZRotation = -22f;
	private AudioSource sfx;


	#region Initialization & Deinitialization
	
	protected override void Init () {
		
		base.Init();
		
		targetRotation = Quaternion.identity;
		rotationVector = Vector3.zero;
		
		fallFrequency = Random.Range(Singleton<GameBalancing>.Instance.PendulumFallFrequencyMin, Singleton<GameBalancing>.Instance.PendulumFallFrequencyMax);
		waitFrequency = Random.Range(Singleton<GameBalancing>.Instance.PendulumWaitMin, Singleton<GameBalancing>.Instance.PendulumWaitMax);
		
		// Cancelling both timers first means a repeated Init leaves only one loop running.
		CancelInvoke("inv_Activate");
		CancelInvoke("inv_Deactivate");
		// The loop starts with a swing at no delay, not after a fall interval.
		Invoke("inv_Activate", 0);
		
		sfx = gameObject.AddComponent<AudioSource>();
	}
	
	#endregion


	#region Business Logic
	
	/// <summary>
	/// Each half-cycle schedules the other. After the first swing comes the wait interval, and
	/// after the return swing the fall interval. For example, wait 2 and fall 3 give a full cycle
	/// of 5 seconds.
	/// </summary>
	private void inv_Activate() {
		
		Activate(true);
		SFX.I.Play3DFrom(SFX.I.Pendulum, sfx);
		Invoke("inv_Deactivate", waitFrequency);
	}
	
	private void inv_Deactivate() {
		
		Activate(false);
		SFX.I.Play3DFrom(SFX.I.Pendulum, sfx);
		Invoke("inv_Activate", fallFrequency);
	}

	public override void Activate(bool isActive) {
		
		isActivated = isActive;
		
		// Flips between 22 and -22 degrees on each call whatever isActive is, so every call reverses
		// the swing; it starts at 22 because z begins at 0.
		rotationVector.z = (rotationVector.z == leftZRotation) ? rightZRotation : leftZRotation;
		
		targetRotation.eulerAngles = rotationVector;
	}

	#endregion

	/// <summary>
	/// Each frame a head covers deltaTime times its speed of the remaining angle, so its motion
	/// slows as it nears the target. For example, speed 4 at 60 fps closes about 6.7% per frame for
	/// the middle head. The left head uses speed minus 1.5 and the right speed plus 1.5.
	/// Quaternion.Lerp clamps the factor to 0..1, so a PendulumMoveSpeed under 1.5 leaves the left
	/// head still.
	/// </summary>
	void Update () {
		
		m_PendulumHeadLeft.transform.localRotation	= Quaternion.Lerp(m_PendulumHeadLeft.transform.localRotation, targetRotation, Time.deltaTime * (Singleton<GameBalancing>.Instance.PendulumMoveSpeed - 1.5f));
		m_PendulumHeadMiddle.transform.localRotation = Quaternion.Lerp(m_PendulumHeadMiddle.transform.localRotation, targetRotation, Time.deltaTime * Singleton<GameBalancing>.Instance.PendulumMoveSpeed);
		m_PendulumHeadRight.transform.localRotation = Quaternion.Lerp(m_PendulumHeadRight.transform.localRotation, targetRotation, Time.deltaTime * (Singleton<GameBalancing>.Instance.PendulumMoveSpeed + 1.5f));
	}
}
