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
            foreach (string music in new[] { "title", "level1", "gameOver", "playerWin", "gameWin", "finalBattle" })
            {
                world.playMusic(music);
                Assert.True(world.backMusic.IsPlaying);
                Assert.Equal(music, world.backMusic.Name);
            }
        }
    }
}
