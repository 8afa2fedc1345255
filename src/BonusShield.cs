/*
 * Manages two pickups on the player: a shield that absorbs a set number of hits, and a timed
 * invincibility. Collecting either pickup shows its model and starts a one-second grow animation
 * along the shared shieldScale curve. Update runs the timers and scaling, and Hit spends shield
 * charges.
 */
using UnityEngine;

public class BonusShield : MonoBehaviour 
{
	[SerializeField]
	private GameObject shieldModel;

	[SerializeField]
	private GameObject invincibilityModel;

	[SerializeField]
	private AnimationCurve shieldScale;

	[SerializeField]
	private float invMult;

	public int remainingCollisions = 0;
	public float invincibilityTime = 0f;

	/// <summary>
	/// The same 0..1 progress value drives both the grow-in and shrink-out animations of the shield
	/// model.
	/// </summary>
	private float _partOfShieldLifetime;
	private float _parOfInvincibilityLifetime;
	private bool _shildScaleIn;
	private bool _shildScaleOut;

	private void Start() 
	{
		shieldModel.SetActive(false);
		invincibilityModel.SetActive(false);
	}

	public void CollectShiled()
	{
		remainingCollisions = OptionsContainer.shieldStrength;

		shieldModel.SetActive(true);

		_partOfShieldLifetime = 0f;
		_shildScaleIn = true;
		_shildScaleOut = false;
	}

	public void CollectInvincibility()
	{
		invincibilityModel.SetActive(true);
		invincibilityTime = OptionsContainer.invincibilityTime;
		_parOfInvincibilityLifetime = 0;		
	}

	private void Update() {
		if(invincibilityTime > 0) {
			invincibilityTime -= Time.deltaTime;
			
			// Grows the model over the first second after pickup.
			if(_parOfInvincibilityLifetime < 1) {
				_parOfInvincibilityLifetime += Time.deltaTime;
				_parOfInvincibilityLifetime = Mathf.Clamp01(_parOfInvincibilityLifetime);

				var scale = ((invMult) * shieldScale.Evaluate(_parOfInvincibilityLifetime));
				invincibilityModel.transform.localScale = new Vector3(scale, scale, scale);
			}

			// In the final second the remaining time drives the curve, so the model shrinks. This
			// block runs after the grow block, so its scale wins whenever both apply.
			if(invincibilityTime < 1) {
				var scale = ((invMult) * shieldScale.Evaluate(invincibilityTime));
				invincibilityModel.transform.localScale = new Vector3(scale, scale, scale);
			}

			if(invincibilityTime < 0f) {
				invincibilityTime = 0f;
				invincibilityModel.SetActive(false);
			}
		}

		if(_shildScaleIn) {
			_partOfShieldLifetime += Time.deltaTime;
			_partOfShieldLifetime = Mathf.Clamp01(_partOfShieldLifetime);

			var scale = shieldScale.Evaluate(_partOfShieldLifetime);
			shieldModel.transform.localScale = new Vector3(scale, scale, scale);

			if(_partOfShieldLifetime == 1) {
				_shildScaleIn = false;
			}
		}

		if(_shildScaleOut)
		{
			_partOfShieldLifetime += Time.deltaTime;
			_partOfShieldLifetime = Mathf.Clamp01(_partOfShieldLifetime);

			// Evaluating at 1 - progress plays the grow curve in reverse.
			var scale = shieldScale.Evaluate(1 - _partOfShieldLifetime);
			shieldModel.transform.localScale = new Vector3(scale, scale, scale);

			if(_partOfShieldLifetime == 1) {
				_shildScaleOut = false;

				shieldModel.SetActive(false);
			}
		}
	}

	public void Hit(float damage) 
	{
		// While invincible, hits cost no shield charges.
		if(invincibilityTime > 0)
			return;

		// Every hit costs at least one charge, and fractional damage rounds down. Damage 2.7 costs
		// 2 and damage 0.3 costs 1.
		remainingCollisions -= Mathf.Max(Mathf.FloorToInt(damage), 1);
		
		if(remainingCollisions <= 0) 
		{
			// Clamps the count at zero and starts the shrink-out animation from the beginning.
			remainingCollisions = 0;
			_shildScaleOut = true;
			_partOfShieldLifetime = 0;
		}
	}		
}
