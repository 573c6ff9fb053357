/*
 * Drives the player: taps add upward force, physics holds a fixed forward speed, and collisions
 * spawn a short-lived effect with a sound. Touching a ground layer starts a timed dying-then-dead
 * sequence. GameFinished is true from the moment dying starts and blocks input, physics and
 * scoring. GUIBehaviour.InModalMenu pauses input and physics. The sound switch is stored in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class PlayerController : MonoBehaviour {

	bool dying = false;
	bool dead = false;

	public float speed = 1;
	public float flyForce = 700;
	public bool jump = false;

	public LayerMask whatIsGround;

	GameObject particle;

	Vector2 lastCollide;
	Vector2 lastStop;

	Animator anim;
	AudioSource[] hit;
	AudioSource[] fly;
	int flyPhase = 0;

	public bool EnableSound { get; set; }

	float lastTap;

	void Start() {
		anim = GetComponent<Animator>();
		AudioSource[] s = GetComponents<AudioSource>();
		// Needs at least five AudioSources on the object: the first two are tap sounds and the
		// next three are hit sounds.
		fly = new AudioSource[] {s[0], s[1]};
		hit = new AudioSource[] {s[2], s[3], s[4]};
		particle = GameObject.Find("particle");
		lastCollide = new Vector2(transform.position.x, transform.position.y);
		lastStop = transform.position;
		lastTap = Time.time;
		// On first run sound defaults to on and is saved as 1.
		if (PlayerPrefs.HasKey("EnableSound")) {
			EnableSound = PlayerPrefs.GetInt("EnableSound") > 0;
		} else {
			EnableSound = true;
			PlayerPrefs.SetInt("EnableSound", EnableSound ? 1 : 0);
		}
	}

	/// <summary>
	/// Every half second, unless a modal menu is open, turns the body to face along its velocity;
	/// stops once the round is over.
	/// </summary>
	IEnumerator FixAngle() {
		while(true) {
			if (GameFinished)
				yield break;
			yield return new WaitForSeconds(0.5f);
			if (!GUIBehaviour.InModalMenu) {
				float angle = Mathf.Atan2 (rigidbody2D.velocity.y, rigidbody2D.velocity.x) * 180 / Mathf.PI;
				transform.rotation = Quaternion.AngleAxis(angle,Vector3.forward);
				Debug.Log (" transform.rotation " + transform.rotation);
			}
			yield return new WaitForFixedUpdate();
		}
	}

	void FixedUpdate() {
		if (GameFinished || GUIBehaviour.InModalMenu)
           	return;
		anim.SetFloat("vSpeed", rigidbody2D.velocity.y);
		// Horizontal velocity is reset to speed every physics step, so forward motion stays
		// constant whatever forces act.
		rigidbody2D.velocity = new Vector2(speed, rigidbody2D.velocity.y);
		float angle = Mathf.Atan2 (rigidbody2D.velocity.y, rigidbody2D.velocity.x) * 180 / Mathf.PI;
		// Tilts 5 degrees while climbing more steeply than 5 degrees, and stays level otherwise.
		if (angle > 5.0f) {
			angle = 5.0f;
		} else {
			angle = 0;
		}
 		transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
	}

	void Update() {
		if (GameFinished || GUIBehaviour.InModalMenu)
			return;
		jump = false;
		anim.SetBool("Jump", jump);
		if (((Input.mousePresent && Input.GetMouseButtonDown(0)) ||
			 (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))) {
			// Taps are ignored above y 4.9, which caps how high the player can climb.
			if (rigidbody2D.transform.position.y < 4.9f) {
				rigidbody2D.AddForce(new Vector2(0, flyForce));
				jump = true;
				// Alternates between the two tap sounds.
				flyPhase = (flyPhase + 1) % fly.Length;
				PlayFlySound();
				lastTap = Time.time;
				anim.SetBool("Jump", jump);
			}
		}
		if (dying)
			return;
	}



	void LateUpdate() {
	}

	IEnumerator StartBoom(GameObject g) {
		yield return new WaitForSeconds(1.0f);
		Destroy(g);
	}

	IEnumerator StartDead() {
		yield return new WaitForSeconds(2.0f);
		anim.SetBool("Die", false);
		anim.SetBool("Dead", true);
	}

	/// <summary>
	/// GameFinished becomes true at once. After 2 s the animator switches to Die, and StartDead
	/// switches it to Dead 2 s after that.
	/// </summary>
	IEnumerator StartDying() {
		dying = true;
		ScoreBoard.EndGame();
		anim.SetBool("Dying", dying);
		yield return new WaitForSeconds(2.0f);
		dying = false;
		dead = true;
		anim.SetBool("Dying", dying);
		anim.SetBool("Die", dead);
		StartCoroutine("StartDead");
	}

	void OnCollisionEnter2D(Collision2D collision) {
		Vector2 pos = collision.contacts[0].point;
		Vector2 position = rigidbody2D.transform.position;
		// An effect fires only if the contact point is more than about 0.45 units (squared
		// distance 0.2) from the last one and the body has moved since, so resting contacts don't
		// repeat it.
		bool moved = (lastStop - position).sqrMagnitude > 0.05f;
		if ((lastCollide - pos).SqrMagnitude() > 0.2 && moved) {
			lastCollide = pos;
			lastStop = position;
			GameObject go = Instantiate(particle, pos, transform.rotation) as GameObject;
			go.GetComponent<Animator>().SetBool("Boom", true);
			// Integer Range returns -2 to 1, so the spin is -90, -45, 0 or 45 degrees per second.
			go.rigidbody2D.angularVelocity = 45 * Random.Range(-2, 2);
			PlayHitSound();
			StartCoroutine("StartBoom", go);
		}
		if (GameFinished)
			return;
		bool onGround = ((1 << collision.gameObject.layer) & whatIsGround.value) != 0;
		if (onGround) {
			StartDyingFunc();
		}
	}

	void StartDyingFunc() {
		StartCoroutine("StartDying", gameObject);
	}

	void PlayHitSound() {
		if (EnableSound) {
			hit[Random.Range(0, hit.Length)].Play();
		}
	}

	void PlayFlySound() {
		if (EnableSound) {
			fly[flyPhase].Play();
		}
	}

	public void BlockPass() {
		if (GameFinished)
			return;
		ScoreBoard.Increment();
	}

	public bool GameFinished {
		get {return (dying || dead);}
	}
}
