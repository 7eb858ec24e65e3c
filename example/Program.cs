// Does Unity's part: builds the scene, calls Start, runs frames; "bundles" adds a bundle loader.
using UnityEngine;

var intro = Intro.Build();
// The list pattern matches only when there is exactly one argument and it equals bundles.
var bundles = args is ["bundles"];
if (bundles)
	new GameObject("LoadScenesFromAssetBundles");
// The loop ends only after a level name has been set and every coroutine has finished.
do
{
	Intro.Frame(intro);
	// Time.time is scaled, so slow motion at timeScale 0.2 advances it by only 1/300 s per frame
	// and delays the 6 s mark.
	intro.scenesLoaded = bundles && Time.time > 6;
} while (Application.loadedLevelName == null || MonoBehaviour.coroutines.Count > 0);
Debug.Log($"{Application.loadedLevelName} loaded, Loading bar width {GameObject.Find("Loading").transform.localScale.x}");

public static class Intro
{
	public static Logo_JS Build()
	{
		// Clearing the static lists and clocks first lets Build run more than once in one process,
		// as each test instance does.
		GameObject.all.Clear();
		MonoBehaviour.coroutines.Clear();
		Time.time = 0;
		Time.timeScale = 1;
		Application.loadedLevelName = null;
		var camera = new GameObject("Main Camera");
		Camera.main = camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		var logo = new GameObject("Logo").transform;
		// Sprite and text start fully transparent, so the fade-in has alpha 0 to rise from.
		Child("Sprite", logo).AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		Child("Text", logo).AddComponent<TextMesh>().color = new Color(1, 1, 1, 0);
		new GameObject("Loading");
		var intro = new GameObject("Intro").AddComponent<Logo_JS>();
		intro.transform.position = new Vector3(10, 0, 0);
		Child("Lightning", intro.transform);
		intro.goToScene = "Main";
		intro.lightningBall = new GameObject("LightningBall").transform;
		intro.speed = 20;
		intro.div = 4;
		intro.loopCount = 2;
		intro.timeScale = 0.2f;
		intro.slowMotionDist = 3;
		intro.borders = new Vector2(10, -10);
		intro.finalEffects = new[] { new GameObject("Sparks"), new GameObject("Flash") };
		foreach (var effect in intro.finalEffects)
			effect.SetActive(false);
		intro.logoShowSpeedFactor = 2;
		intro.showEffAfterAlpha = 0.5f;
		intro.whoosh = new AudioClip { name = "whoosh" };
		intro.explosion = new AudioClip { name = "explosion" };
		intro.Start();
		return intro;
	}

	static GameObject Child(string name, Transform parent)
	{
		var child = new GameObject(name);
		child.transform.parent = parent;
		return child;
	}

	// One frame of 1/60 s: Update, then each coroutine once.
	public static void Frame(Logo_JS intro)
	{
		// The chained assignment sets deltaTime first; at timeScale 0.2 it is 0.2/60, about 0.0033
		// s, and Time.time grows by that much.
		Time.time += Time.deltaTime = Time.timeScale / 60;
		intro.Update();
		// Iterating a copy lets coroutines finish or start during the loop without changing the
		// list being enumerated.
		foreach (var routine in MonoBehaviour.coroutines.ToArray())
			if (!routine.MoveNext())
				MonoBehaviour.coroutines.Remove(routine);
	}
}
