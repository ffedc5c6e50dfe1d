/*
 * Holds one team's bots sorted into five lists by BotType and decides when that team has lost.
 * AddBot and RemoveBot keep the lists in step with the battle, and RemoveBot also checks for
 * defeat. In OnTheWay missions the enemy team first advances through its remaining spawn zones
 * before losing. GetBot and GetBotRandomBot pick bots by overall index or at random from one type.
 * StopAllBot returns every bot to the Prepare state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening.Core.Enums;

[Serializable]
public class TeamInfo{
    public Transform startPlace;

    public List<Bot> botsTanks = new List<Bot>();
    public List<Bot> botsFly = new List<Bot>();
    public List<Bot> botsZenitk = new List<Bot>();
    public List<Bot> botsSolders = new List<Bot>();
	public List<Bot> botsArts = new List<Bot>();
	public bool enemy;
	
	private float _totalTanksHealth;
	/// <summary>
	/// Every assignment, even of an unchanged value, makes the bot controller recalculate the
	/// health slider.
	/// </summary>
	public float totalTanksHealth{
		set{
			_totalTanksHealth = value;
			GameController.instance.botController.RecalculateHealthSliderValue();
		}
		get{
			return _totalTanksHealth;
		}
	}
    
    public int botsCount{
        get{
            return botsZenitk.Count + botsFly.Count + botsTanks.Count + botsSolders.Count + botsArts.Count;
        }
    }

    public void AddBot(Bot bot){
        // Types outside the five handled ones are not stored, so they never count toward
        // botsCount.
        switch(bot.botType){
            case BotType.Fly:
				botsFly.Add(bot);
                break;
            case BotType.Zenitk:
				botsZenitk.Add(bot);
                break;
            case BotType.Tank:
				botsTanks.Add(bot);
                break;
            case BotType.Solder:
				botsSolders.Add(bot);
                break;
			case BotType.Artllery:
				botsArts.Add(bot);
                break;
            default:

                break;
        }
    }

    public void RemoveBot(Bot bot){
        switch(bot.botType){
            case BotType.Fly:
				botsFly.Remove(bot);
                break;
            case BotType.Zenitk:
				botsZenitk.Remove(bot);
                break;
            case BotType.Tank:
				botsTanks.Remove(bot);
                break;
            case BotType.Solder:
				botsSolders.Remove(bot);
                break;
			case BotType.Artllery:
				botsArts.Remove(bot);
                break;
            default:

                break;
        }

        // Defeat counts only tanks, soldiers and flyers; Zenitk and artillery bots left alive do
        // not prevent it, and nothing is checked before the battle starts.
        if(botsTanks.Count <= 0 && GameController.instance.isStartBattle == true && botsSolders.Count <= 0 && botsFly.Count <= 0){
            if(PlayerData.instance.gameType == GameType.Sandbox){
                GoLose(bot);
            }else{
                // For the enemy team in an OnTheWay mission, each wipe-out moves to the next spawn
                // zone and spawns a new wave; the team loses only after the last zone is used.
                if(GameController.instance.missionController.currentlevel.MissionType == MissionType.OnTheWay && enemy){
                    GameController.instance.missionController.indexSpawnZone ++;

				    if(GameController.instance.missionController.indexSpawnZone < GameController.instance.missionController.currentlevel.botSpawnZoneForOnTheWay.Length){
					    GameController.instance.botController.SpawnBotOnTheWay(GameController.instance.missionController.currentlevel.botSpawnZoneForOnTheWay[GameController.instance.missionController.indexSpawnZone]);
					    GameController.instance.botController.SetTargetsAtStart(GameController.instance.missionController.currentlevel.MissionType);
				    }else{
                        GoLose(bot);
                    }
                }else{
                    GoLose(bot);
                }
            }     
        }
    }
	private void GoLose(Bot bot){
		// The loss sequence halves game speed and points the orbit camera at the bot removed last.
		// It narrows the field of view to 20 over the finish delay, then reports the team to the
		// bot controller.
		Time.timeScale = 0.5f;
        Camera.main.GetComponent<CameraOrbit>().target = bot.transform;
		
		Camera.main.DOFieldOfView(20, GameController.instance.delayBeforeFinish);
		
		GameController.instance.gameMenu.HideGameMenu();
		LoseTeam();
	}

    public Bot GetBot(int id){
        // Treats the lists as one sequence ordered Fly, Zenitk, Tanks, Solders, Arts; with 2
        // flyers and 3 Zenitk bots, id 3 returns botsZenitk[1]. The Count checks skip empty lists,
        // and id must lie between 0 and botsCount - 1.
        if(botsFly.Count > id && botsFly.Count > 0){
            return botsFly[id];
        }else if(botsFly.Count + botsZenitk.Count > id && botsZenitk.Count > 0){
            return botsZenitk[id - botsFly.Count];
        }else if(botsFly.Count + botsZenitk.Count + botsTanks.Count > id && botsTanks.Count > 0){
            return botsTanks[id - botsFly.Count - botsZenitk.Count];
        }else if(botsFly.Count + botsZenitk.Count + botsTanks.Count + botsSolders.Count > id && botsSolders.Count > 0){
            return botsSolders[id - botsFly.Count - botsZenitk.Count - botsTanks.Count];
        }else{
            return botsArts[id - botsFly.Count - botsZenitk.Count - botsTanks.Count - botsSolders.Count];
        }
    }

    public Bot GetBotRandomBot(BotType type){
		// A request for flyers when none remain is served from the soldiers instead.
		if(type == BotType.Fly && botsFly.Count <= 0){
			type = BotType.Solder;
		}
        switch(type){
            case BotType.Fly: 
                
                if(botsFly.Count > 0){
                    // Integer Random.Range excludes its upper bound, so every index in the list
                    // can be chosen.
                    return botsFly[UnityEngine.Random.Range(0, botsFly.Count)];
                }else{
                    return null;
                }   
            case BotType.Zenitk: 
                if(botsZenitk.Count > 0){
                    return botsZenitk[UnityEngine.Random.Range(0, botsZenitk.Count)];
                }else{
                    return null;
                }   
            case BotType.Tank: 
                if(botsTanks.Count > 0){
                    return botsTanks[UnityEngine.Random.Range(0, botsTanks.Count)];
                }else{
                    return null;
                }   
            case BotType.Solder: 
                if(botsSolders.Count > 0){
                    return botsSolders[UnityEngine.Random.Range(0, botsSolders.Count)];
                }else{
                    return null;
                }
            case BotType.Artllery: 
                if(botsArts.Count > 0){
                    return botsArts[UnityEngine.Random.Range(0, botsArts.Count)];
                }else{
                    return null;
                }
				
			default:
				return null;
        }
    }

    private void LoseTeam(){
        GameController.instance.botController.FindLoser(this);
    }
	
	public void StopAllBot(){
		foreach(Bot bot in botsTanks){
			bot.ChangeState(State.Prepare);
		}
		foreach(Bot bot in botsFly){
			bot.ChangeState(State.Prepare);
		}
        foreach(Bot bot in botsZenitk){
			bot.ChangeState(State.Prepare);
		}
        foreach(Bot bot in botsSolders){
			bot.ChangeState(State.Prepare);
		}
        foreach(Bot bot in botsArts){
			bot.ChangeState(State.Prepare);
		}
	}
}
