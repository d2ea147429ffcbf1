/*
 * Tests three pieces outside the running game: a rewards panel fed by a card controller, the
 * static audio manager's music and cross fade, and component-lookup actions run against a context.
 * Each test gets its own data folder. The constructor resets the engine loop onto that folder and
 * resets statics, and Dispose deletes it. An IOException during the delete is swallowed, so
 * leftover files never fail a test.
 */
using System;
using System.IO;
using Invert.uBehaviours;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 39-41: the sample rewards panel, the legacy audio manager and the uBehaviours actions, each from the call its caller makes.
public class LegacyTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test gets a new folder.
	/// </summary>
	readonly string dataPath = GameFixture.NewDataPath();

	public LegacyTests()
	{
		EngineLoop.Reset(dataPath, 0);
		GameFixture.ResetStatics(1);
	}

	public void Dispose()
	{
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}

	/// <summary>
	/// A bare GameObject with a Text component gives the panel a label to write into, which the
	/// test then reads back.
	/// </summary>
	static Text Label(string name) { return new GameObject(name).AddComponent<Text>(); }

	[Fact] // 39: the panel's "collect all" button shows what the cards the player took gave
	public void ExampleRewards_CollectAll_ShowsCollectedCards()
	{
		GameCardsController cards = new GameObject("GameCards").AddComponent<GameCardsController>();
		ExampleRewards panel = new GameObject("Panel").AddComponent<ExampleRewards>();
		panel.gameCardsController = cards;
		panel.textCoins = Label("Coins"); panel.textRescueRewardValue = Label("Rescue"); panel.textResourceRewardValue = Label("Resource");
		cards.ShowNoSpinnerDaily(30, 20);
		cards.ScheduleTimeReduction(0, 60);
		cards.ScheduleResourceReward(100, 200, 50, 0);
		// One card is due for each of the three scheduled above, and they are collected before the
		// panel reads them.
		Assert.Equal(3, com.talvitec.gamecard.GameCardSdk.CollectDueCards(86400));
		panel.CollectAllRewards();
		Assert.Equal("50", panel.textCoins.text);
		Assert.Equal("True", panel.textRescueRewardValue.text);
		// The resource total varies, so the test only checks that it is one of four values and
		// that the label shows the same number.
		Assert.Contains(panel.myTotalResourceRewards, new[] { 100, 150, 200, 250 });
		Assert.Equal(panel.myTotalResourceRewards.ToString(), panel.textResourceRewardValue.text);
		// A second collect with nothing new keeps "50" on the coin label, but sets the rescue
		// label to False.
		panel.CollectAllRewards();
		Assert.Equal("50", panel.textCoins.text);
		Assert.Equal("False", panel.textRescueRewardValue.text);
	}

	[Fact] // 40: music from the playlist, then a cross fade to a new clip over FadeLength
	public void AudioManager_PlayMusic_CrossFadesFromPlaylistTrack()
	{
		AudioClip a = new AudioClip { name = "a" }, b = new AudioClip { name = "b" };
		// With a single track in the playlist, RandomMusic can only pick clip a.
		new GameObject("Playlist").AddComponent<AudioPlaylist>().Tracks = new[] { a };
		AudioManager.Init();
		AudioManager.RandomMusic();
		// After 2.5 seconds the music is looping at full volume 1.
		EngineLoop.Run(2.5f);
		AudioSource bgm = GameObject.Find("AudioBGM").GetComponent<AudioSource>();
		Assert.True(bgm.isPlaying && bgm.loop);
		Assert.Same(a, bgm.clip);
		Assert.Equal(1f, bgm.volume, 3);
		// PlayMusic moves the old clip to a second source, FadeBGM, and starts the new one. One
		// second in, the main volume is still between 0.3 and 0.7. After another 1.5 seconds, b is
		// at 1 and the old source is at 0.
		AudioManager.PlayMusic(b);
		EngineLoop.Run(1f);
		AudioSource old = GameObject.Find("FadeBGM").GetComponent<AudioSource>();
		Assert.Same(a, old.clip);
		Assert.InRange(bgm.volume, 0.3f, 0.7f);
		EngineLoop.Run(1.5f);
		Assert.Same(b, bgm.clip);
		Assert.Equal(1f, bgm.volume, 3);
		Assert.Equal(0f, old.volume, 3);
		// Mute stops the fading source and sets the main source's volume to 0.
		AudioManager.Mute();
		Assert.False(old.isPlaying);
		Assert.Equal(0f, bgm.volume);
	}

	/// <summary>
	/// Stores value in a fresh context under the action's input variable, executes the action, and
	/// reads the result variable. The "as" cast turns an empty result, or one of another type, into
	/// null.
	/// </summary>
	static T Run<T>(UBAction action, UBVariableBase input, object value, UBObject result) where T : class
	{
		UBContext context = new UBContext();
		context.SetValue(input, value);
		action.Execute(context);
		return context.GetValue(result) as T;
	}

	[Fact] // 41: each action puts the asked component of its input, or null, into its result variable
	public void UBActions_GetComponents_SetResults()
	{
		GameObject go = new GameObject("Thing");
		AudioSource audio = go.AddComponent<AudioSource>();
		Rigidbody body = go.AddComponent<Rigidbody>();
		Transform t = go.transform;
		GetComponentAudio ca = new GetComponentAudio();
		// The component actions take the Transform as input. GetGameObjectAudio takes the
		// GameObject itself.
		Assert.Same(audio, Run<AudioSource>(ca, ca._Component, t, ca._Result));
		GetComponentRigidbody cr = new GetComponentRigidbody();
		Assert.Same(body, Run<Rigidbody>(cr, cr._Component, t, cr._Result));
		GetComponentParticleEmitter cp = new GetComponentParticleEmitter();
		// The object has no ParticleEmitter, so the result is null rather than an exception.
		Assert.Null(Run<ParticleEmitter>(cp, cp._Component, t, cp._Result));
		GetGameObjectAudio ga = new GetGameObjectAudio();
		Assert.Same(audio, Run<AudioSource>(ga, ga._GameObject, go, ga._Result));
		Assert.Null(Run<AudioSource>(ga, ga._GameObject, new GameObject("Bare"), ga._Result));
	}
}
