/*
 * Drives the game's menu end to end and checks what it shows. Each test starts the game through
 * the Play base and advances it with Engine.Frame or Game.Command strings. It then reads
 * MenuManager.Instance's panels and labels, PlayerPrefs and the Idnet account. All tests share one
 * engine world, so each depends on Play's constructor to reset preferences, input, time scale,
 * volume and the signed-in user first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : Play
{
  [Fact]
  public void LoadingSceneShowsThePercentThenOpensTheGameScene()
  {
    Game.Start(null);
    // The loading percent depends on Engine.Frame raising async progress by a fixed 0.25 per
    // frame, and the half second of Game.Wait lets it reach 1 and open the menu.
    Engine.Frame();
    Engine.Frame();
    Assert.Contains("LOADING / 25 %", Game.Screen());
    Game.Wait(0.5f);
    Assert.True(Menu);
    Assert.DoesNotContain("LOADING", Game.Screen());
  }

  [Theory]
  [InlineData(GameName.MTBeach, "MTTitle", "Motorbike", "Beach Motorbike Trials", false)]
  [InlineData(GameName.ATVBeach, "ATVTitle", "QuadBike", "Beach Quad Bike Trials", true)]
  public void FirstRunUnlocksLevelOneAndTheGameNamePicksTitleAndVehicle(GameName gameName, string title, string vehicle, string subtitle, bool secondTitleImage)
  {
    Begin(gameName);
    Assert.Equal(1, PlayerPrefs.GetInt("levelMax"));
    Assert.True(GameObject.Find(title));
    // Find gives a missing or inactive title as a null-equal result, which Assert.False reads
    // through Object's bool conversion.
    Assert.False(GameObject.Find(title == "MTTitle" ? "ATVTitle" : "MTTitle"));
    Assert.Equal(vehicle, Menu._MotorCyclePrefab.GetComponent<Motorcycle_Controller>().body.name);
    Assert.Equal(vehicle + "Ghost", Menu._PlayButton.playbackCharacterPrefab.name);
    Assert.Equal(subtitle, Menu._SubTitleText.text);
    Assert.Equal(secondTitleImage, Menu._TwoImage.activeSelf);
  }

  [Fact]
  public void LocalSavesOpenLevelSelect()
  {
    Begin();
    Do("LocalSavesButton");
    Assert.True(Menu._LevelSelect.activeSelf);
    Assert.False(Menu._LoginPanel.activeSelf);
    Assert.Equal(1, Menu._LevelMax);
  }

  [Fact]
  public void OnlineSavesSignInTakeLevelMaxFromTheAccountAndLogOut()
  {
    Begin();
    Do("signin online1", "OnlineSavesButton");
    Assert.True(Menu._LevelSelect.activeSelf);
    Assert.Equal("User: online1", Menu._UserText.text);
    Assert.Equal(Idnet.GameMode.OnlineSave, Idnet.I.CurrentMode);
    int posted = 0;
    // The assertion just after expects this callback to have run before Get returns.
    Idnet.I.Get<int>("levelMax", (pair, e) => posted = pair.Value);
    Assert.Equal(1, posted);

    // Local prefs never held 4, so reading 4 after logging out and back in shows that levelMax
    // comes from the account.
    Idnet.I.Post("levelMax", 4);
    Do("LogOutButton");
    Assert.True(Menu._LoginPanel.activeSelf);
    Assert.False(Menu._LevelSelect.activeSelf);
    Assert.False(Idnet.User.LoggedIn());
    Assert.Equal("Login To\nSave Progress\nOnline", Menu._UserText.text);

    Do("signin online1", "OnlineSavesButton");
    Assert.Equal(4, Menu._LevelMax);
  }

  [Fact]
  public void ClosedSignInBringsTheSaveChoiceBack()
  {
    Begin();
    Do("OnlineSavesButton");
    Assert.True(Menu._LoginPanel.activeSelf);
    Assert.False(Menu._LevelSelect.activeSelf);
    Assert.False(Idnet.User.LoggedIn());
  }

  [Fact]
  public void LevelButtonsShowLockedNoScoreAndBestTimeAndALockedOneDoesNotLoad()
  {
    Begin();
    PlayerPrefs.SetInt("levelMax", 2);
    // 83.456 seconds gives 01:23:45, that is 1 minute, 23 seconds and 45 hundredths, so the
    // hundredths (45.6) are cut, not rounded.
    PlayerPrefs.SetFloat("best1", 83.456f);
    Do("LocalSavesButton", "wait 0.5");
    var texts = Object.FindObjectsOfType<LevelButtonScript>().Select(b => b.GetComponentInChildren<Text>()).ToArray();
    Assert.Equal(10, texts.Length);
    Assert.Equal(("Level 1 - 01:23:45", Color.cyan), (texts[0].text, texts[0].color));
    Assert.Equal(("Level 2 - No Score", Color.white), (texts[1].text, texts[1].color));
    // With levelMax at 2, level 3 is the first locked one, shown in red.
    Assert.Equal(("Level 3 - Locked", Color.red), (texts[2].text, texts[2].color));

    Do("level 3", "wait 3");
    Assert.True(Menu._LevelSelect.activeSelf);
    // The level select stays up and no motorcycle exists, so pressing the locked level started
    // nothing.
    Assert.False(Motorcycle_Controller.Instance);
  }

  [Fact]
  public void NextLevelAndSkipUnlockAndLoadTheNextAndPastTenGoBackToLevelSelect()
  {
    StartLevel();
    Do("LoadNextLevelButtonPress");
    UntilGo();
    Assert.Equal("Level 2", Menu._LevelLabel.text);
    Assert.Equal(2, PlayerPrefs.GetInt("levelMax"));

    Do("SkipLevel");
    UntilGo();
    Assert.Equal("Level 3", Menu._LevelLabel.text);
    Assert.Equal(3, PlayerPrefs.GetInt("levelMax"));

    // With the level at 10, the next skip goes past the last level and returns to level select
    // instead of loading an eleventh.
    Menu._LevelNumber = 10;
    Do("SkipLevel", "wait 0.5");
    Assert.True(Menu._LevelSelect.activeSelf);
    Assert.False(Motorcycle_Controller.Instance);
  }

  [Fact]
  public void PauseFreezesTheRunAndEscapeResumesIt()
  {
    StartLevel();
    Do("hold W 1", "PausePressed");
    // The snapshot is taken once paused. Holding W for another second must leave both values
    // exactly equal.
    Vector3 rider = Rider;
    float timer = Menu._LevelTimer;
    Do("hold W 1");
    Assert.True(Menu._PausedScreen.activeSelf);
    Assert.Equal(rider, Rider);
    Assert.Equal(timer, Menu._LevelTimer);

    Do("press Escape");
    Assert.False(Menu._PausedScreen.activeSelf);
    Assert.True(Menu._GameScreen2.activeSelf);
    Do("wait 0.5");
    // The timer moves again only after Escape has resumed the run.
    Assert.True(Menu._LevelTimer > timer);
  }

  [Fact]
  public void SoundButtonMutesAndUnmutesEverySound()
  {
    Begin();
    Do("SoundButton");
    // The volume and label are compared as one tuple, so both must match.
    Assert.Equal((0f, "Sound: Off"), (AudioListener.volume, Menu._SoundLabel.text));
    Do("SoundButton");
    Assert.Equal((1f, "Sound: On"), (AudioListener.volume, Menu._SoundLabel.text));
  }
}
