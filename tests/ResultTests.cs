/*
 * Checks how races end: completing the laps, place prizes, the cash cap, winning or losing by
 * destruction, the lap and position HUD, and the result and panel buttons. Tests start a track
 * with Started, optionally with stored values. They end the race through Drive, Finish or damage,
 * then read the result texts and PlayerPrefs to see what was banked and unlocked.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class ResultTests
    {
        [Fact]
        public void DrivingFiveLapsCompletesTheRaceAndUnlocksTheNextTrack()
        {
            var play = Started(1);
            // Driving 150 completes five laps; finishing unlocks track 2, and the result shows the
            // stored score and cash.
            play.Drive(150);
            Assert.Equal("Race complete !", Text("TitleText"));
            Assert.Equal(2, PlayerPrefs.GetInt("track"));
            Assert.Equal(PlayerPrefs.GetInt("score").ToString(), Text("TotalScoreText"));
            Assert.Equal(PlayerPrefs.GetInt("cash").ToString(), Text("CashText"));
        }

        [Fact]
        public void PlacesPayTheirPrizeAndALaterPlaceFails()
        {
            // Each pair gives the number of cars finishing ahead and the race score: first scores
            // 2300, second 1300 and third 800. In every case 100 + 300 leaves cash at 400 and
            // unlocks track 2.
            foreach (var (ahead, score) in new[] { (0, 2300), (1, 1300), (2, 800) })
            {
                var play = Started(1, ("cash", 100));
                play.Finish(ahead, 300);
                Assert.Equal("Race complete !", Text("TitleText"));
                Assert.Equal(score.ToString(), Text("RaceScoreText"));
                Assert.Equal("400", Text("CashText"));
                Assert.Equal(2, PlayerPrefs.GetInt("track"));
                Assert.True(Pressable("BNext"));
            }
            // With three cars ahead the race fails. The score is 0, cash stays at 100 so the 300
            // is not banked, the track stays at 1, and Next and Submit are disabled.
            var last = Started(1, ("cash", 100));
            last.Finish(3, 300);
            Assert.Equal("Race failed !", Text("TitleText"));
            Assert.Equal("0", Text("RaceScoreText"));
            Assert.Equal("100", Text("CashText"));
            Assert.Equal(1, PlayerPrefs.GetInt("track"));
            Assert.False(Pressable("BNext"));
            Assert.False(Pressable("BSubmit"));
        }

        [Fact]
        public void CashStopsAtTenThousand()
        {
            // 9900 + 300 would make 10200, but stored cash is capped at 10000.
            var play = Started(1, ("cash", 9900));
            play.Finish(0, 300);
            Assert.Equal(10000, PlayerPrefs.GetInt("cash"));
        }

        [Fact]
        public void DestroyingEveryAiCarWinsAndLosingThePlayersCarFails()
        {
            var play = Started(5, ("track", 5));
            // On track 5, destroying every AI car wins and scores six times the 150 cash, that is
            // 900; destroying the player's car instead fails the race.
            PlayerCar.cash = 150;
            foreach (GameObject ai in AiCars)
                ai.GetComponent<CarInterAction>().ApplyDamage(100);
            play.Run("wait 0.04");
            Assert.Equal("Race complete !", Text("TitleText"));
            Assert.Equal((150 * 6).ToString(), Text("RaceScoreText"));

            var lost = Started(1);
            PlayerCar.ApplyDamage(100);
            lost.Run("wait 0.04");
            Assert.Equal("Race failed !", Text("TitleText"));
        }

        [Fact]
        public void LapAndPositionFollowTheProgressAlongTheRoute()
        {
            var play = Started(1);
            // Progress of 2.5 route lengths puts the player on lap 3; the AI car at 3 is ahead, so
            // the player is second of four.
            PlayerCar.carTracker.progressDistance = RouteLength * 2.5f;
            AiCars[0].GetComponent<CarInterAction>().carTracker.progressDistance = RouteLength * 3;
            play.Run("wait 0.02");
            Assert.Equal("Lap: 3 / 5", Text("LapText"));
            Assert.Equal("Pos: 2 / 4", Text("PosText"));
        }

        [Fact]
        public void ResultButtonsLeaveGoOnRestartOrSubmit()
        {
            var play = Started(1);
            // Submit shows the stored score, and RaceExit returns to MainMenu.
            play.Finish(0, 0);
            play.Run("click BSubmit");
            Assert.Equal(PlayerPrefs.GetInt("score").ToString(), Text("SubmitScoreText"));
            Assert.Contains("scene MainMenu", play.Run("click BRaceExit", "show"));

            play = Started(1);
            play.Finish(0, 0);
            // Next moves on to track 2. After that race starts, failing and pressing Restart
            // reloads track 2 rather than track 1.
            play.Run("click BNext", "wait 0.1");
            Assert.Equal("TRACK 2", Text("SplashTrack"));
            Assert.Equal(2, PlayerPrefs.GetInt("currentTrack"));
            play.Run("wait 3.1");
            play.Finish(3, 0);
            play.Run("click BRestart", "wait 0.1");
            Assert.Equal("TRACK 2", Text("SplashTrack"));
        }

        [Fact]
        public void PanelButtonsAndKeysControlTheRace()
        {
            var play = Started(1);
            // Pause stops both time and sound, and a second press restores both.
            play.Run("click BPause");
            Assert.Equal(0, Time.timeScale);
            Assert.True(AudioListener.pause);
            play.Run("click BPause");
            Assert.Equal(1, Time.timeScale);
            Assert.False(AudioListener.pause);

            Transform car = Car("Player").transform;
            // Respawning by button and by key alike moves a car shifted 20 sideways back to within
            // 1 of its progress point.
            foreach (string press in new[] { "click BRespawn", "key r" })
            {
                car.position += new Vector3(20, 0, 0);
                play.Run(press);
                Assert.True(Vector3.Distance(car.position, PlayerCar.carTracker.progressPoint.position) < 1);
            }
            // The button and the key each change the camera's distance from the car, compared to
            // one decimal place.
            foreach (string press in new[] { "click BCam", "key c" })
            {
                float distance = Vector3.Distance(Camera.main.transform.position, car.position);
                play.Run(press);
                Assert.NotEqual(distance, Vector3.Distance(Camera.main.transform.position, car.position), 1);
            }
            // BMusic turns the music off, storing musicState 0, and then on again; BSound pauses
            // the audio.
            play.Run("click BMusic");
            Assert.Equal(0, PlayerPrefs.GetInt("musicState"));
            Assert.DoesNotContain("sound Music6", play.Run("show"));
            play.Run("click BMusic");
            Assert.Contains("sound Music6", play.Run("show"));
            play.Run("click BSound");
            Assert.True(AudioListener.pause);
            // After the button, f and F presses, the game is in full screen.
            play.Run("click BFullScreen", "key f", "key F");
            Assert.True(Screen.fullScreen);
            Assert.Contains("OpenURL http://www.homesite.example", play.Run("click BMoreGames"));

            // Leaving a paused race unpauses the game and its sound.
            play.Run("click BPause", "click BExit");
            Assert.Equal(1, Time.timeScale);
            Assert.False(AudioListener.pause);
        }
    }
}
