/// <summary>
/// The games this project builds. Even values are the motorbike game, odd values the quad-bike game.
/// </summary>
public enum GameName
{
  MTBeach,
  ATVBeach
}
