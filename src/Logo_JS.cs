/*
 * Sweeps this object back and forth along x, spawning a short-lived lightning ball and playing a
 * whoosh once per pass. Every left-edge turn narrows the borders and counts a loop. On the pass
 * after loopCount loops, time slows near the centre and the logo sprite and text fade in,
 * triggering the final effects and an explosion sound. When the fade ends, time is restored and
 * GoToMain loads goToScene. The per-pass flags are re-armed at each turn, so each spawn and sound
 * fires once per pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Logo_JS : MonoBehaviour
{
	public string goToScene;
	public Transform lightningBall;
	public int speed;
	public int div;
	public int loopCount;
	public float timeScale;
	public int slowMotionDist;
	public Vector2 borders;

	private bool moveRight;
	private int loop;
	private Vector2 _borders;
	private bool move = true;
	private bool instantiateLightBall = true;
	private bool showLogo;

	public GameObject[] finalEffects;
	public float logoShowSpeedFactor;
	public float showEffAfterAlpha;
	public AudioClip whoosh;
	public AudioClip explosion;

	private SpriteRenderer logoRend;
	private TextMesh logoTxt;

	private bool playWhooshSnd = true;
	private float timeNow = float.PositiveInfinity;

	private Transform lightning;
	[HideInInspector]
	public bool scenesLoaded;

	public void Start()
	{
		_borders = borders;
		logoRend = (SpriteRenderer) GameObject.Find("Logo").transform.Find("Sprite").GetComponent(typeof(SpriteRenderer));
		logoTxt = (TextMesh) GameObject.Find("Logo").transform.Find("Text").GetComponent(typeof(TextMesh));
		lightning = transform.Find("Lightning");
		// moveRight starts false, so this always runs and gives the same setup as a right-border
		// turn: z scale made non-positive and lightning facing left.
		if (!moveRight)
		{
			moveRight = false;
			instantiateLightBall = true;
			playWhooshSnd = true;
			Vector3 _scale = transform.localScale;
			// A positive z is negated and a non-positive one is kept, so 1 becomes -1 while -1
			// stays -1.
			_scale.z *= _scale.z <= 0 ? 1 : -1;
			transform.localScale = _scale;
			lightning.localEulerAngles = new Vector3(0, 90, 0);
		}
	}

	public void Update()
	{
		if (move)
		{
			if (moveRight)
			{
				transform.Translate(Vector3.right * Time.deltaTime * speed);
				if (transform.position.x > 1 && instantiateLightBall)
				{
					Destroy(((Transform) Instantiate(lightningBall, transform.position, Quaternion.identity)).gameObject, 1.2f);
					instantiateLightBall = false;
				}

				if (transform.position.x > -6 && playWhooshSnd)
				{
					((AudioSource) Camera.main.GetComponent(typeof(AudioSource))).PlayOneShot(whoosh);
					playWhooshSnd = false;
				}

				// Slow motion applies only after loopCount loops and only while the object is
				// within slowMotionDist of x = 0. fixedDeltaTime is scaled from its 0.02 default
				// by the same factor as timeScale.
				if (loop >= loopCount && transform.position.x > -slowMotionDist && transform.position.x < slowMotionDist)
				{
					Time.timeScale = timeScale;
					Time.fixedDeltaTime = timeScale * 0.02F;
					((AudioSource) Camera.main.GetComponent(typeof(AudioSource))).pitch = timeScale;
					showLogo = true;
				}
				else if (loop >= loopCount && transform.position.x > slowMotionDist)
				{
					Time.timeScale = 1;
					Time.fixedDeltaTime = timeScale * 0.02F;
					((AudioSource) Camera.main.GetComponent(typeof(AudioSource))).pitch = 1;
				}

				// borders.x is the right turning edge and borders.y the left one.
				if (transform.position.x > borders.x)
				{
					if (loop >= loopCount)
					{
						move = false;
						return;
					}

					moveRight = false;
					instantiateLightBall = true;
					playWhooshSnd = true;
					Vector3 _scale = transform.localScale;
					_scale.z *= _scale.z <= 0 ? 1 : -1;
					transform.localScale = _scale;
					lightning.localEulerAngles = new Vector3(0, 90, 0);
				}
			}
			else
			{
				transform.Translate(-Vector3.right * Time.deltaTime * speed);
				if (transform.position.x < 1 && instantiateLightBall)
				{
					Destroy(((Transform) Instantiate(lightningBall, transform.position + Vector3.up/2, Quaternion.identity)).gameObject, 1.2f);
					instantiateLightBall = false;
				}

				if (transform.position.x < 6 && playWhooshSnd)
				{
					((AudioSource) Camera.main.GetComponent(typeof(AudioSource))).PlayOneShot(whoosh);
					playWhooshSnd = false;
				}

				if (transform.position.x < borders.y)
				{
					moveRight = true;
					instantiateLightBall = true;
					playWhooshSnd = true;
					Vector3 _scale = transform.localScale;
					_scale.z *= _scale.z >= 0 ? 1 : -1;
					transform.localScale = _scale;
					lightning.localEulerAngles = new Vector3(0, -90, 0);
					// Each left turn pulls both edges inward by the starting borders divided by
					// div. For example, (10, -10) with div 5 becomes (8, -8), then (6, -6).
					borders -= _borders / div;
					loop++;
				}
			}
		}

		if (showLogo)
		{
			// Sprite alpha rises by logoShowSpeedFactor per second, and the text copies the
			// sprite's alpha.
			if (logoRend.color.a < 1 && logoTxt.color.a < 1)
			{
				logoRend.color += new Color(0, 0, 0, logoShowSpeedFactor * Time.deltaTime);
				logoTxt.color = new Color(logoTxt.color.r, logoTxt.color.g, logoTxt.color.b, logoRend.color.a);
				// Checking the first effect's activeSelf makes the effects and the explosion fire
				// only once.
				if (logoRend.color.a > showEffAfterAlpha && finalEffects[0].activeSelf == false)
				{
					foreach (GameObject obj in finalEffects)
						obj.SetActive(true);
					((AudioSource) Camera.main.GetComponent(typeof(AudioSource))).PlayOneShot(explosion);
				}
			}
			else if (showLogo && logoRend.color.a > 0.9f)
			{
				// Recording the time lets the check below start the load on a later frame.
				timeNow = Time.time;
				showLogo = false;
			}
		}

		// A timeNow of infinity means no load is pending. Resetting it keeps GoToMain from
		// starting twice.
		if (Time.time > timeNow)
		{
			timeNow = float.PositiveInfinity;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02F;
			StartCoroutine(GoToMain());
		}
	}

	public IEnumerator GoToMain()
	{
		// When either loader object exists, this waits frame by frame until scenesLoaded is true,
		// then loads synchronously. Otherwise it loads asynchronously.
		if (GameObject.Find ("LoadScenesFromAssetBundles") || GameObject.Find ("LoadFromOBB")) {
			while (!scenesLoaded) {
				yield return null;
			}
			Application.LoadLevel (goToScene);
		} else
			StartCoroutine(LoadScene(goToScene));
	}

	public IEnumerator LoadScene(string scene)
	{
		AsyncOperation asyn = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene);
		// Without a Loading object the async load still runs, but no progress bar is updated.
		if (GameObject.Find("Loading"))
		{
			Transform loading = GameObject.Find("Loading").transform;		
			while (!asyn.isDone)
			{
				// The bar's x scale tracks progress from 0 to 1.
				loading.localScale = new Vector3(asyn.progress, loading.localScale.y, loading.localScale.z);
				yield return null;
			}
		}
	}
}
