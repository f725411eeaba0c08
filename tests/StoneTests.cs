/*
 * Tests stones and other level pieces on text levels: pushed, falling, sliding and rolling stones,
 * falling rocks, a spring, a reveal and the grid snap. Distances are checked against one tile of
 * 0.96. Pieces are found by component through Find, or by name in Engine.objects. Stone, Rolling
 * and Player are looked up again on every read, so they read null once their object is destroyed.
 */
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class StoneTests
    {
        static ControlPlayer Player => Find<ControlPlayer>();
        static Datest Stone => Find<Datest>();
        static DaLan Rolling => Find<DaLan>();

        [Fact]
        public void PushingAStoneFor08SecondsMovesIt096UntilABrickBlocksIt()
        {
            // A 90-frame push moves the stone one tile, 0.96, which leaves it beside x. After
            // that, pushing does not move it, and cam reads false.
            Level("1", "..........", ".P..O.x...", "##########");
            float x = Stone.transform.position.x;
            Run("hold D 90", "wait 30");
            Assert.Equal(x + 0.96f, Stone.transform.position.x, 2);
            Run("hold D 100");
            Assert.Equal(x + 0.96f, Stone.transform.position.x, 2);
            Assert.False(Stone.cam);
        }

        [Fact]
        public void AGemBlocksTheStone()
        {
            // With G right beside the stone, a 120-frame push does not move it at all.
            Level("1", "..........", ".P..OG....", "##########");
            float x = Stone.transform.position.x;
            Run("hold D 120");
            Assert.Equal(x, Stone.transform.position.x, 2);
        }

        [Fact]
        public void APushedStoneFallsOffTheLedgeAndSquashesAWalker()
        {
            // The stone is pushed past the end of the ledge and drops onto the walker's row. It
            // comes to rest at y 0.96 to one decimal, the walker is gone, and show gains a comma.
            Level("1", "..........", ".P..O.....", "######....", "######.e..", "##########");
            Run("hold D 120", "wait 60");
            Assert.Equal(0.96f, Stone.transform.position.y, 1);
            Assert.Null(Find<MoveEmnemy1>());
            Assert.Contains(",", Run("show"));
        }

        [Fact]
        public void AFallingStoneKillsThePlayerUnderIt()
        {
            // The stone hangs over column 2, and 12 frames of A bring the player under it.
            Level("1", "..O.......", "..........", "..........", "..........", "...P......", "##########");
            Run("hold A 12", "wait 40");
            Assert.False(Player.isstop);
        }

        [Fact]
        public void ASlidingStoneKnocksWalkersAwayUntilABrickStopsIt()
        {
            // > is a stone already moving right. It knocks the walker, setting isquay, and stops
            // with islientucsangphai false. Precision 0 only checks that its x rounds to 3.
            Level("1", "P.........", "#.>.e....x", "##########");
            Run("wait 60");
            Assert.True(Find<MoveEmnemy1>().isquay);
            Assert.False(Stone.islientucsangphai);
            Assert.Equal(3.36f, Stone.transform.position.x, 0);

            // Sliding into the player kills it, and the stone is destroyed.
            Level("1", "..........", ".>....P...", "##########");
            Run("wait 50");
            Assert.False(Player.isstop);
            Assert.Null(Stone);
        }

        [Fact]
        public void ARollingStoneIsPushedSinksOntoThePlayerAndRollsThroughAPortal()
        {
            // o is a DaLan. A 100-frame push moves it one tile.
            Level("1", "..........", ".P..o.....", "##########");
            float x = Rolling.transform.position.x;
            Run("hold D 100");
            Assert.Equal(x + 0.96f, Rolling.transform.position.x, 2);

            // Walking under the o lets it sink onto the player and kill it.
            Level("1", "..........", "..o.......", "..........", "..........", ".P........", "##########");
            Run("hold D 12", "wait 100");
            Assert.False(Player.isstop);

            // Falling onto the walker below removes that walker.
            Level("1", "P..e......", "#.o.......", "#.........", "##########");
            Run("wait 100");
            Assert.Null(Find<MoveEmnemy1>());

            // The ) rolls right toward u at the row's end and comes out at negative x, with
            // islientucsangphai still set.
            Level("1", "P.........", "#....)...u", "##########");
            Run("wait 30");
            Assert.True(Rolling.transform.position.x < 0);
            Assert.True(Rolling.islientucsangphai);
        }

        [Fact]
        public void ARollingStoneStopsAtAGroundBlock()
        {
            // The g block stops the roll with islientucsangphai cleared, at x 2.4 to one decimal.
            Level("1", "P.........", "#....)..g.", "##########");
            Run("wait 60");
            Assert.False(Rolling.islientucsangphai);
            Assert.Equal(2.4f, Rolling.transform.position.x, 1);
        }

        [Fact]
        public void AFallingRockFallsAfterItsWaitAndIsGoneAtADestroyZone()
        {
            // Three rocks hang below the player's row, with a row of X lower down. rocks keeps the
            // list found at load.
            Level("1", "..........", ".P........", ".fff......", "..........", "XXXXXXXXXX");
            var rocks = Engine.objects.FindAll(o => o.name == "FallingRock");
            Run("wait 30", "hold D 32", "wait 20");
            // After the player walks across, rocks[2] still waits and stays kinematic. Forty
            // frames later it has begun to fall while rocks[0] stays kinematic, and 60 frames
            // after that rocks[2] equals null.
            Assert.True(rocks[0].GetComponent<Rigidbody2D>().isKinematic);
            Assert.True(rocks[2].GetComponent<Rigidbody2D>().isKinematic);
            Run("wait 40");
            Assert.False(rocks[2].GetComponent<Rigidbody2D>().isKinematic);
            Assert.True(rocks[0].GetComponent<Rigidbody2D>().isKinematic);
            Run("wait 60");
            Assert.True(rocks[2] == null);
        }

        [Fact]
        public void ASpringThrowsThePlayerUp()
        {
            // The j under the player throws it up faster than 5, and the Spring fires Loxo.
            Level("1", "..........", "..........", "..........", "..........", "..P.......", "..j.......", "##########");
            Run("wait 30");
            Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y > 5);
            Assert.Contains("Loxo", Engine.objects.Find(o => o.name == "Spring").GetComponent<Animator>().triggers);
        }

        [Fact]
        public void ARevealShowsItsChildWhileAStoneIsInIt()
        {
            // The child of h starts hidden. While the pushed stone is in h, it shows with its
            // BoxCollider2D enabled, and it hides again once the stone has been pushed on.
            Level("1", "..........", ".P..Oh....", "##########");
            GameObject child = Find<hya>().transform.GetChild(0).gameObject;
            Run("wait 5");
            Assert.False(child.activeSelf);
            Run("hold D 90");
            Assert.True(child.activeSelf);
            Assert.True(child.GetComponent<BoxCollider2D>().enabled);
            Run("hold D 50");
            Assert.False(child.activeSelf);
        }

        [Fact]
        public void TheGridPutsAnObjectOnTheNearestPointOf047()
        {
            // The + is placed on the nearest grid point, which is (0.47, 0.94, 0). The positions
            // are compared by their string form.
            Level("1", "..........", ".P...+....", "##########");
            Run("wait 1");
            Assert.Equal(new Vector3(0.47f, 0.94f, 0).ToString(), Find<EditorGrid>().transform.position.ToString());
        }
    }
}
