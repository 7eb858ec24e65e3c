/*
 * Checks the intro by running it frame by frame to 10 s of scaled time and asserting on positions,
 * time scale, fades, effects and scene loading. Each test gets a new instance whose field
 * initializer calls Intro.Build, which resets the shared static state. Run sends console output,
 * including every Debug.Log, into a string for counting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// One class, so that the tests, which share static state, run one at a time.
public class IntroTests
{
	Logo_JS intro = Intro.Build();
	List<int> turns = new();
	float x => intro.transform.position.x;

	// Runs to 10 s, noting the turns; `each` runs after every frame.
	string Run(Action each)
	{
		var log = new StringWriter();
		Console.SetOut(log);
		while (Time.time < 10)
		{
			var scaleZ = intro.transform.localScale.z;
			Intro.Frame(intro);
			// A flip of the z scale is counted as a turn; the cast truncates, so x = -10.4 is
			// noted as -10.
			if (intro.transform.localScale.z != scaleZ)
				turns.Add((int)x);
			each();
		}
		return log.ToString();
	}

	/// <summary>
	/// Splitting on the text gives one more piece than there are matches: two matches give three
	/// pieces.
	/// </summary>
	static int Count(string log, string text) => log.Split(text).Length - 1;

	static T Find<T>(string name) where T : Component => (T)GameObject.Find(name).GetComponent(typeof(T));

	[Fact]
	public void SweepsBetweenNarrowingBordersThenStops()
	{
		var log = Run(() => { });
		// The resting position is appended after the turns, so the list ends with where the sweep
		// stopped.
		turns.Add((int)x);
		Assert.Equal(new[] { -10, 7, -7, 5 }, turns);
		Assert.Equal(4, Count(log, "whoosh"));
		Assert.Equal(4, Count(log, "Instantiate"));
		Assert.Equal(4, Count(log, "after 1.2s"));
	}

	[Fact]
	public void SlowsTimeNearTheMiddleOfTheLastPassOnly()
	{
		var audio = Find<AudioSource>("Main Camera");
		Run(() =>
		{
			// 0.2 and 3 are the timeScale and slowMotionDist set in Build; slow motion is expected
			// only after the third turn.
			Assert.Equal(turns.Count == 3 && Math.Abs(x) <= 3 ? 0.2f : 1, Time.timeScale);
			Assert.Equal(Time.timeScale, audio.pitch);
		});
	}

	[Fact]
	public void FadesInTheLogoThenFiresTheFinalEffects()
	{
		var sprite = Find<SpriteRenderer>("Sprite");
		var text = Find<TextMesh>("Text");
		var log = Run(() =>
		{
			Assert.Equal(sprite.color.a, text.color.a);
			Assert.All(intro.finalEffects, effect => Assert.Equal(sprite.color.a > 0.5f, effect.activeSelf));
		});
		Assert.True(sprite.color.a >= 1);
		Assert.Equal(1, Count(log, "explosion"));
	}

	[Theory, InlineData(true), InlineData(false)]
	public void LoadsTheNextSceneOnceTheLogoIsShown(bool loadingBar)
	{
		var loading = GameObject.Find("Loading");
		loading.SetActive(loadingBar);
		var sprite = Find<SpriteRenderer>("Sprite");
		Run(() => Assert.True(Application.loadedLevelName == null || sprite.color.a >= 1));
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
		// An inactive Loading object is hidden from GameObject.Find, so the bar is expected to be
		// narrower than 1 only when it is active.
		Assert.Equal(loadingBar, loading.transform.localScale.x < 1);
	}

	[Fact]
	public void WaitsForTheBundlesBeforeLoading()
	{
		new GameObject("LoadFromOBB");
		Run(() => Assert.Null(Application.loadedLevelName));
		intro.scenesLoaded = true;
		Intro.Frame(intro);
		Assert.Equal("Main", Application.loadedLevelName);
	}
}
