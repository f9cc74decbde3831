/*
 * Starts the boss's move animation. On the first frame the AI manager reports it can attack, it
 * fires the attack animation, puts the attack shader on every child renderer, starts BlinkEffect's
 * attack sequence and hides the shadow.
 */
using UnityEngine;

public class BossAnimationController : MonoBehaviour
{
	public Shader AttackShader;
	public GameObject Shadow;

	private Animator animator;
	private AIManager ai;
	private BlinkEffect blinkEffect;
	private bool Attacking;
	
	void Start()
	{
		Attacking = false;
		ai = Singleton<AIManager>.Instance;
		animator = GetComponentInChildren<Animator>();
		animator.SetTrigger("Move");
		blinkEffect = FindObjectOfType<BlinkEffect>();
	}

	void SwitchShaders()
	{
		Debug.Log("SwitchShaders");
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in renderers)
		{
			// Reading material gives each renderer its own instance, so the shared material keeps
			// its shader.
			r.material.shader = AttackShader;
		}
	}
	
	void Update()
	{
		// Attacking latches, so this block runs once only.
		if (!Attacking && ai.CanAttack)
		{
			Attacking = true;
			animator.SetTrigger("Attack");
			
			SwitchShaders();
			
			blinkEffect.Attack();
			Shadow.SetActive(false);
		}
	}
}
