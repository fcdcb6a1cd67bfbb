/*
 * Drives a ride level through the scripted input helpers inherited from Play and checks the
 * results: rider position, menu labels and screens, scene objects, and values stored in
 * PlayerPrefs. Each test starts a level, feeds it button names, key holds and waits through Do,
 * then asserts on state. Checkpoints, best times and unlocked levels are all stored as PlayerPrefs
 * keys, so later steps in a test depend on what earlier steps saved.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RideTests : Play
{
  [Fact]
  public void LevelCountsDownWithTheRiderAtTheStartAndDrivesOnlyAfterGo()
  {
    Begin();
    Do("LocalSavesButton", "wait 0.5", "level 1", "wait 2.5");
    // After the level loads, the label still shows the first countdown value and the rider sits
    // exactly on the StartPosition object.
    Assert.Equal("3", Menu._LoadingLabel.text);
    Assert.Equal(GameObject.Find("StartPosition").transform.position, Rider);
    Assert.Equal(("Level 1", "Distance To Finish: 100m", "00:00:00"), (Menu._LevelLabel.text, Menu._DistanceLabel.text, Menu._TimeLabel.text));

    // Accelerating during the countdown must leave the rider at exactly x = 0.
    Do("AccelerateStart", "wait 1");
    Assert.Equal(0, Rider.x);

    Do("AccelerateStop");
    // Only after UntilGo does holding W move the rider past x = 1 and start the level timer.
    UntilGo();
    Do("hold W 1");
    Assert.True(Rider.x > 1);
    Assert.True(Menu._LevelTimer > 1);
  }

  [Fact]
  public void CheckpointIsSavedWithItsTimeAndARestartResumesThere()
  {
    StartLevel();
    Do("hold W 5.5");
    Assert.Equal("CheckPoint1", PlayerPrefs.GetString("CheckPoint1"));
    float saved = PlayerPrefs.GetFloat("CheckPointTime1");
    // The checkpoint time must be recorded during the 5.5 s hold, so it falls between 4 and 5.5.
    Assert.InRange(saved, 4, 5.5f);

    Do("Restart", "wait 2.3");
    // The restart puts the rider at the checkpoint at (60, 0.5, 0) and restores the timer to
    // exactly the saved value.
    Assert.Equal(new Vector3(60, 0.5f, 0), Rider);
    Assert.Equal(saved, Menu._LevelTimer);
    // The checkpoint's collider is disabled so the rider cannot trigger it a second time.
    Assert.False(GameObject.Find("CheckPoint1").GetComponent<Collider>().enabled);
    Assert.True(GameObject.Find("Flame"));

    // Another level starts fresh.
    Do("wait 3", "LoadNextLevelButtonPress", "wait 0.1");
    Assert.False(PlayerPrefs.HasKey("CheckPoint1"));
  }

  [Fact]
  public void HeadOnTheGroundCrashesAndRestartsFromTheCheckpoint()
  {
    StartLevel();
    Do("hold W 5.5", "hold A 1.5");
    // Tipping back onto the head sets the crash flag and slows time below normal.
    Assert.True(Motorcycle_Controller.Instance.crash);
    Assert.True(Time.timeScale < 1);
    Do("wait 2");
    Assert.True(Menu._CrashedScreen.activeSelf);
    Do("wait 3");
    Assert.False(Menu._CrashedScreen.activeSelf);
    Do("wait 5");
    // The rider comes back at the checkpoint's x = 60, and the time scale is back to 1.
    Assert.Equal(60, Rider.x);
    Assert.Equal(1, Time.timeScale);
  }

  [Fact]
  public void AKeyDuringTheCrashCountdownOpensTheCrashOptionsInsteadOfRestarting()
  {
    StartLevel();
    // D is pressed two seconds into the crash.
    Do("hold A 1.5", "wait 2", "hold D 0.2", "wait 4");
    Assert.True(Menu._CrashedSubScreen.activeSelf);
    Assert.True(Menu._CrashedScreen.activeSelf);
  }

  [Fact]
  public void FinishShowsTheWinScreenUnlocksTheNextLevelAndKeepsOnlyAFasterBest()
  {
    StartLevel();
    // Seeding best1 with 999 means any real finish is faster, so it must be replaced by a time
    // between 5 and 10.
    PlayerPrefs.SetFloat("best1", 999);
    Do("hold W 8");
    Assert.True(Menu._WinScreen.activeSelf);
    Assert.Equal("YOUR TIME: " + Menu._TimeLabel.text, Menu._WinLabel.text);
    Assert.Equal(2, PlayerPrefs.GetInt("levelMax"));
    float best = PlayerPrefs.GetFloat("best1");
    Assert.InRange(best, 5, 10);

    Do("PlayAgain");
    UntilGo();
    // The extra 2 s wait makes this run slower, so best1 must keep the earlier value.
    Do("wait 2", "hold W 8");
    Assert.True(Menu._WinScreen.activeSelf);
    Assert.Equal(best, PlayerPrefs.GetFloat("best1"));
  }

  [Fact]
  public void RestartShortPressResumesFromTheCheckpointAndALongHoldFromTheStart()
  {
    StartLevel();
    Do("hold W 5.5", "RestartButtonStart", "wait 0.3", "RestartButtonEnd");
    UntilGo();
    Assert.Equal(60, Rider.x);

    // Releasing after the hold has restarted the course loads nothing more.
    Do("RestartButtonStart", "wait 1.5", "RestartButtonEnd");
    UntilGo();
    // A 1.5 s hold restarts from x = 0 and deletes the checkpoint key.
    Assert.Equal(0, Rider.x);
    Assert.False(PlayerPrefs.HasKey("CheckPoint1"));
    Do("wait 1");
    // A second later, exactly one object is tagged Level.
    Assert.Single(GameObject.FindGameObjectsWithTag("Level"));
  }

  [Fact]
  public void GhostReplaysTheLastAttemptFromWhereTheRiderStarts()
  {
    StartLevel();
    Do("hold W 2", "hold A 1.5");
    UntilGo();
    var ghost = GameObject.Find("QuadBikeGhost");
    // After the crash, the ghost starts near x = 0 and passes x = 5 within 1.5 s, while the rider
    // has not moved.
    Assert.InRange(ghost.transform.position.x, 0, 1);
    Do("wait 1.5");
    Assert.True(ghost.transform.position.x > 5);
    Assert.Equal(0, Rider.x);

    // From a checkpoint, the ghost starts at the play time saved there, and so does the next
    // recording.
    Do("hold W 5.5", "hold A 1.5");
    UntilGo();
    // The range 57 to 61 brackets the checkpoint at x = 60.
    Assert.InRange(GameObject.Find("QuadBikeGhost").transform.position.x, 57, 61);
    Do("hold W 1", "hold A 1.5");
    UntilGo();
    Assert.InRange(GameObject.Find("QuadBikeGhost").transform.position.x, 57, 61);
  }

  [Fact]
  public void BoosterFanAndHiddenObjectsActOnTheRider()
  {
    StartLevel();
    Assert.Equal(-1, GameObject.Find("Windmill").GetComponent<Animation>()["Turn"].speed);
    var body = Motorcycle_Controller.Instance.body;
    body.transform.position = new Vector3(13, 0.5f, 0);
    body.velocity = new Vector3(10, 0, 0);
    Do("wait 0.5");
    // Starting at 10 units per second at x = 13, the booster must push the speed above 12 within
    // half a second.
    Assert.True(body.velocity.x > 12);

    // The fan lifts the rider by a Player collider that sits on a child of the body.
    body.tag = "Untagged";
    GameObject.Find("Head").tag = "Player";
    body.transform.position = new Vector3(27, 0.5f, 0);
    body.velocity = new Vector3(4, 0, 0);
    Do("wait 1");
    Assert.True(Rider.y > 1);
    body.tag = "Player";

    // Ramp stays hidden until the rider reaches x = 38.5.
    Assert.False(GameObject.Find("Ramp"));
    body.transform.position = new Vector3(38.5f, 0.5f, 0);
    Do("wait 0.5");
    Assert.True(GameObject.Find("Ramp"));
  }

  [Fact]
  public void CameraFollowsTheSplineTowardTheRider()
  {
    StartLevel();
    Assert.Equal(Motorcycle_Controller.Instance.body.transform, CameraController.Instance.target);
    Do("hold W 3");
    Vector3 camera = Camera.main.transform.position;
    // The camera stays at most 8 units behind the rider, and y and z match 3 and -8 after rounding
    // to whole numbers.
    Assert.InRange(camera.x, Rider.x - 8, Rider.x);
    Assert.Equal(3, camera.y, 0);
    Assert.Equal(-8, camera.z, 0);
  }

  [Fact]
  public void LimbReturnsToItsRestPoseEachFrame()
  {
    StartLevel();
    var arm = Object.FindObjectOfType<LimbStretchHack>().transform;
    Vector3 rest = arm.localPosition;
    arm.localPosition += new Vector3(1, 1, 0);
    Engine.Frame();
    Assert.Equal(rest, arm.localPosition);
  }

  [Fact]
  public void ParticlesGrowWhileTheFramerateHoldsAndQualityDropsOneLevelWhenItStaysLow()
  {
    Begin();
    var particles = Object.FindObjectOfType<ParticleSystem>();
    Game.Wait(2);
    Assert.True(particles.emissionRate > 10);
    Assert.Equal(QualitySettings.names.Length - 1, QualitySettings.GetQualityLevel());

    // Just under the minimum of 20, quality drops and the particles stop growing.
    Game.Wait(6, 1 / 19f);
    Assert.Equal(QualitySettings.names.Length - 2, QualitySettings.GetQualityLevel());
    float rate = particles.emissionRate;
    Game.Wait(1, 1 / 19f);
    Assert.Equal(rate, particles.emissionRate);
  }
}
