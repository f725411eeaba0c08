/*
 * Exercises the player on small text levels: walking by keys and touch buttons, jumping, a hard
 * landing, wrapping at the edges, the door and its gems, mines, spikes and ramming. Player and
 * Anim are looked up again on every read. Anim is the Animator on the player's first child; its
 * bools and recorded triggers show which animation state the scripts chose.
 */
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class PlayerTests
    {
        static ControlPlayer Player => Find<ControlPlayer>();
        static Animator Anim => Player.transform.GetChild(0).GetComponent<Animator>();

        [Fact]
        public void WalksWithTheKeysAndTheTouchButtonsUntilAWall()
        {
            // The player starts in column 2 of the walking row, with a wall in column 9.
            Level("1", "............", "..P......#..", "############");
            Run("wait 10");
            float x = Player.transform.position.x;
            Run("hold D 20");
            // Twenty frames of D move the player 1.1 to 1.3 units. Facing is read as the world x
            // of the local right vector: 1 for right, -1 for left. After the key is released,
            // isrun is false and x velocity is 0.
            Assert.InRange(Player.transform.position.x - x, 1.1f, 1.3f);
            Assert.Equal(1f, Player.transform.TransformDirection(Vector2.right).x, 3);
            Assert.False(Anim.GetBool("isrun"));
            Assert.Equal(0f, Player.GetComponent<Rigidbody2D>().velocity.x);

            Run("hold LeftArrow 5");
            Assert.Equal(-1f, Player.transform.TransformDirection(Vector2.right).x, 3);

            // CheckMove 2 keeps the player running right with no key held, until the wall stops
            // it. The x then stays the same to two decimals for 20 more frames, and hitmove is
            // false.
            Run("call ControlPlayer CheckMove 2", "wait 120");
            Assert.True(Anim.GetBool("isrun"));
            Assert.False(Player.hitmove);
            float wall = Player.transform.position.x;
            Run("wait 20");
            Assert.Equal(wall, Player.transform.position.x, 2);
            // CheckMove 1 for 10 frames takes the player more than 0.4 left of the wall spot, and
            // CheckMove 3 clears isrun.
            Run("call ControlPlayer CheckMove 1", "wait 10", "call ControlPlayer CheckMove 3", "wait 1");
            Assert.False(Anim.GetBool("isrun"));
            Assert.True(Player.transform.position.x < wall - 0.4f);
        }

        [Fact]
        public void JumpsAndLandsOnlyFromTheGround()
        {
            // The player stands on a five-tile ledge, with three empty rows between it and the
            // floor.
            Level("1", ".........", ".........", "..P......", "#####....", ".........", ".........", ".........", "#########");
            Run("wait 10", "show");
            float y = Player.transform.position.y;
            // Jump true from the ground raises the player more than 0.3 in 5 frames, sets isjumb
            // and puts Jumb in show. Forty frames later it is grounded at its start height.
            Run("call ControlPlayer Jump true", "wait 5");
            Assert.True(Player.transform.position.y > y + 0.3f);
            Assert.True(Anim.GetBool("isjumb"));
            Assert.Contains("Jumb", Run("show"));
            Run("wait 40");
            Assert.False(Anim.GetBool("isjumb"));
            Assert.True(Player.grounded);
            Assert.Equal(y, Player.transform.position.y, 2);

            // Off the ledge: the jump button does nothing in the air, Space still jumps.
            Run("call ControlPlayer CheckMove 2");
            while (Player.transform.position.y > y - 0.3f) Run("wait 1");
            Assert.False(Player.isstopjubm);
            float falling = Player.GetComponent<Rigidbody2D>().velocity.y;
            // In the air, the jump button only speeds the fall: y velocity drops below its value
            // before, and gravityScale reads 10.
            Run("call ControlPlayer Jump true", "wait 1");
            Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y < falling);
            Assert.Equal(10f, Player.GetComponent<Rigidbody2D>().gravityScale);
            float air = Player.transform.position.y;
            // Space held for 3 frames in the air still lifts the player by more than 0.3.
            Run("hold Space 3");
            Assert.True(Player.transform.position.y > air + 0.3f);
        }

        [Fact]
        public void AFallFasterThan41KnocksThePlayerDownForFiveSeconds()
        {
            // Fourteen empty rows below the player make a fall that leaves isnga set on landing.
            // The player stays alive but does not move on D until isnga clears, some 250 frames
            // later.
            var rows = new System.Collections.Generic.List<string> { "1", "..P.." };
            for (int i = 0; i < 14; i++) rows.Add(".....");
            rows.Add("#####");
            Level(rows.ToArray());
            Run("wait 60");
            Assert.True(Anim.GetBool("isnga"));
            Assert.False(Player.isstop);
            float x = Player.transform.position.x;
            Run("hold D 20");
            Assert.Equal(x, Player.transform.position.x, 2);
            Run("wait 250");
            Assert.False(Anim.GetBool("isnga"));
            Run("hold D 20");
            Assert.True(Player.transform.position.x > x + 0.5f);
        }
    
        [Fact]
        public void WrapsPastTheEdgeToTheOtherSide()
        {
            // The player starts one column from the right edge. Moving right, it comes out between
            // xtrai and 0 on the left.
            Level("1", "......", "....P.", "######");
            Run("call ControlPlayer CheckMove 2", "wait 40");
            Assert.True(Player.transform.position.x < 0);
            Assert.True(Player.transform.position.x > Soman.instance.xtrai);
        }

        [Fact]
        public void TheDoorWinsOnlyWhenEveryGemIsTaken()
        {
            // In level 2, one G lies right of the player and the door D left, with a walker on the
            // ledge above. Sobaothanh starts at 1.
            Level("2", "...e....", "..####..", "........", ".DP.G...", "########");
            Assert.Equal(1, Player.Sobaothanh);
            // Reaching the door while the gem is still out wins nothing.
            Run("hold A 30");
            Assert.True(Player.isstop);
            Assert.False(Find<ManagerWPO>().PanelWingame.activeSelf);
            Assert.DoesNotContain("GameClear", Run("show"));

            // Taking the gem brings Sobaothanh to 0 and plays Anda; the door then wins.
            Run("hold D 60");
            Assert.Equal(0, Player.Sobaothanh);
            Assert.Contains("sounds: Anda", Run("show"));
            Run("hold A 60");
            Assert.False(Player.isstop);
            // A win fires iswin on the Door, stops the background music, removes the walker,
            // stores rate 1 and brings up the rate panel.
            Assert.Contains("iswin", GameObject().GetComponent<Animator>().triggers);
            Assert.False(Find<SoundManager>().mfxbackgroud.isPlaying);
            Assert.Null(Find<MoveEmnemy1>());
            Assert.Equal(1f, PlayerPrefs.GetFloat("rate"));
            Assert.True(Find<RatePannelScript>() != null);
            // 170 frames later GameClear, the win and rate panels, and tick=2 levelsave=1 all
            // show, and the player object is gone.
            Run("wait 170");
            string screen = Run("show");
            Assert.Contains("GameClear", screen);
            Assert.Contains("panels: PanelWingame RatePanel", screen);
            Assert.Contains("tick=2 levelsave=1", screen);
            Assert.Null(Find<ControlPlayer>());
        }

        /// <summary>
        /// Inside this class, GameObject() means this lookup by the name Door.
        /// </summary>
        static GameObject GameObject() => Engine.objects.Find(o => o.name == "Door");

        [Fact]
        public void MinesArePickedUpAndDroppedAndBreakTheBrickUnder()
        {
            // m lies two columns right of the player, above the r brick. Datmin with no mine held
            // drops nothing.
            Level("1", "........", ".P.m....", "###r####");
            Run("call ControlPlayer Datmin", "wait 60");
            Assert.DoesNotContain("*", Run("show"));
            Run("hold D 32");
            Assert.Equal(1, Player.min);
            Assert.Contains("mines 1", Run("show"));
            // Datmin drops the one mine held, which shows as *. About 50 frames later Phagach
            // shows and the r brick turns to ~. After 30 more frames the brick is empty.
            Run("call ControlPlayer Datmin", "wait 1");
            Assert.Equal(0, Player.min);
            Assert.Contains("*", Run("show"));
            Run("wait 50");
            string screen = Run("show");
            Assert.Contains("Phagach", screen);
            Assert.Contains("###~####", screen);
            Run("wait 30");
            Assert.Contains("###.####", Run("show"));
        }

        [Fact]
        public void SpikesKillThePlayerAndTheGameOverPanelShows()
        {
            // Walking into the ^ kills the player: die fires and its CircleCollider2D is disabled.
            // After 300 frames the Gameover panel shows and the player object is gone.
            Level("1", "........", "..P.^...", "########");
            Run("hold D 30");
            Assert.False(Player.isstop);
            Assert.Contains("die", Anim.triggers);
            Assert.False(Player.GetComponent<CircleCollider2D>().enabled);
            Run("wait 300");
            string screen = Run("show");
            Assert.Contains("Gameover", screen);
            Assert.Contains("panels: PanelGameOver", screen);
            Assert.Null(Find<ControlPlayer>());
        }

        [Fact]
        public void RammingShowsTheRamBoxOnceEvery04Seconds()
        {
            Level("1", "........", "..P.....", "########");
            // Two Huc calls 5 frames apart give only one huc trigger and show the second child.
            // Twenty frames on, a third call fires again, and UpHuc hides that child.
            Run("wait 10", "call ControlPlayer Huc", "wait 5", "call ControlPlayer Huc");
            Assert.Single(Anim.triggers, "huc");
            Assert.True(Player.transform.GetChild(1).gameObject.activeSelf);
            Run("wait 20", "call ControlPlayer Huc");
            Assert.Equal(2, Anim.triggers.FindAll(t => t == "huc").Count);
            Run("call ControlPlayer UpHuc");
            Assert.False(Player.transform.GetChild(1).gameObject.activeSelf);
        }
    }
}
