/*
 * Checks sound, text effects and item drawing through the running game. Music changes with a fade,
 * sound effects spawn SoundFX objects that go away, and the mixer is muted and restored. A
 * Gradient recolours the logo's quad, and the private ChooseItem is called many times through
 * reflection to measure how item types spread under different weights.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests : GameTest
{
    [Fact]
    public void SoundPlaysMusicWithFadesEffectsVoicesAndMutes()
    {
        StartGame();
        SoundManager sound = SoundManager.instance;
        AudioSource music = sound.backgroundMusicAudioSource;
        Engine.Run(() => sound.PlayBackgroundMusic(SoundManager.MusicClipsType.BEACH, 1));
        // Read at 0.25 s, 0.75 s and 1.35 s, the music must show the old clip half faded, then the
        // new clip in place, then full volume.
        Commands.Wait(0.25f);
        Assert.InRange(music.volume, 0.3f, 0.7f);
        Assert.Equal("GARDEN", music.clip.name);
        Commands.Wait(0.5f);
        Assert.Equal("BEACH", music.clip.name);
        Commands.Wait(0.6f);
        Assert.Equal(1, music.volume);

        Press("SoundManager", "PlaySoundFX", "10");
        GameObject effect = Engine.FindAny("SoundFX");
        Assert.Equal("JUMP", effect.GetComponent<AudioSource>().clip.name);
        Assert.True(effect.GetComponent<AudioSource>().isPlaying);
        Commands.Wait(0.6f);
        Assert.Null(Engine.FindAny("SoundFX"));

        Engine.Run(() =>
        {
            sound.PlaySoundFXWithDelay(SoundManager.FXClipsType.COIN);
            sound.PlaySoundFXWithDelay(SoundManager.FXClipsType.COIN);
        });
        // Two delayed COIN calls in the same frame make a single SoundFX object; four frames later
        // a third call adds a second one.
        Assert.Single(Engine.All.Where(o => o.name == "SoundFX"));
        Commands.Frames(4);
        Engine.Run(() => sound.PlaySoundFXWithDelay(SoundManager.FXClipsType.COIN));
        Assert.Equal(2, Engine.All.Count(o => o.name == "SoundFX"));

        Press("SoundManager", "PlayVoiceAudio", "DIAMOND");
        Assert.Equal("DIAMOND", sound.voicesAudioSource.clip.name);

        Press("SoundManager", "Mute", "true");
        sound.masterAudioMixer.GetFloat("voicesVolume", out float muted);
        Assert.Equal(-80, muted);
        Press("SoundManager", "Mute", "false");
        sound.masterAudioMixer.GetFloat("voicesVolume", out float restored);
        // Unmuting restores 20·log10(0.5), about -6.021 dB, the decibel level for a gain of one
        // half, checked to three decimals.
        Assert.Equal(20 * System.Math.Log10(0.5), restored, 3);
    }

    [Theory]
    [InlineData(Gradient.Type.Vertical, 0.5f, 0, 127, 127)]
    [InlineData(Gradient.Type.Horizontal, 0f, 0, 0, 255)]
    public void TheGradientBlendsTheTextFromEndToStartColour(Gradient.Type type, float offset, byte bottomLeft, byte topLeft, byte topRight)
    {
        StartGame();
        Text logo = Find<MainBackground>("Main Background").logoText;
        // In the quad's order (bottom-left, top-left, top-right, bottom-right) the logo starts
        // with red 0 along the bottom and 255 along the top.
        Assert.Equal(new byte[] { 0, 255, 255, 0 }, logo.mesh.Select(v => v.color.r));
        var gradient = logo.GetComponent<Gradient>();
        gradient.GradientType = type;
        gradient.Offset = offset;
        logo.SetVerticesDirty();
        // Once the text is marked dirty, one frame passes before its mesh is read again.
        Commands.Frames(1);
        Assert.Equal(new[] { bottomLeft, topLeft, topRight }, logo.mesh.Take(3).Select(v => v.color.r));
    }

    [Fact]
    public void ItemsAreDrawnByTheWeightBands()
    {
        StartGame();
        PlayerDataControll.instance.tutorial = true;
        Press("Main Menu", "LoadNextScene", "Scene");
        Commands.Frames(2);
        GenerateLevel level = GenerateLevel.instance;
        MethodInfo choose = typeof(GenerateLevel).GetMethod("ChooseItem", BindingFlags.Instance | BindingFlags.NonPublic);
        int[] Draw(int[] weights)
        {
            level.weightRandomItems = weights;
            var counts = new int[4];
            // Each of the 2000 draws counts the chosen item's type; a null choice is counted as
            // type 0.
            for (int i = 0; i < 2000; i++) counts[((Items)choose.Invoke(level, null))?.itemType ?? 0]++;
            return counts;
        }
        int[] bands = Draw(new[] { 21, 81 });
        // Out of 2000 draws the bands must hold 400 ± 80, 1200 ± 120 and 400 ± 80, roughly 20%,
        // 60% and 20%.
        Assert.InRange(bands[3], 320, 480);
        Assert.InRange(bands[2], 1080, 1320);
        Assert.InRange(bands[1], 320, 480);
        // A first weight of 0 with a second of 71 never yields type 3; with both weights at 0, all
        // 2000 draws give type 1.
        Assert.Equal(0, Draw(new[] { 0, 71 })[3]);
        Assert.Equal(2000, Draw(new[] { 0, 0 })[1]);
    }
}
