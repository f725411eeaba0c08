/*
 * Drives enemies through whole levels built from text rows and checks them after runs of frames:
 * walkers turning and killing, the camera shake turning walkers over, knife throwers, bat droppers
 * and kill zones. Each test begins with Level, which replaces the static scene. Player and Walker
 * look their object up again on every read, so they read null once it is gone.
 */
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class EnemyTests
    {
        static ControlPlayer Player => Find<ControlPlayer>();
        static MoveEmnemy1 Walker => Find<MoveEmnemy1>();

        [Fact]
        public void AWalkerTurnsAtTheLedgeAndTheWallAndKillsThePlayer()
        {
            // The walker starts in column 2 of a ledge with a wall in column 0 and no floor from
            // column 6. The sign of its x scale is its facing: 1 before it turns at the ledge end,
            // -1 after.
            Level("1", "P.........", "#.e.......", "######....", "##########");
            Run("wait 40");
            Assert.Equal(1f, Walker.transform.localScale.x);
            Run("wait 60");
            Assert.Equal(-1f, Walker.transform.localScale.x);
            // Column 6 lies 6 × 0.96 from Soman.instance.xtrai, so the walker turned before
            // leaving the ledge.
            Assert.True(Walker.transform.position.x < Soman.instance.xtrai + 6 * 0.96f);
            Run("wait 140");
            Assert.Equal(1f, Walker.transform.localScale.x);
            // Still right of column 1, so it turned back at the wall in column 0 and did not enter
            // it. Player.isstop stays true while the player lives and turns false on death in
            // these tests.
            Assert.True(Walker.transform.position.x > Soman.instance.xtrai + 0.96f);
            Assert.True(Player.isstop);

            // D walks the player off its wall into the walker's path. The walker ends up null, and
            // the player dies with the die trigger.
            Run("hold D 20", "wait 60");
            Assert.Null(Walker);
            Assert.False(Player.isstop);
            Assert.Contains("die", Player.transform.GetChild(0).GetComponent<Animator>().triggers);
        }

        [Fact]
        public void AWalkerTouchedWhileRammingOrOnItsBackDoesNotKill()
        {
            Level("1", "..........", "....e.P...", "##########");
            // The player faces the walker and rams it, and stays alive while the walker faces -1.
            Run("hold A 1", "wait 15", "call ControlPlayer Huc", "wait 30");
            Assert.True(Player.isstop);
            Assert.Equal(-1f, Walker.transform.localScale.x);
            Run("call ControlPlayer UpHuc");

            // The shake turns walkers over; the player may touch them; a second shake gets them up.
            Run("call CameraShake Shake 0.2 0.5", "wait 2");
            // The shake sets istrangthai on the walker and clears ispower on the player, and the
            // camera is off its rest y of 0.
            Assert.True(Walker.istrangthai);
            Assert.False(Player.ispower);
            Assert.NotEqual(0f, Camera.main.transform.position.y);
            // Walking left through the turned walker leaves the player alive and more than one
            // unit past it. By then the camera y is back to 0.
            Run("hold A 60");
            Assert.True(Player.isstop);
            Assert.True(Player.transform.position.x < Walker.transform.position.x - 1);
            Assert.Equal(0f, Camera.main.transform.position.y);
            // A second shake reverses both flags.
            Run("call CameraShake Shake 0.2 0.5", "wait 2");
            Assert.False(Walker.istrangthai);
            Assert.True(Player.ispower);
        }

        [Fact]
        public void TurnedWalkersGetUpAfter15Seconds()
        {
            Level("1", "..........", "....e...P.", "##########");
            // After one short shake and 700 frames the walker is still turned. Sixty frames later
            // it has got up on its own, and ispower is back.
            Run("wait 2", "call CameraShake Shake 0.1 0.2", "wait 700");
            Assert.True(Walker.istrangthai);
            Run("wait 60");
            Assert.False(Walker.istrangthai);
            Assert.True(Player.ispower);
        }

        [Fact]
        public void AKnifeThrowerThrowsEveryEightSecondsAndTheKnifeKills()
        {
            Level("1", "..........", "..........", ".k......P.", "#########.", "__________");
            // No Knife exists at frame 149. Two frames on, one is out and held in Dandabay, with
            // phidao set. After 100 more frames the player is dead, the knife is gone, and played
            // holds exactly one Gameover.
            Run("wait 149");
            Assert.Empty(Engine.objects.FindAll(o => o.name == "Knife"));
            Run("wait 2");
            Assert.True(Find<Emnemyphidao>().GetComponent<Animator>().GetBool("phidao"));
            Assert.Single(Find<Emnemyphidao>().Dandabay);
            Run("wait 100");
            Assert.False(Player.isstop);
            Assert.Empty(Engine.objects.FindAll(o => o.name == "Knife"));
            Assert.Single(AudioSource.played, "Gameover");
        }

        [Fact]
        public void AKnifeBreaksOnABrick()
        {
            // The brick x stands in the knife's row between the thrower and the right side, so
            // within 30 frames Dandabay is empty and no Knife remains.
            Level("1", "P...........", "#...........", ".k......x...", "#########...", "____________");
            Run("wait 151");
            Assert.Single(Find<Emnemyphidao>().Dandabay);
            Run("wait 30");
            Assert.Empty(Find<Emnemyphidao>().Dandabay);
            Assert.Empty(Engine.objects.FindAll(o => o.name == "Knife"));
        }

        [Fact]
        public void ABatDropperLetsABatGoAndBatsBurstOnTheFloorOrKill()
        {
            Level("1", "...4......", "..........", ".b........", "########..", "__________", "P.........", "#.........");
            // By frame 110 the screen shows a % and no active Doi4 remains. At frame 152 the
            // dropper's hamom flag is set and a Doi2 exists.
            Run("wait 110");
            Assert.Contains("%", Run("show"));
            Assert.Null(Engine.objects.Find(o => o.name == "Doi4" && o.activeSelf));
            Run("wait 42");
            Assert.True(Find<EmnemyThadoi>().GetComponent<Animator>().GetBool("hamom"));
            Assert.NotNull(Find<Doi2>());

            // In the second level, a 3 beside the player kills it within 60 frames.
            Level("1", "..........", "..P3......", "##########");
            Run("wait 60");
            Assert.False(Player.isstop);
        }

        [Theory]
        [InlineData('k', "Thrower")]
        [InlineData('b', "Dropper")]
        public void TouchingAThrowerOrADropperKillsThePlayerAndIt(char enemy, string name)
        {
            // The enemy stands two columns left of the player. After 40 frames the player is dead
            // and no object bears the enemy's name.
            Level("1", "..........", ".." + enemy + ".P.....", "##########");
            Run("wait 40");
            Assert.False(Player.isstop);
            Assert.Null(Engine.objects.Find(o => o.name == name));
        }

        [Fact]
        public void KillZonesRemoveEnemiesAndKillThePlayer()
        {
            // K is next to the walker and X two columns left of the player. The walker is removed
            // and show gains a comma; then walking left kills the player.
            Level("1", "..........", "Ke.....X.P", "##.#######");
            Run("wait 100");
            Assert.Null(Walker);
            Assert.Contains(",", Run("show"));
            Run("hold A 60");
            Assert.False(Player.isstop);
        }
    }
}
