/*
 * Runs timed visual sequences on this renderer by tweening a _Coverage shader value: a blink and
 * death on material 1, blood, attack and win on material 0. Attack and Blood stop the AI and
 * pathfinding, then Invoke Die. Die's fade ends by destroying the boss and calling the player
 * controller's Die. Win loads the next scene half a second after its fade ends.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class BlinkEffect : MonoBehaviour
{
	public PlayerController playerController;

	public Texture DeathTexture;
	public Texture BloodTexture;
	public Texture WinTexture;
	public Renderer DeathRenderer;

	private SpiralParticleEffect spell;
	private ParticleEmitter rock;
	private Transform boss;
    private Light mainLight;
	public bool Blinking = false;
	
	/// <summary>
	/// Fails with a null reference if the scene has no BossAnimationController or no object tagged
	/// MainLight.
	/// </summary>
	void Start()
	{
		spell = FindObjectOfType<SpiralParticleEffect>();
		rock = FindObjectOfType<ParticleEmitter>();
		boss = FindObjectOfType<BossAnimationController>().transform;
        mainLight = GameObject.FindGameObjectWithTag("MainLight").GetComponent<Light>();
	}

	public void SetParticle(ParticleEmitter coveringParticle)
	{
		rock = coveringParticle;
	}

	/// <summary>
	/// Coverage rises from 0 to 1 over one second, then the second tween, delayed one second,
	/// lowers it back; Blinking stays true for the full two seconds.
	/// </summary>
	public void Blink()
	{
		Blinking = true;
		LeanTween.value(gameObject, 0, 1, 1f).setOnUpdate((float val) =>
		          {
			GetComponent<Renderer>().materials[1].SetFloat("_Coverage", val);
		}).setEase(LeanTweenType.easeOutQuad);

		LeanTween.value(gameObject, 1, 0, 1f).setOnUpdate((float val) =>
		          {
			GetComponent<Renderer>().materials[1].SetFloat("_Coverage", val);
		}).setEase(LeanTweenType.easeOutQuad).setDelay(1).setOnComplete(OnBlinkComplete);
	}
	
	void OnBlinkComplete()
	{
		Blinking = false;
	}
	
	/// <summary>
	/// DeathComplete runs when the one-second coverage fade ends, while the light tween climbs from
	/// 0 to 0.5 over the same second.
	/// </summary>
	public void Die()
	{
        Analytics.CustomEvent("Dead");

        Singleton<SceneTransitionManager>.Instance.SetCurtainColour(Color.black);
        LeanTween.value(gameObject, 0, 0.5f, 1f).setOnUpdate((float val) =>
                  {
            mainLight.intensity = val;
        }).setEase(LeanTweenType.easeOutQuad);

        LeanTween.value(gameObject, 0, 1, 1f).setOnUpdate((float val) =>
                  {
			GetComponent<Renderer>().materials[1].SetFloat("_Coverage", val);
		}).setEase(LeanTweenType.easeOutQuad).setOnComplete(DeathComplete);

		if(DeathRenderer != null)
			DeathRenderer.material.mainTexture = DeathTexture;
	}
	
	public void Win()
	{
		Analytics.CustomEvent("Win");
        Singleton<SceneTransitionManager>.Instance.SetCurtainColour(Color.white);

		GetComponent<Renderer>().materials[0].SetTexture("_DiffuseTex", WinTexture);
		LeanTween.value(gameObject, 0, 1, 1f).setOnUpdate((float val) =>
		          {
			GetComponent<Renderer>().materials[0].SetFloat("_Coverage", val);
		}).setEase(LeanTweenType.easeOutQuad).setOnComplete(OnWinComplete);
	}

	void OnWinComplete()
	{
		Invoke ("OnWinCompleteAction", 0.5f);
	}

	/// <summary>
	/// Cardboard mode always loads scene 4; otherwise TransitionController chooses the exit scene.
	/// </summary>
	void OnWinCompleteAction()
	{
		if(Singleton<GameManager>.Instance.CardboardMode)
		{
			Singleton<GameManager>.Instance.GotoScene(4, 0);
		}
		else
		{
			Singleton<GameManager>.Instance.GotoScene(TransitionController.CalculateExitScene(), 0);
		}
	}
	
	/// <summary>
	/// Die is invoked after one second, as the blood fade finishes.
	/// </summary>
	public void Blood()
	{
		GetComponent<Renderer>().materials[0].SetTexture("_DiffuseTex", BloodTexture);
		LeanTween.value(gameObject, 0, 1, 1f).setOnUpdate((float val) =>
		          {
			GetComponent<Renderer>().materials[0].SetFloat("_Coverage", val);
		}).setEase(LeanTweenType.easeOutQuad);

		RemoveObjects();

		Invoke("Die", 1);
	}

	void RemoveObjects()
	{
		FindObjectOfType<AIManager>().gameObject.SetActive(false);
		FindObjectOfType<AIPath>().enabled = false;
	}
	
	/// <summary>
	/// Timeline from the call: fog reaches 1 at 0.5s and hides the grid; the boss's Bob target
	/// moves and turns from 0.5s to 1.5s; coverage and light change from 1.5s; Die runs at 2.5s.
	/// </summary>
	public void Attack()
	{
		Singleton<UIMainGameManager>.Instance.Die();

		Analytics.CustomEvent("Attacked");
		LeanTween.value(gameObject, 0, 0.5f, 1f).setOnUpdate((float val) =>
                   {
            // This multiplies on every tween update, so intensity falls fast: after three updates
            // it is 0.3 cubed, about 0.027 of its start.
            mainLight.intensity *= 0.3f;
            GetComponent<Renderer>().materials[0].SetFloat("_Coverage", val);
		}).setEase(LeanTweenType.easeOutQuad).setDelay(1.5f);

        LeanTween.value(gameObject, RenderSettings.fogDensity, 1, 0.5f).setOnUpdate((float val) =>
                  {
            RenderSettings.fogDensity = val;
        }).setEase(LeanTweenType.easeOutQuad).setOnComplete(HideGrid);

		RemoveObjects();

		DeathTarget t = FindObjectOfType<DeathTarget>();

		// Reparenting lets the local tweens below bring the target to the DeathTarget's position
		// and turn it 180 degrees there.
		boss.GetComponent<Bob>().target.SetParent(t.transform);
		boss.GetComponent<CharacterController>().enabled = false;
		// Bob's LateUpdate would otherwise keep overwriting the target's height during the move.
		boss.GetComponent<Bob>().enabled = false;

		LeanTween.moveLocal(boss.GetComponent<Bob>().target.gameObject, Vector3.zero, 1).setDelay(0.5f);
		LeanTween.rotateLocal(boss.GetComponent<Bob>().target.gameObject, new Vector3(0, 180, 0), 1).setDelay(0.5f);

		Invoke ("Die", 2.5f);
	}

	private void HideGrid()
	{
		FindObjectOfType<EnvironmentGrid>().gameObject.SetActive(false);
	}

	private void DeathComplete()
	{
		Destroy(boss.gameObject);
		playerController.Die();
	}
}
