/*
 * Drives the city scene (scene 1) through text commands and checks how the game reacts: pausing
 * and menus, health and game over, the objective text, task points, pickups, melee and gunfire
 * damage, police fire, civilian waypoint walking, traffic and gizmo waypoints. Each test gets a
 * fresh Game base with empty PlayerPrefs and time scale and volume at 1. Commands click a named
 * object's method, deliver trigger entries and exits between two named objects, or advance time.
 * Run returns only what its own commands printed, so ad requests and exceptions are asserted per
 * step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CityTests : Game
{
    /// <summary>
    /// Every test starts in the city and advances one short step, so the scene's first frame has
    /// run before any assertion.
    /// </summary>
    public CityTests()
    {
        Start(1);
        Run("wait 0.02");
    }

    /// <summary>
    /// Health is read from the HUD slider, so tests set and check the player's health through that
    /// slider.
    /// </summary>
    static float Health => Get<Slider>("HealthSlider").value;

    /// <summary>
    /// An animator parameter that was never set reads as false through GetValueOrDefault.
    /// </summary>
    static bool Bool(string name, string parameter) => Get<Animator>(name).bools.GetValueOrDefault(parameter);

    // Kills the civilian with a bullet from the player's gun.
    void Gunfire() => Run("click Player gunfire", "wait 0.04", "enter Civilian Bullet(Clone)");

    /// <summary>
    /// Each hit is a punch click, the Fist entering the target and a 0.6 s wait. A count of zero
    /// does nothing.
    /// </summary>
    void Hit(string who, int times)
    {
        for (int i = 0; i < times; i++)
            Run("click Player punch", "enter " + who + " Fist", "wait 0.6");
    }

    [Fact]
    public void PauseAndResume()
    {
        // The interstitial ad request is looked for in the output of the wait after Pause, not of
        // the click itself.
        Run("click MainGameManager Pause");
        Assert.True(Find("PauseMenu").activeSelf);
        Assert.False(Find("PauseButton").activeSelf);
        Assert.Equal((0f, 0f), (Time.timeScale, AudioListener.volume));
        Assert.Contains("Ad: interstitial", Run("wait 0.02"));
        Run("click MainGameManager Resume");
        Assert.False(Find("PauseMenu").activeSelf);
        Assert.True(Find("PauseButton").activeSelf);
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
    }

    [Fact]
    public void InGameMenu()
    {
        // Going to the main menu from pause must restore the time scale to 1, which pausing had
        // set to 0.
        Run("click MainGameManager Pause", "click MainGameManager MainMenu");
        Assert.NotNull(Find("Menu"));
        Assert.Equal(1f, Time.timeScale);
        Start(1);
        var player = Find("Player");
        Run("click MainGameManager loadGame");
        // loadGame reloads the city, so Player is a different object afterwards.
        Assert.NotSame(player, Find("Player"));
        PlayerPrefs.SetInt("Cash", 5);
        Run("click MainGameManager newGame");
        // newGame overwrites the cash of 5 set just before, giving 100 cash, task 0 and 8 water.
        Assert.Equal((100, 0, 8), (PlayerPrefs.GetInt("Cash"), PlayerPrefs.GetInt("NextTask"), PlayerPrefs.GetInt("Water")));
        Assert.NotNull(Find("Player"));
        // Quitting waits: not done at 1.9 s, done by 2.1 s.
        Run("click MainGameManager Pause", "click MainGameManager QuitGame", "wait 1.9");
        Assert.False(Application.quitting);
        Run("wait 0.2");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void GameOverWhenHealthRunsOut()
    {
        // Dropping the slider to 0 is enough: within 0.06 s a video ad is requested, GameOver
        // shows and time and sound stop.
        Get<Slider>("HealthSlider").value = 0;
        Assert.Contains("Ad: video", Run("wait 0.06"));
        Assert.True(Find("GameOver").activeSelf);
        Assert.Equal((0f, 0f), (Time.timeScale, AudioListener.volume));
    }

    [Fact]
    public void ObjectiveIsTypedThenClearedAndShownAgain()
    {
        var text = Get<Text>("ObjectiveText");
        // The objective is typed letter by letter. At 0.48 s three letters show, the full line by
        // 2.9 s, and it is cleared and the panel hidden by 13.1 s.
        Run("wait 0.48");
        Assert.Equal("Tas", text.text);
        Run("wait 2.42");
        Assert.Equal("Task 0: reach the next point", text.text);
        Run("wait 10.2");
        Assert.Equal("", text.text);
        Assert.False(Find("DialoguePanel").activeSelf);
        Run("enter Objectives Player", "wait 0.3");
        Assert.True(Find("DialoguePanel").activeSelf);
        // Re-entering Objectives restarts the typing from its first letter.
        Assert.StartsWith("T", text.text);
    }

    [Fact]
    public void TaskPointRaisesNextTaskAndExposesTheWeaponAtFourteen()
    {
        // Reaching the point hides it and raises NextTask from 0 to 1, but the weapon is exposed
        // only when the point is reached with NextTask at 14, which then becomes 15.
        Run("enter TaskPoint Player", "wait 0.02");
        Assert.False(Find("TaskPoint").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("NextTask"));
        Assert.False(ArmedTarget.weaponexposed);
        PlayerPrefs.SetInt("NextTask", 14);
        Find("TaskPoint").SetActive(true);
        Run("enter TaskPoint Player", "wait 0.02");
        Assert.True(ArmedTarget.weaponexposed);
        Assert.Equal(15, PlayerPrefs.GetInt("NextTask"));
    }

    [Fact]
    public void DroppedCashIsCollected()
    {
        // Shooting the civilian drops cash worth 100: collecting it takes 100 to 200, updates the
        // text and destroys the clone.
        PlayerPrefs.SetInt("Cash", 100);
        Gunfire();
        Run("enter Player Cash(Clone)", "wait 0.02");
        Assert.Equal(200, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("200", Get<Text>("CashText").text);
        Assert.Null(Find("Cash(Clone)"));
    }

    [Fact]
    public void HeartRestoresHealthAndComesBackAfterTwentySeconds()
    {
        // The heart refills health from 40 to 100 and reappears between 19.9 s and 20.1 s later.
        Get<Slider>("HealthSlider").value = 40;
        Run("enter Player Heart");
        Assert.Equal(100, Health);
        Assert.False(Find("Heart").activeSelf);
        Run("wait 19.9");
        Assert.False(Find("Heart").activeSelf);
        Run("wait 0.2");
        Assert.True(Find("Heart").activeSelf);
    }

    [Fact]
    public void FoodAndWaterPrompts()
    {
        // Each prompt follows its own trigger, so leaving the food hides only TakeFood.
        Run("enter Player Food", "enter Player Water");
        Assert.True(Find("TakeFood").activeSelf);
        Assert.True(Find("DrinkIt").activeSelf);
        Run("exit Player Food");
        Assert.False(Find("TakeFood").activeSelf);
        Assert.True(Find("DrinkIt").activeSelf);
    }

    [Fact]
    public void EnemyHandsHurtOnlyInCombat()
    {
        // A hand hurts only once the civilian has met the player. One hit costs 1 health (100 to
        // 99) and sets hurt, which clears within 0.52 s.
        Run("enter Player Hand");
        Assert.Equal(100, Health);
        Run("enter Civilian Player", "enter Player Hand");
        Assert.Equal(99, Health);
        Assert.True(Bool("Player", "hurt"));
        Run("wait 0.52");
        Assert.False(Bool("Player", "hurt"));
    }

    [Fact]
    public void CarsHurtOnlyAboveTheirSpeedLimits()
    {
        // At speed 2.7 the car harms nobody. At 4.9 it sets the player's hurt flag without taking
        // health and leaves the civilian alive. At 5 it kills the civilian.
        var car = Get<Rigidbody>("Car");
        car.velocity = new Vector3(2.7f, 0, 0);
        Run("enter Player Car", "enter Civilian Car");
        Assert.False(Bool("Player", "hurt"));
        car.velocity = new Vector3(4.9f, 0, 0);
        Run("enter Player Car", "enter Civilian Car");
        Assert.True(Bool("Player", "hurt"));
        Assert.Equal(100, Health);
        Assert.True(Get<BulletHittingAI>("Civilian").notdead);
        car.velocity = new Vector3(5, 0, 0);
        Run("enter Civilian Car");
        Assert.False(Get<BulletHittingAI>("Civilian").notdead);
    }

    [Fact]
    public void MeleeKillsACivilianOnTheFifthHitAndTheArmedOnTheSixth()
    {
        // One punch leaves the civilian at 10. Four more take 3 each, reaching -2, yet notdead
        // stays true until the next punch.
        Run("enter Civilian Fist", "wait 0.6");
        Assert.Equal(10, Get<BulletHittingAI>("Civilian").aihealth);
        Hit("Civilian", 4);
        Assert.Equal((-2, true), (Get<BulletHittingAI>("Civilian").aihealth, Get<BulletHittingAI>("Civilian").notdead));
        Hit("Civilian", 1);
        Assert.False(Get<BulletHittingAI>("Civilian").notdead);
        // Five punches bring the police to 0 still alive, and a sixth kills. Afterwards NextTask
        // reads 1.
        Hit("Police", 5);
        Assert.Equal((0, true), (Get<ArmedTarget>("Police").aihealth, Get<ArmedTarget>("Police").notdead));
        Hit("Police", 1);
        Assert.False(Get<ArmedTarget>("Police").notdead);
        Assert.Equal(1, PlayerPrefs.GetInt("NextTask"));
    }

    [Fact]
    public void GunfireKillsACivilianWhoStandsAgainAMinuteLater()
    {
        // One shot spends one of 15 pistol bullets, kills the civilian, stops its walking and
        // drops cash one unit above it.
        PlayerPrefs.SetInt("PistolBullets", 15);
        Gunfire();
        Assert.Equal(14, PlayerPrefs.GetInt("PistolBullets"));
        var civilian = Get<BulletHittingAI>("Civilian");
        Assert.False(civilian.notdead);
        Assert.False(Get<seekAIChar>("Civilian").enabled);
        Assert.Equal((civilian.transform.position + Vector3.up).ToString(), Find("Cash(Clone)").transform.position.ToString());
        Run("wait 5");
        Assert.Null(Find("Bullet(Clone)"));
        // By 60 s the civilian stands again with 10 health and walks, and the uncollected cash is
        // gone.
        Run("wait 55");
        Assert.True(civilian.notdead);
        Assert.Equal(10, civilian.aihealth);
        Assert.True(Get<seekAIChar>("Civilian").enabled);
        Assert.Null(Find("Cash(Clone)"));
    }

    [Fact]
    public void PoliceShootsAViolentPlayerInRange()
    {
        // The police ignore a peaceful player for 4 s in range. After gunfire they face the
        // player, and the first shot lands between 2.9 s and 3.1 s (100 to 90), then 70 a second
        // later.
        Run("enter Police CharPresent", "wait 4");
        Assert.Equal(100, Health);
        Gunfire();
        Run("enter Police CharPresent", "wait 2.9");
        Assert.Equal(100, Health);
        Assert.True(Vector3.Distance(new Vector3(0, 0, -1), Find("Police").transform.forward) < 0.001f);
        Run("wait 0.2");
        Assert.Equal(90, Health);
        Run("wait 1");
        Assert.Equal(70, Health);
        // Leaving range stops the shooting and clears the static voilence flag within 2 s.
        Run("exit Police CharPresent", "wait 2");
        Assert.Equal(70, Health);
        Assert.False(ArmedTarget.voilence);
        // An exposed weapon turns them too; a shot that meets anything else leaves a bullet hole.
        Get<Rigidbody>("Car").velocity = new Vector3();
        // The car is stopped and set at (0,0,5) before the weapon is exposed. Health staying at 70
        // while a BulletHole clone appears shows the shot struck something other than the player.
        Find("Car").transform.position = new Vector3(0, 0, 5);
        PlayerPrefs.SetInt("NextTask", 14);
        Run("enter TaskPoint Player", "enter Police CharPresent", "wait 3.2");
        Assert.Equal(70, Health);
        Assert.NotNull(Find("BulletHole(Clone)"));
        // A player who comes after the police started is still faced.
        Start(1);
        // The player is inactive during the first frame, so the police start without it and must
        // find it on entering PlayerVision.
        Find("Player").SetActive(false);
        Run("wait 0.02");
        Find("Player").SetActive(true);
        Assert.DoesNotContain("Exception", Run("enter Police PlayerVision", "wait 0.04"));
        Assert.True(Vector3.Distance(new Vector3(0, 0, -1), Find("Police").transform.forward) < 0.001f);
    }

    [Fact]
    public void CivilianWalksTheWaypointsAndTurns()
    {
        var walker = Get<seekAIChar>("Civilian");
        // A bump turns it round and walks it backwards until they part.
        Run("enter Civilian Police", "wait 0.02");
        // A bump sets speed to -0.5 with reverse still false and target waypoint 1.
        Assert.Equal((1, false, -0.5f), (walker.targetwaypoint, walker.reverse, walker.speed));
        // While the player is in view, speed returns to 0.5 but the civilian stays in place for a
        // full second.
        Run("exit Civilian Police", "enter Civilian PlayerVision");
        Assert.Equal(0.5f, walker.speed);
        var at = Find("Civilian").transform.position.ToString();
        Run("wait 1");
        Assert.Equal(at, Find("Civilian").transform.position.ToString());
        Run("exit Civilian PlayerVision");
        // Each loop waits at most 2000 steps of 0.02 s (40 s), so a walker that never turns fails
        // the test instead of hanging it.
        for (int frames = 0; !walker.reverse && frames < 2000; frames++)
            Run("wait 0.02");
        Assert.Equal(1, walker.targetwaypoint);
        Assert.True(Vector3.Distance(Find("WP3").transform.position, Find("Civilian").transform.position) <= 4);
        for (int frames = 0; walker.reverse && frames < 2000; frames++)
            Run("wait 0.02");
        Assert.Equal(1, walker.targetwaypoint);
        Assert.True(Vector3.Distance(Find("WP1").transform.position, Find("Civilian").transform.position) <= 4);
        // A walker with a single waypoint stays on it once it is reached.
        walker.waypoints = new[] { Find("WP1").transform };
        // With one waypoint at index 0, the walker must not step past the end of the array.
        walker.targetwaypoint = 0;
        Assert.DoesNotContain("Exception", Run("wait 0.1"));
        Assert.Equal(0, walker.targetwaypoint);
    }

    [Fact]
    public void TrafficAppearsAtAViewpoint()
    {
        Run("wait 2");
        // Single fails unless exactly one CarA or CarB clone exists after 2 s. Positions are
        // compared as printed strings, so differences below the printed precision do not count.
        var car = Engine.objects.Single(o => o.name == "CarA(Clone)" || o.name == "CarB(Clone)");
        Assert.Contains(car.transform.position.ToString(), Enumerable.Range(0, 16).Select(i => Find("Viewpoint" + i).transform.position.ToString()));
        Run("wait 15");
        // After 15 more seconds there are two car clones.
        Assert.Equal(2, Engine.objects.Count(o => o.name.StartsWith("Car") && o.name.EndsWith("(Clone)")));
    }

    [Fact]
    public void PickupIsTaken()
    {
        // A civilian touching the pickup leaves it in place; only the player takes it.
        Run("enter Pickup Civilian");
        Assert.True(Find("Pickup").activeSelf);
        Run("enter Pickup Player");
        Assert.False(Find("Pickup").activeSelf);
    }

    [Fact]
    public void HeartIconLeavesTheMapWithTheHeart()
    {
        Assert.True(Find("HeartIcon").activeSelf);
        Run("enter Player Heart");
        Assert.False(Find("HeartIcon").activeSelf);
    }

    [Fact]
    public void GizmosTakeTheChildrenOfShowAsWaypoints()
    {
        // With an empty waypoints array, OnDrawGizmos fills it from the children of show, in child
        // order.
        var walker = Get<seekAIChar>("Civilian");
        var show = new GameObject("Route");
        var points = new[] { new GameObject("A"), new GameObject("B") };
        foreach (var p in points)
            p.transform.SetParent(show.transform);
        walker.waypoints = new Transform[0];
        walker.show = show;
        Engine.Send(walker.gameObject, "OnDrawGizmos", null);
        Assert.Equal(points.Select(p => p.transform), walker.waypoints);
    }
}
