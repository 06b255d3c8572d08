/*
 * Checks the race scene: the grid, the start lights, driving, the AI, collisions, damage, bonuses
 * and track hazards. Most tests begin on track 1 through Started. They then move cars by hand or
 * set rigidbody velocities and axis inputs, and let simulated time pass with "wait". Afterwards
 * they read component state, HUD texts through Text, or objects by their "(Clone)" names. The
 * collision tests share one spot near x 93, placing cars or a wall a few units apart along z, so
 * that a velocity along +z forces a hit within 0.3 s.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class RaceTests
    {
        // The player's car and an AI car, in the clear left of track 1's start, the AI car standing
        // a metre ahead; the player's car, or the given rammer, runs into it at the given speed.
        static GameObject Ram(Play play, float speed, GameObject rammer = null)
        {
            GameObject player = rammer ?? Car("Player"), ai = AiCars[0];
            // The AI driver is switched off and the target's velocity is zeroed, so the struck car
            // stands still and the rammer's speed decides the outcome.
            ai.GetComponent<CarAIControl>().enabled = false;
            player.transform.position = new Vector3(93, 5, -30);
            ai.transform.position = new Vector3(93, 5, -25);
            ai.GetComponent<Rigidbody>().velocity = Vector3.zero;
            // The velocity is set directly on the rigidbody along +z, the direction from the
            // rammer at z -30 to the target at z -25.
            player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);
            play.Run("wait 0.3");
            return ai;
        }

        [Fact]
        public void EveryTrackPutsItsCarsMapAndObjectsOnItsGrid()
        {
            for (int track = 1; track <= 5; track++)
            {
                // Each track gets a fresh Play with all five tracks unlocked and Menace owned, so
                // every bPl button and the Menace car can be clicked.
                var play = new Play(("track", 5), ("Menace", 1)).ToMenu();
                play.Run("click bPlay", "click bPl" + track, "click carMenace", "wait 0.1");
                Assert.Contains("scene World", play.Run("show"));
                CarSet[] grid = new LocationSet(track).carSet;
                Assert.Equal("Menace(Clone)", Car("Player").name);
                // grid[0] is the player's slot, and its z is compared to one decimal place.
                Assert.Equal(grid[0].CarPosition.z, Car("Player").transform.position.z, 1);
                // The remaining slots, in order, name the AI cars, each instantiated as a clone.
                Assert.Equal(grid.Length - 1, AiCars.Length);
                Assert.Equal(grid.Skip(1).Select(c => c.CarName + "(Clone)"), AiCars.Select(c => c.name));
                Transform map = GameObject.Find("MiniMap").transform;
                Assert.NotNull(map.Find("MiniMap" + track + "(Clone)"));
                // The minimap gets one CarMarker per AI car plus a separate PlayerMarker,
                // alongside the track's own map.
                Assert.Equal(grid.Length - 1, map.Cast<Transform>().Count(t => t.name == "CarMarker(Clone)"));
                Assert.NotNull(map.Find("PlayerMarker(Clone)"));
                Assert.NotNull(GameObject.Find("DynamicP" + track + "(Clone)"));
                Assert.Equal("TRACK " + track, Text("SplashTrack"));
                // The camera starts within 10 units of the player's car.
                Assert.True(Vector3.Distance(Camera.main.transform.position, Car("Player").transform.position) < 10);
            }
        }

        [Fact]
        public void HuntTrackSendsTheAiCarsAfterThePlayer()
        {
            // On track 5 the AI cars close in. The sum of their distances to the player's starting
            // spot must fall by more than 100 within 5 s, and the lap counter shows a single lap.
            var play = Started(5, ("track", 5));
            Vector3 player = Car("Player").transform.position;
            float before = AiCars.Sum(c => Vector3.Distance(c.transform.position, player));
            play.Run("wait 5");
            Assert.True(AiCars.Sum(c => Vector3.Distance(c.transform.position, player)) < before - 100);
            Assert.Equal("Lap: 1 / 1", Text("LapText"));
        }

        [Fact]
        public void StartLightsSoundTheSignalThenReleaseTheCarsAndMusic()
        {
            // Race stops at the lights rather than past them. The signal sounds by 1.1 s, and the
            // AI car moves less than 1 unit until Start Race is logged at about 3.1 s. The light
            // object is then gone, and by 5.1 s the race music plays and the AI car has moved more
            // than 5.
            var play = new Play().Race(1);
            Assert.Contains("sound Signal", play.Run("wait 1.1", "show"));
            Vector3 ai = AiCars[0].transform.position;
            Assert.Contains("Start Race", play.Run("wait 2"));
            Assert.True(Vector3.Distance(AiCars[0].transform.position, ai) < 1);
            Assert.Null(GameObject.Find("TrLight"));
            Assert.Contains("sound Music6", play.Run("wait 2", "show"));
            Assert.True(Vector3.Distance(AiCars[0].transform.position, ai) > 5);
        }

        [Fact]
        public void AxesDriveTheCarAndTheHudFollows()
        {
            var play = Started(1);
            GameObject player = Car("Player");
            var brakeLight = player.transform.Find("BrakeLight").GetComponent<Light>();
            Vector3 start = player.transform.position;
            // Full Vertical input for 3 s must carry the car more than 20 units along z. This
            // free-run distance is reused at the end as the yardstick for pushing the barrel.
            play.Run("axis Vertical 1", "wait 3");
            float free = player.transform.position.z - start.z;
            Assert.True(free > 20);
            Assert.False(brakeLight.enabled);
            float speed = PlayerCar.carController.CurrentSpeed;
            // The speed text shows the integer part of CurrentSpeed, and the speed needle has
            // turned away from identity.
            Assert.Equal((int)speed + " km/h", Text("SpeedText"));
            Assert.NotEqual(Quaternion.identity, GameObject.Find("SpeedPoint").transform.rotation);
            play.Run("axis Horizontal 1", "wait 1");
            // Horizontal at 1 steers right, turning the car's forward vector to an x above 0.3.
            Assert.True(player.transform.forward.x > 0.3f);
            speed = PlayerCar.carController.CurrentSpeed;
            // Reversing the vertical axis for 0.5 s must cut the speed by more than 20 and light
            // the brake light.
            play.Run("axis Horizontal 0", "axis Vertical -1", "wait 0.5");
            Assert.True(PlayerCar.carController.CurrentSpeed < speed - 20);
            Assert.True(brakeLight.enabled);
            // Jump at 1 with no throttle brings the speed text to zero within 0.1 s.
            play.Run("axis Vertical 0", "axis Jump 1", "wait 0.1");
            Assert.Equal("0 km/h", Text("SpeedText"));

            // 25 damage leaves life at 75, and the 232-unit health bar slides left by the lost
            // quarter: 0.75 × 232 − 232 = −58, checked to two decimals.
            PlayerCar.ApplyDamage(25);
            play.Run("wait 0.1");
            Assert.Equal(0.75f * 232 - 232, GameObject.Find("HealthBar").transform.localPosition.x, 2);
            Assert.Equal("Lap: 1 / 5", Text("LapText"));
            Assert.StartsWith("Pos: ", Text("PosText"));
            Assert.Equal("Cash: 0", Text("ScoreText"));
            // The minimap marker maps world x and z as coordinate / 3.5 + 64, so x = 93 lands at
            // about 90.57.
            Vector3 marker = GameObject.Find("PlayerMarker(Clone)").transform.localPosition;
            Assert.Equal(player.transform.position.x / 3.5f + 64, marker.x, 2);
            Assert.Equal(player.transform.position.z / 3.5f + 64, marker.y, 2);

            // At full throttle into a barrel, the car pushes it ahead.
            Transform barrel = GameObject.Find("FlameBarrel").transform;
            float from = barrel.position.z;
            // The car is set 3 units behind the barrel, slightly raised and facing +z, and Jump is
            // released so that the throttle takes effect.
            player.transform.position = barrel.position + new Vector3(0, 0.25f, -3);
            player.transform.rotation = Quaternion.identity;
            play.Run("axis Jump 0", "axis Vertical 1", "wait 3");
            // The barrel must travel more than half of the car's earlier free run.
            Assert.True(barrel.position.z - from > free / 2);
        }

        [Fact]
        public void AiCarsRaceTheCircuitAndAreRespawnedWhenStalledOrFallen()
        {
            var play = Started(1);
            // After 20 s, every AI car has progressed more than 200 along the route.
            play.Run("wait 20");
            Assert.All(AiCars, c => Assert.True(c.GetComponent<CarInterAction>().carTracker.progressDistance > 200));

            GameObject ai = AiCars[0];
            // A car at y = -11 counts as fallen and is put back within 3 units of its progress
            // point inside 0.1 s.
            ai.transform.position = new Vector3(300, -11, 300);
            play.Run("wait 0.1");
            Assert.True(Vector3.Distance(ai.transform.position, ai.GetComponent<CarInterAction>().carTracker.progressPoint.position) < 3);

            // With its driver off and standing still at x 80, the car stays put for 11 s but has
            // been respawned elsewhere by 12.5 s, so the stall limit lies between the two.
            ai.GetComponent<CarAIControl>().enabled = false;
            ai.transform.position = new Vector3(80, 5, -30);
            ai.GetComponent<Rigidbody>().velocity = Vector3.zero;
            play.Run("wait 11");
            Assert.Equal(80, ai.transform.position.x, 1);
            play.Run("wait 1.5");
            Assert.NotEqual(80, ai.transform.position.x, 1);
        }

        [Fact]
        public void AiSensorsTakeTheWheelBrakeAndReverseBeforeAWall()
        {
            var play = Started(1);
            GameObject ai = AiCars[0];
            // The wall's near face is 4 units ahead of the AI car at z -30 (centre at -26, depth
            // 1), and the wall is 6 wide and 3 high.
            ai.transform.position = new Vector3(93, 5, -30);
            var wall = new GameObject("Wall");
            wall.transform.position = new Vector3(93, 5, -26);
            wall.AddComponent<BoxCollider>().size = new Vector3(6, 3, 1);
            play.Run("wait 0.1");
            // Within 0.1 s the sensors have taken over (handControl), and within 3 s the car is
            // moving backward along its own forward direction.
            Assert.True(ai.GetComponent<CarAIControl>().handControl);
            play.Run("wait 3");
            Assert.True(Vector3.Dot(ai.GetComponent<Rigidbody>().velocity, ai.transform.forward) < 0);
        }

        [Fact]
        public void RammingPaysBySpeedAndDamagesTheSlowerCar()
        {
            // Each pair is a ramming speed and the cash it pays: 7 pays 50, 15 pays 100 and 25
            // pays 150.
            foreach (var (speed, pay) in new[] { (7f, 50), (15f, 100), (25f, 150) })
            {
                var play = Started(1);
                GameObject ai = Ram(play, speed);
                // The struck car loses the truncated half of the speed, so 7 leaves 97, 15 leaves
                // 93 and 25 leaves 88, while the faster player's car keeps 100.
                Assert.Equal(100 - (int)(speed * 0.5f), ai.GetComponent<CarInterAction>().life);
                Assert.Equal(100, PlayerCar.life);
                Assert.Equal(pay, PlayerCar.cash);
                // A Score popup named by the payout appears, and the car-to-car sound plays.
                Assert.NotNull(GameObject.Find("Score" + pay + "(Clone)"));
                Assert.True(PlayerCar.carToCarSound.isPlaying);
            }
            // The roles are reversed: an AI car at 15 hits the standing player, who loses 7 (100 −
            // (int)7.5) and earns nothing.
            var again = Started(1);
            GameObject rammer = AiCars[0];
            rammer.GetComponent<CarAIControl>().enabled = false;
            Car("Player").transform.position = new Vector3(93, 5, -25);
            rammer.transform.position = new Vector3(93, 5, -30);
            rammer.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 15);
            again.Run("wait 0.3");
            Assert.Equal(93, PlayerCar.life);
            Assert.Equal(0, PlayerCar.cash);

            // An AI car ramming another AI car scores nothing.
            var aiOnAi = Started(1);
            // The second AI car is passed as the rammer, so the target is damaged while the
            // rammer's cash stays at 0 and no popup appears.
            var aiRammer = AiCars[1].GetComponent<CarInterAction>();
            Assert.True(Ram(aiOnAi, 15, aiRammer.gameObject).GetComponent<CarInterAction>().life < 100);
            Assert.Equal(0, aiRammer.cash);
            Assert.Null(GameObject.Find("Score100(Clone)"));
        }

        [Fact]
        public void WallsDamageAndSparkButTheGroundDoesNot()
        {
            var play = Started(1);
            // Resting on the ground leaves life at 100 before any hit.
            Assert.Equal(100, PlayerCar.life);
            // The wall is tagged Metal. At 25 against it the car loses only 2, where ramming a car
            // at the same speed costs the target 12, and the metal sound and a spark follow.
            var wall = new GameObject("Wall") { tag = "Metal" };
            wall.transform.position = new Vector3(93, 5, -26);
            wall.AddComponent<BoxCollider>().size = new Vector3(6, 3, 1);
            Car("Player").transform.position = new Vector3(93, 5, -30);
            Car("Player").GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 25);
            play.Run("wait 0.3");
            Assert.Equal(98, PlayerCar.life);
            Assert.True(PlayerCar.carToMetalSound.isPlaying);
            Assert.NotNull(GameObject.Find("Spark(Clone)"));
        }

        [Fact]
        public void DestroyedCarExplodesSmokesAndDropsFlyingBonuses()
        {
            var play = Started(1);
            var ai = AiCars[0].GetComponent<CarInterAction>();
            // 150 damage is more than full life. Within 0.02 s the car is logged as destroyed and
            // its state goes false, and it explodes, smokes and throws bonuses upward.
            ai.ApplyDamage(150);
            Assert.Contains("Car Destroed!!!", play.Run("wait 0.02"));
            Assert.False(ai.state);
            Assert.NotNull(GameObject.Find("Explosion(Clone)"));
            Assert.True(ai.transform.Find("Smoke").GetComponent<ParticleSystem>().enableEmission);
            var bonuses = Engine.objects.FindAll(o => o.tag == "Bonus");
            Assert.NotEmpty(bonuses);
            Assert.All(bonuses, b => Assert.True(b.GetComponent<Rigidbody>().velocity.y > 0));
        }

        [Fact]
        public void BonusGivesLifeAndCashUpToFullLifeAndRestoresTheBody()
        {
            var play = Started(1);
            GameObject player = Car("Player");
            var wall = new GameObject("Wall");
            wall.transform.position = new Vector3(93, 5, -26);
            wall.AddComponent<BoxCollider>().size = new Vector3(6, 3, 1);
            // A head-on hit at 35 on an untagged wall leaves life at 97 and pushes the hood off
            // its rest position of 1.5.
            player.transform.position = new Vector3(93, 5, -30);
            player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 35);
            play.Run("wait 0.3");
            Transform hood = player.transform.Find("Hood");
            Assert.NotEqual(1.5f, hood.localPosition.z, 2);
            Assert.Equal(97, PlayerCar.life);

            // A cash bonus placed on the car is taken within 0.1 s: cash rises by 50, the bonus
            // object is removed and a pickup sound is spawned.
            Object.Instantiate(Resources.Load("Bonus/Cash"), player.transform.position, Quaternion.identity);
            play.Run("wait 0.1");
            Assert.Equal(50, PlayerCar.cash);
            Assert.Null(GameObject.Find("Cash(Clone)"));
            Assert.NotNull(GameObject.Find("BonusSound(Clone)"));

            // A life bonus brings life back to exactly 100, not beyond, and returns the hood to
            // 1.5.
            Object.Instantiate(Resources.Load("Bonus/Life"), player.transform.position, Quaternion.identity);
            play.Run("wait 0.1");
            Assert.Equal(100, PlayerCar.life);
            Assert.Equal(1.5f, hood.localPosition.z, 3);
        }

        [Fact]
        public void HazardsAndSceneryDoTheirWork()
        {
            var play = Started(1);
            GameObject player = Car("Player");
            Transform dynamic = GameObject.Find("DynamicP1(Clone)").transform;
            Vector3 ship = dynamic.Find("Ship").position, sign = dynamic.Find("Sign").position;

            // The barrel blows up when hit, hurting and pushing the car once, though it has two colliders.
            var wheel = new GameObject("Wheel");
            wheel.transform.SetParent(player.transform, false);
            wheel.AddComponent<SphereCollider>();
            Transform barrel = dynamic.Find("Barrel");
            player.transform.position = barrel.position + new Vector3(0, 0.25f, -3);
            player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
            play.Run("wait 0.1");
            Assert.Null(dynamic.Find("Barrel"));
            Assert.NotNull(GameObject.Find("Explosion(Clone)"));
            Assert.InRange(PlayerCar.life, 1, 49);
            Assert.True(player.GetComponent<Rigidbody>().velocity.y > 1);

            // The flame burns once hit, for its time.
            var fire = dynamic.Find("FlameBarrel").Find("Fire");
            Assert.False(fire.GetComponent<Light>().enabled);
            dynamic.Find("FlameBarrel").GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
            play.Run("wait 1");
            Assert.True(fire.GetComponent<Light>().enabled);
            Assert.True(fire.GetComponent<AudioSource>().isPlaying);
            Assert.True(fire.GetComponent<ParticleSystem>().enableEmission);
            play.Run("wait 30");
            Assert.False(fire.GetComponent<Light>().enabled);

            // The jet flame burns, then blows up its barrel.
            Transform jet = dynamic.Find("JetBarrel");
            jet.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
            play.Run("wait 1");
            Assert.True(jet.Find("Jet").GetComponent<ParticleEmitter>().emit);
            Assert.True(jet.Find("Jet").GetComponent<AudioSource>().isPlaying);
            play.Run("wait 15");
            Assert.Null(dynamic.Find("JetBarrel"));

            // Water, the turning ship, the road surface and the bobbing marker.
            player.transform.position = dynamic.Find("Sea").position + new Vector3(0, 0.75f, 0);
            play.Run("wait 0.1");
            Assert.True(PlayerCar.carToWater.isPlaying);
            // The ship has moved since the test began.
            Assert.NotEqual(ship, dynamic.Find("Ship").position);
            var surface = dynamic.Find("Road").Find("Marker").Find("Surface").GetComponent<Renderer>().sharedMaterial;
            // The road marker's surface uses a cloned material whose alpha is 0.8.
            Assert.Equal("surfaceAlphaMaterial(Clone)", surface.name);
            Assert.Equal(0.8f, surface.color.a);
            // The sign floats 1 to 2 units above the flame barrel, and its height has changed
            // since the start.
            float height = dynamic.Find("Sign").position.y - dynamic.Find("FlameBarrel").position.y;
            Assert.InRange(height, 1, 2);
            Assert.NotEqual(sign.y, dynamic.Find("Sign").position.y);
        }
    }
}
