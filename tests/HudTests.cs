/*
 * Checks the HUD and menus through the text that show returns and through the scripts' public
 * members: the countdown timer, Escape, pause and continue, level loading, volume sliders saved
 * across a reload, and the rating panel. Screens are matched as substrings, and game methods are
 * reached with call commands that name a script and a method.
 */
using System.IO;
using Example;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class HudTests
    {
        const string Floor = "##########";

        [Fact]
        public void TheTimerCountsDownPulsesUnder40AndKillsAt0()
        {
            Level("1", "..........", ".P..m.....", Floor);
            // Walking onto m picks up a mine, and the timer then reads 897.
            Run("hold D 40");
            Assert.Contains("mines 1  timer 897", Run("show"));
            // 14270 frames later the timer reads 41 and its text is still at x scale 1.
            Run("wait 14270");
            Assert.Contains("timer 41", Run("show"));
            Assert.Equal(1f, Find<ManagerWPO>().Texttimer.transform.localScale.x);
            Run("wait 40");
            bool pulsed = false;
            // Samples the timer text's x scale on each of 20 frames; any sample above 1 counts as
            // a pulse.
            for (int i = 0; i < 20; i++, Run("wait 1"))
                pulsed |= Find<ManagerWPO>().Texttimer.transform.localScale.x > 1;
            Assert.True(pulsed);
            // Once the timer runs out, the player is dead and Gameover shows.
            Run("wait 700");
            Assert.False(Find<ControlPlayer>().isstop);
            Assert.Contains("Gameover", Run("show"));
        }

        [Fact]
        public void EscapeGoesToTheMenu()
        {
            Level("1", "..........", ".P........", Floor);
            // Escape swaps the level for the Menu scene, leaving no player.
            Run("wait 2", "hold Escape 1");
            Assert.Contains("scene Menu", Run("show"));
            Assert.Null(Find<ControlPlayer>());
        }

        [Fact]
        public void PauseStopsTimeUntilContinueOrTimerun()
        {
            Level("1", "..........", ".P........", Floor);
            // Writes level 2 next to level 1 in the same folder, for the LoadLevel 2 call further
            // down.
            File.WriteAllLines(Path.Combine(Folder, "2.txt"), new[] { "2", "..P.......", Floor });
            Run("wait 5", "call ManagerWPO Pause");
            string screen = Run("show");
            Assert.Contains("panels: PanelPause\n", screen);
            Assert.Contains("button", screen);
            float x = Find<ControlPlayer>().transform.position.x;
            // While paused, holding D leaves the player's x exactly where it was.
            Run("hold D 20");
            Assert.Equal(x, Find<ControlPlayer>().transform.position.x);
            // Moman Timerun lets D move the player more than one unit again.
            Run("call Moman Timerun", "hold D 20");
            Assert.True(Find<ControlPlayer>().transform.position.x > x + 1);
            // Pause then Continue puts timeScale back to 1 and brings back the play panels in
            // place of PanelPause.
            Run("call ManagerWPO Pause", "call ManagerWPO Continue");
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("panels: PanelControl PanelTimerandBom ButtonPause\n", Run("show"));

            Run("call ManagerWPO LoadLevel 2", "wait 2");
            Assert.Equal(2, Soman.instance.Somanlv);
            Run("call ManagerWPO BackHome", "wait 1");
            Assert.Contains("scene Menu", Run("show"));
        }

        [Fact]
        public void TheSlidersSetAndSaveTheVolumesForTheNextStart()
        {
            Level("1", "..........", ".P........", Floor);
            Run("wait 1");
            Assert.Contains("music 1  effects 1", Run("show"));
            // Music goes to 0.3 and effects to 0.5, and the Gameover source takes the effects
            // volume at once.
            Run("call SoundManager SetdataSoundmfx 0.3", "call SoundManager SetdataSoundsfx 0.5");
            Assert.Equal(0.5f, Find<SoundManager>().Gameover.volume);

            // Setting the file to itself drops the cached values, so after the reload every value
            // shown must come from what was written to the prefs file.
            PlayerPrefs.file = PlayerPrefs.file;
            Game.Load(Path.Combine(Folder, "1.txt"));
            Run("wait 1");
            Assert.Contains("music 0.3  effects 0.5", Run("show"));
            Assert.Equal(0.3f, Find<SoundManager>().FFX.value);
        }

        [Fact]
        public void TheRatePanelOpensTheStorePageOrOnlyCloses()
        {
            // Level 2 has no gems, so walking left onto the door D brings up the rate panel.
            // ButtonClicked true opens the store page for Game.Identifier, false only closes the
            // panel.
            Level("2", "..........", ".DP.......", Floor);
            Run("hold A 20", "wait 1");
            Run("call RatePannelScript ButtonClicked true");
            Assert.Contains("opened market://details?id=" + Game.Identifier, Run("show"));
            Assert.Null(Find<RatePannelScript>());

            Level("2", "..........", ".DP.......", Floor);
            Run("hold A 20", "wait 1", "call RatePannelScript ButtonClicked false");
            Assert.DoesNotContain("opened", Run("show"));
            Assert.Null(Find<RatePannelScript>());
        }
    }
}
