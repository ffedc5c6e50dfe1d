/*
 * The game's enums. Names are spelled as the scripts use them. TypeOfEnemy values are indices into
 * PlayerData.countrys (0 Red, 1 Green, 2 Blue; the player's side is 2).
 */
public enum BotType { Tank, Solder, Fly, Zenitk, Artllery }

public enum Commands { Attack, Move, Stay, None }

public enum State { Prepare, MoveToTarget, MoveToDot, Shooting, Wating, Ded }

public enum MissionType { StandardFight, Assault, Defense, OnTheWay }

public enum GameType { Deafult, Sandbox, Mission }

public enum TypeOfMap { testLocation, BackYard, Room, Kitchen, Bathroom, Bedroom }

public enum AttackType { Bullets, Straight, Sphere, Cone }

/// <summary>
/// One value per unit kind; Bot.botName and LevelInfo.availableUnits use it, and the kind's
/// localization key is the value's name.
/// </summary>
public enum BotName { Soldier, Tank, Plane, AntiAircraft, Artillery }

/// <summary>
/// One value per weapon sound; the value is the index into AudioManager.attackSounds.
/// </summary>
public enum TypeForSound { Rifle, Cannon, MachineGun, Flak, Howitzer }

public enum TypeOfEnemy { Red, Green, Blue }

public enum DailyRewardValueType { Gold }
