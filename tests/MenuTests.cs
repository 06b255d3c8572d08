/*
 * Drives the intro and the main menu through Play scripts, and checks their effects on
 * PlayerPrefs, screen state, open windows and the events that Play.Run reports. Each test builds a
 * fresh Play from key and value pairs that it later reads back through PlayerPrefs. Most tests
 * step into the menu with ToMenu before clicking buttons. Windows are looked up by their "(Clone)"
 * names, so a window that has been closed is one that GameObject.Find no longer returns.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void IntroPlaysItsEventsThenOpensTheMenu()
        {
            // The blur component is fetched before the run so that the same component can be
            // checked while the intro plays. At 0.6 s Intro1 has sounded and the blur is on at
            // half strength; by 2.1 s (0.6 + 1.5) the blur is switched off.
            var play = new Play();
            MotionBlur blur = Camera.main.GetComponent<MotionBlur>();
            Assert.Contains("sound Intro1", play.Run("wait 0.6", "show"));
            Assert.True(blur.enabled);
            Assert.Equal(0.5f, blur.blurAmount);
            play.Run("wait 1.5");
            Assert.False(blur.enabled);
            // A mouse press during the intro opens the home site link rather than skipping ahead.
            Assert.Contains("OpenURL http://www.homesite.example", play.Run("mouse"));
            // Upper-case F sets full screen here; the menu test presses lower-case f, so both
            // letter cases are covered.
            play.Run("key F");
            Assert.True(Screen.fullScreen);
            // After 4 more seconds, 6.1 s in all, the intro has handed over to the MainMenu scene.
            Assert.Contains("scene MainMenu", play.Run("wait 4", "show"));
        }

        [Fact]
        public void MenuResetsTheRunAndPlaysMusicAsSet()
        {
            // Reaching the menu clears the run. The stale score of 900 becomes 0 and currentTrack
            // 3 becomes 1, while the unset track and musicState both come out as 1 and the car
            // falls back to Raider.
            var play = new Play(("score", 900), ("currentTrack", 3)).ToMenu();
            Assert.Equal(1, PlayerPrefs.GetInt("track"));
            Assert.Equal(1, PlayerPrefs.GetInt("musicState"));
            Assert.Equal(0, PlayerPrefs.GetInt("score"));
            Assert.Equal(1, PlayerPrefs.GetInt("currentTrack"));
            Assert.Equal("Raider", PlayerPrefs.GetString("currentCar"));
            // With musicState at 1, the menu music, Music5, is playing.
            Assert.Contains("sound Music5", play.Run("show"));
            Assert.Contains("OpenURL http://www.homesite.example", play.Run("click bMoreGames"));
            Assert.Contains("OpenURL http://www.y8.com/games/crazy_demolition", play.Run("click bY8"));
            play.Run("key f");
            Assert.True(Screen.fullScreen);
            Assert.False(Player.Host.Run("click bQuit"));
        }

        [Fact]
        public void MusicSwitchedOffStaysOffOnTheNextStart()
        {
            // A stored musicState of 0 keeps Music5 silent, and the unlocked track 2 survives the
            // reset, which touches only the run's own values.
            var play = new Play(("track", 2), ("musicState", 0)).ToMenu();
            Assert.DoesNotContain("sound Music5", play.Run("show"));
            Assert.Equal(2, PlayerPrefs.GetInt("track"));
        }

        [Fact]
        public void HelpSwitchesBetweenDescriptionAndInstructions()
        {
            var play = new Play().ToMenu();
            // The help window pages between two texts in its Desk field; a second bNext wraps back
            // to the first page, and bOk removes the window.
            play.Run("click bHelp");
            Assert.StartsWith("\n\tThe game takes place", Text("Desk"));
            play.Run("click bNext");
            Assert.StartsWith("\nInstructions:", Text("Desk"));
            play.Run("click bNext");
            Assert.StartsWith("\n\tThe game takes place", Text("Desk"));
            play.Run("click bOk");
            Assert.Null(GameObject.Find("WinHelp(Clone)"));
        }

        [Fact]
        public void AboutOpensAndCloses()
        {
            var play = new Play().ToMenu();
            play.Run("click bAbout");
            Assert.NotNull(GameObject.Find("WinAbout(Clone)"));
            play.Run("click bOk");
            Assert.Null(GameObject.Find("WinAbout(Clone)"));
        }

        [Fact]
        public void TrackChoiceOffersOnlyUnlockedTracks()
        {
            // With track 3 unlocked, bPl1 to bPl3 are live, and a click on bPl4 is refused and
            // reported by the run.
            var play = new Play(("track", 3)).ToMenu();
            play.Run("click bPlay");
            Assert.True(Pressable("bPl3"));
            Assert.False(Pressable("bPl4"));
            Assert.Contains("bPl4 can't be pressed now", play.Run("click bPl4"));
            // Choosing a track stores it and opens car choice. bBack then returns to the track
            // window, whose bNext takes the highest unlocked track, 3, not the 2 picked before.
            play.Run("click bPl2");
            Assert.Equal(2, PlayerPrefs.GetInt("currentTrack"));
            Assert.NotNull(GameObject.Find("WinSelCar(Clone)"));
            play.Run("click bBack", "click bNext");
            Assert.Equal(3, PlayerPrefs.GetInt("currentTrack"));
            // Two bBack clicks close car choice and then track choice, leaving neither window.
            play.Run("click bBack", "click bBack");
            Assert.Null(GameObject.Find("WinSelTrack(Clone)"));
            Assert.Null(GameObject.Find("WinSelCar(Clone)"));
        }

        [Fact]
        public void TrackChoiceKeepsTheStoredTrackWithinOneToFive()
        {
            // A stored track of 9 is treated as 5, so bPl5 is live and bNext stores 5. After a
            // restart, -2 is treated as 1, so only bPl1 is live.
            var play = new Play(("track", 9)).ToMenu();
            play.Run("click bPlay");
            Assert.True(Pressable("bPl5"));
            play.Run("click bNext");
            Assert.Equal(5, PlayerPrefs.GetInt("currentTrack"));
            play.Restart();
            PlayerPrefs.SetInt("track", -2);
            play.ToMenu().Run("click bPlay");
            Assert.True(Pressable("bPl1"));
            Assert.False(Pressable("bPl2"));
        }

        [Fact]
        public void CarChoiceBuysWhatTheCashCoversAndStartsTheRace()
        {
            // With 2500 in cash, the unowned Forcer can't be picked, Slash's buy button is live
            // and Thor's is not, so each buy button follows whether the cash covers its price.
            var play = new Play(("cash", 2500)).ToMenu();
            play.Run("click bPlay", "click bPl1");
            Assert.Equal("Cash available: 2500$", Text("Desk"));
            Assert.False(Pressable("carForcer"));
            Assert.True(Pressable("carSlash/bBuy"));
            Assert.False(Pressable("carThor/bBuy"));
            // Buying Slash takes 2000 (2500 down to 500), stores Slash as 1, refreshes the cash
            // line and makes the car pickable; the 500 left no longer covers Forcer.
            play.Run("click carSlash/bBuy");
            Assert.Equal(500, PlayerPrefs.GetInt("cash"));
            Assert.Equal(1, PlayerPrefs.GetInt("Slash"));
            Assert.Equal("Cash available: 500$", Text("Desk"));
            Assert.True(Pressable("carSlash"));
            Assert.False(Pressable("carForcer/bBuy"));

            // The purchase outlives a restart; picking the owned car stores it as currentCar and
            // loads the World scene.
            play.Restart();
            play.ToMenu().Run("click bPlay", "click bPl1");
            Assert.True(Pressable("carSlash"));
            Assert.Contains("scene World", play.Run("click carSlash", "show"));
            Assert.Equal("Slash", PlayerPrefs.GetString("currentCar"));
        }

        [Fact]
        public void CarChoiceNextTakesTheCurrentCarAndBackReturnsToTracks()
        {
            // bNext in car choice starts the race with the current car, Raider by default, without
            // a car being clicked.
            var play = new Play().ToMenu();
            play.Run("click bPlay", "click bPl1", "click bBack");
            Assert.NotNull(GameObject.Find("WinSelTrack(Clone)"));
            play.Run("click bPl1");
            Assert.Contains("scene World", play.Run("click bNext", "show"));
            Assert.Equal("Raider", PlayerPrefs.GetString("currentCar"));
        }
    }
}
