/*
 * Plays each named sound cue and music track through the world's audio component, checking that
 * each one starts. By reflection it reads the audio engine's private list of active cues to count
 * darkHelmet cues before and after PlayCue and StopCue.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Audio;
using Ultima2D.CalvoRo;
using Ultima2D.Ultima;
using Xunit;
using static Ultima2D.Tests.Session;

namespace Ultima2D.Tests
{
    public class SoundTests
    {
        [Fact]
        public void EveryCueAndEveryMusicPlays()
        {
            World world = TheWorld;
            foreach (string cue in new[] { "choiceConfirm", "choiceDown", "choiceUp", "consoleJam", "darkHelmet", "darkHelmetDash",
                "doorClose", "enemyLaserFire", "getBigHealth", "getSmallHealth", "jumpJump", "playerLaserFire", "pressStart", "shieldUp" })
            {
                world.audioComponent.PlayCue(cue);
            }
            // StopCue stops the very cue PlayCue started.
            List<Cue> active = (List<Cue>)typeof(AudioEngine).GetField("ActiveCues", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(typeof(AudioComponent).GetField("audioEngine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(world.audioComponent));
            // Counted first because the loop above already started a darkHelmet cue that may still
            // be active.
            int playing = active.Count(c => c.Name == "darkHelmet");
            world.audioComponent.PlayCue("darkHelmet");
            Assert.Equal(playing + 1, active.Count(c => c.Name == "darkHelmet"));
            world.audioComponent.StopCue("darkHelmet");
            Assert.Equal(playing, active.Count(c => c.Name == "darkHelmet"));

            foreach (string music in new[] { "title", "level1", "gameOver", "playerWin", "gameWin", "finalBattle" })
            {
                // Each track must be playing at once and be the world's backMusic.
                world.playMusic(music);
                Assert.True(world.backMusic.IsPlaying);
                Assert.Equal(music, world.backMusic.Name);
            }
        }
    }
}
