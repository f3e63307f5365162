/*
 * Drives the game through TestGame and EngineHost and checks what the audio system plays by
 * finding the AudioSource components that are playing, keyed by their GameObject's name. Each test
 * first brings up the menu (Start) or a stage (Play). It then sets off sounds, either directly
 * through AudioManager or through unit deaths, turret losses, UI clicks and key presses, and
 * advances a counted number of frames before looking. Frame counts assume the rate StageTests
 * relies on, 60 frames for two seconds. AudioManager's volumes are static and outlive a test, so
 * tests that change them set them back to 1.
 */
using System.Linq;
using Assets.Scripts.Audio;
using UnityEngine;
using Xunit;

public class AudioTests
{
    // The sources that play now, by the event their track plays (a unit's own sound: the unit's name).
    private static AudioSource[] Playing(string name)
    {
        return Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.gameObject.name == name).ToArray();
    }

    /// <summary>
    /// Units are placed relative to the listener's position, so every distance in these tests is
    /// measured from where the sound is heard.
    /// </summary>
    private static Vector3 Listener
    {
        get { return GameViewCamera.GetAudioListenerObject().transform.position; }
    }

    [Fact]
    public void AStageExplosionPlaysAtItsPositionWithinRangeAndNotBeyond()
    {
        TestGame.Play();
        // Holds each unit's position at the moment it is killed, to compare with where the
        // explosion plays.
        var died = new Vector3[2];
        for (int i = 0; i < 2; i++)
        {
            // i = 0 and 1 put the hummers 400 and 600 ahead of the listener, one on each side of
            // the 500 range that the last assertion reads back as maxDistance.
            var unit = MissionManager.AddGroundUnit(UnitName.Hummer, Listener + new Vector3(0, 0, 400 + 200 * i), StageRank.Rank1).GetComponent<GroundUnitBase>();
            died[i] = unit.Transform.position;
            unit.Health = -1;
        }
        // Guards the setup itself: exactly one death lies inside the range.
        Assert.True(Vector3.Distance(died[0], Listener) < 500 && Vector3.Distance(died[1], Listener) > 500);

        // Single: only the hummer at 400 may produce an explosion sound; the one at 600 produces
        // none.
        AudioSource explosion = Playing("ExplosionObject").Single();
        Assert.Equal("ExplodeGround1", explosion.clip.name);
        Assert.Equal(died[0], explosion.transform.position);
        Assert.Equal(500f, explosion.maxDistance);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheMusicSwitchesFromTheMenuToVictoryOrDefeatAndBack(bool win)
    {
        TestGame.Start();
        AudioSource menu = Playing("Menu").Single();
        Assert.Equal("menu", menu.clip.name);
        Assert.True(menu.loop);

        TestGame.Play();
        Assert.Empty(Playing("Menu"));
        Assert.Equal("Background", Playing("Background").Single().clip.name);
        // Up to 300 passes, each killing whatever is alive. In the losing run every loaded turret
        // is also destroyed, one a frame, so the stage ends failed instead of cleared. In the
        // winning run the empty array skips that loop.
        for (int i = 0; i < 300 && GameStateManager.CurrentState != GameState.StageComplete; i++)
        {
            foreach (UnitBase unit in MissionManager.CurrentWave.AliveUnits.ToList())
            {
                unit.Health = -1;
            }
            foreach (Turret turret in win ? new Turret[0] : TurretHelper.GetLoadedTurrets().ToArray())
            {
                turret.ThisObjectiveObject.Hit(1e6f);
                EngineHost.RunFrames(1);
            }
            EngineHost.RunFrames(1);
        }
        // The two clip names differ in case, VICTORY and defeat, and are matched exactly.
        Assert.Equal(win ? "VICTORY" : "defeat", Playing(win ? "Victory" : "Defeat").Single().clip.name);

        // M is held for two frames and released for two; by then the menu level must be loaded,
        // with its music back and the result music stopped.
        EngineHost.SetKey(KeyCode.M, true);
        EngineHost.RunFrames(2);
        EngineHost.SetKey(KeyCode.M, false);
        EngineHost.RunFrames(2);
        Assert.Equal(Level.Menu, (Level)Application.loadedLevel);
        Assert.Single(Playing("Menu"));
        Assert.Empty(Playing(win ? "Victory" : "Defeat"));
    }

    [Fact]
    public void TheVolumeSettingsReachThePlayingTracks()
    {
        TestGame.Start();
        // TimeSlow is started before the sliders move, so the new volumes must reach a track that
        // is already playing and not only later ones.
        AudioManager.PlayAudioClip(AudioEvent.TimeSlow, true);
        foreach (string line in new[] { "click Options", "click Game", "slider Music 0.25", "slider Sounds 0.5" })
        {
            TestGame.Ui(line);
        }
        Assert.Equal(0.25f, Playing("Menu").Single().volume);
        Assert.Equal(0.5f, Playing("TimeSlow").Single().volume);
        // Puts the static volumes back for the tests that follow.
        AudioManager.EffectVolume = AudioManager.MusicVolume = 1;
    }

    [Fact]
    public void AFinishedTrackIsFreedForTheNextEvent()
    {
        TestGame.Start();
        AudioManager.PlayAudioClip(AudioEvent.TimeSlow);
        AudioSource track = Playing("TimeSlow").Single();
        // At 30 frames a second, TimeSlow's track is still active after 29 frames and inactive by
        // 31, so its clip lasts about one second.
        EngineHost.RunFrames(29);
        Assert.True(track.gameObject.activeSelf);
        EngineHost.RunFrames(2);
        Assert.False(track.gameObject.activeSelf);
        // TimeAccel gets the very same source back, so a finished track is reused instead of a new
        // one being made.
        AudioManager.PlayAudioClip(AudioEvent.TimeAccel);
        Assert.Same(track, Playing("TimeAccel").Single());
    }

    [Fact]
    public void AFullChannelGivesTheLowestPriorityTrackToASoundOfTheSameOrHigherPriority()
    {
        TestGame.Start();
        // Sixteen different reload sounds fill the channel. All have priority 7 except the fourth,
        // ReloadRPK_1 + 3, at 20. A larger number ranks lower here, so that fourth sound holds the
        // lowest-priority track.
        for (int i = 0; i < 16; i++)
        {
            AudioManager.PlayAudioClipMulti(AudioEvent.ReloadRPK_1 + i, true, 1, false, i == 3 ? 20 : 7);
        }
        // 21 ranks below every track, so EMP is refused and nothing plays.
        AudioManager.PlayAudioClipMulti(AudioEvent.EMP, false, 1, false, 21);
        Assert.Empty(Playing("EMP"));
        // 20 ties the lowest track, so EMP takes over the fourth reload sound's track.
        AudioManager.PlayAudioClipMulti(AudioEvent.EMP, false, 1, false, 20);
        Assert.Single(Playing("EMP"));
        Assert.Empty(Playing((AudioEvent.ReloadRPK_1 + 3).ToString()));
        // Crash at 20 now ties EMP, the lowest again, and takes EMP's track.
        AudioManager.PlayAudioClipMulti(AudioEvent.Crash, false, 1, false, 20);
        Assert.Single(Playing("Crash"));
        Assert.Empty(Playing("EMP"));
    }

    [Fact]
    public void ASoundPlaysItsTimesAndAFadingOneGoesQuietToItsEnd()
    {
        TestGame.Start();
        AudioManager.EffectVolume = 1;
        // TimeSlow is asked for three plays in a row; FireM2End is asked to fade out over its
        // length.
        AudioManager.PlayAudioClipMulti(AudioEvent.TimeSlow, false, 3);
        AudioManager.PlayAudioClipMulti(AudioEvent.FireM2End, false, 1, true);
        // Halfway through a one-second fade the volume is about half of the effect volume of 1.
        EngineHost.RunFrames(15);
        Assert.InRange(Playing("FireM2End").Single().volume, 0.45f, 0.55f);
        // 32 frames in, the fading sound has ended.
        EngineHost.RunFrames(17);
        Assert.Empty(Playing("FireM2End"));
        // 88 frames in, the third TimeSlow play is still going; by 92, all three plays, about 90
        // frames, are done.
        EngineHost.RunFrames(56);
        Assert.Single(Playing("TimeSlow"));
        EngineHost.RunFrames(4);
        Assert.Empty(Playing("TimeSlow"));
    }

    [Fact]
    public void AShotRestartsItsTrackAMultiSoundPlaysOnAndStopAllLeavesTheMusic()
    {
        TestGame.Start();
        AudioManager.PlayAudioClip(AudioEvent.FireGaussian);
        AudioManager.PlayAudioClipMulti(AudioEvent.InstallGAU8);
        EngineHost.RunFrames(15);
        // A second PlayAudioClip of the same event rewinds its track to 0. A second
        // PlayAudioClipMulti leaves the first play running, half a second in after 15 frames.
        AudioManager.PlayAudioClip(AudioEvent.FireGaussian);
        AudioManager.PlayAudioClipMulti(AudioEvent.InstallGAU8);
        Assert.Equal(0f, Playing("FireGaussian").Single().time);
        Assert.InRange(Playing("InstallGAU8").Single().time, 0.4f, 0.6f);

        // Stopping all clips ends the effects but leaves the menu music, which only a stop for its
        // own event ends.
        AudioManager.StopAllAudioClip();
        Assert.Empty(Playing("FireGaussian"));
        Assert.Empty(Playing("InstallGAU8"));
        Assert.Single(Playing("Menu"));
        AudioManager.StopAudioClip(AudioEvent.Menu);
        Assert.Empty(Playing("Menu"));
    }

    [Fact]
    public void TheCameraReturnsTheListenerItAddsAndTheOldManagerPlaysAGivenClipOnAnEventsSource()
    {
        TestGame.Play();
        // With the camera's listener removed, GetAudioListener must add one and return that same
        // component.
        Object.DestroyImmediate(GameViewCamera.Instance.GetComponent<AudioListener>());
        AudioListener listener = GameViewCamera.GetAudioListener();
        Assert.Same(GameViewCamera.Instance.GetComponent<AudioListener>(), listener);

        new GameObject("AudioManagerOld").AddComponent<AudioManagerOld>();
        // The old manager plays TimeSlow, then FindSmallestLength is handed a new clip. The test
        // expects that clip to be playing on one of the listener object's sources.
        AudioManagerOld.PlayAudioClip(AudioEvent.TimeSlow, true);
        var clip = new AudioClip();
        AudioManagerOld.FindSmallestLength(AudioEvent.TimeSlow, clip);
        Assert.True(listener.GetComponents<AudioSource>().Single(s => s.clip == clip).isPlaying);
    }

    [Fact]
    public void TheFourNearestUnitsWithin300mPlayTheirEngines()
    {
        TestGame.Play();
        // The stage's own wave is cleared so only the six spawned tanks compete for engine sound.
        foreach (UnitBase unit in MissionManager.CurrentWave.AliveUnits.ToList())
        {
            unit.Health = -1;
        }
        // Tanks stand 50 to 350 ahead with navigation off, so they stay put. CheckDistance lets
        // the four nearest within 300 play: 50 to 200 play, 250 is in range but fifth, and 350 is
        // out of range.
        var units = new[] { 50, 100, 150, 200, 250, 350 }.Select(d =>
            MissionManager.AddGroundUnit(UnitName.Abrams, Listener + new Vector3(0, 0, d), StageRank.Rank1).GetComponent<GroundUnitBase>()).ToList();
        units.ForEach(u => u.GetComponent<GroundUnitMovement>().SetNavigationAllowed(false));
        UnitAudio.CheckDistance();

        var heard = units.Select(u => u.audio != null && u.audio.isPlaying).ToArray();
        Assert.Equal(new[] { true, true, true, true, false, false }, heard);
        Assert.Equal("Tank", units[0].audio.clip.name);
        // Moving the nearest tank 1000 away frees a place, which goes to the tank at 250.
        units[0].Transform.position += new Vector3(0, 0, 1000);
        UnitAudio.CheckDistance();
        Assert.False(units[0].audio.isPlaying);
        Assert.True(units[4].audio.isPlaying);
    }
}
