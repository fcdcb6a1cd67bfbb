// Stand-in for the id.net SDK (sign-in, online saves, leaderboards), not the service itself: its
// pop-up signs in the account named in PopupAccount, or fails when none is named (the user closed
// it); saves stay in memory, per account; leaderboards and logos print what they would open.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Idnet
{
  public enum GameMode { LocalSave, OnlineSave }

  public class User
  {
    public string Nickname;
    public int BestScore;

    public static User Current;

    public static bool LoggedIn() => Current != null;
  }

  public static Idnet I = new Idnet();

  /// <summary>The account the next sign-in pop-up signs in; the host or a test names it.</summary>
  public static string PopupAccount;

  static Dictionary<string, Dictionary<string, object>> _Saves = new Dictionary<string, Dictionary<string, object>>();

  public GameMode CurrentMode;
  public bool TimerLeaderboard;

  /// <summary>Calls back before it returns, as the pop-up closes.</summary>
  public void Login(Action<Exception> callback)
  {
    if (PopupAccount == null)
    {
      callback(new Exception("The id.net pop-up was closed"));
      return;
    }
    User.Current = new User { Nickname = PopupAccount };
    PopupAccount = null;
    callback(null);
  }

  public void Register(Action<Exception> callback) => Login(callback);

  public void AutoLogin(Action<User, Exception> callback) => callback(User.Current, User.LoggedIn() ? null : new Exception("Not signed in"));

  public void Logout() => User.Current = null;

  Dictionary<string, object> Saves
  {
    get
    {
      string account = User.Current.Nickname;
      if (!_Saves.ContainsKey(account))
        _Saves[account] = new Dictionary<string, object>();
      return _Saves[account];
    }
  }

  public void Get<T>(string key, Action<KeyValuePair<string, T>, Exception> callback)
  {
    if (Saves.TryGetValue(key, out var value))
      callback(new KeyValuePair<string, T>(key, (T)value), null);
    else
      callback(new KeyValuePair<string, T>(key, default), new Exception("No data for " + key));
  }

  public void Post(string key, object value) => Saves[key] = value;

  public void Leaderboard(string name) => Debug.Log("(id.net: would open the leaderboard " + name + ")");

  public void Y8LogoClicked() => Debug.Log("(id.net: would open the Y8 site)");

  public void IdnetLogoClick() => Debug.Log("(id.net: would open the id.net site)");
}
