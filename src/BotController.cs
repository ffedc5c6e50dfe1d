/*
 * Spawns bots into teams, lays them out in rows, starts them with commands, picks targets for them
 * and ends the battle when a team loses. At start, SpawnRandomBotsInZone spends the level's point
 * budget by alternating GetBotToMission, which picks an affordable vehicle, with
 * SpawnBotInNewZone, which builds it and registers it with its TeamInfo. SetTargetsAtStart then
 * gives each bot its first command for the mission type. During battle, SetRandomTargetToBot picks
 * another team, and GetCloserTarget finds the nearest enemy among the categories that bot's type
 * may attack. In sandbox play, SpawnBotInZone places the menu's selected unit and charges its
 * points, and RemoveAllBots clears the current side and refunds them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BotController : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the side whose defeat counts as a loss in the default game. Index 1 is the
    /// opposing side used by spawn-on-the-way, Assault, Defense and the health slider.
    /// </summary>
    public TeamInfo[] teamsInfos;
    /// <summary>
    /// Counts bots placed in the first row during one SpawnRandomBotsInZone call and is reset at
    /// the start of each call.
    /// </summary>
    private int lines;
    private int colums;
    /// <summary>
    /// Once this many bots fill the first row, every further bot in the same call goes into a
    /// second row set back from the first.
    /// </summary>
    public int maxBotsInARow = 5;
    /// <summary>
    /// Fly bots are raised by planeHieght plus a random offset within plus or minus
    /// planeHieghtRange, so 20 and 4 give a height between 16 and 24.
    /// </summary>
    public float planeHieght = 20, planeHieghtRange = 4;
    /// <summary>
    /// Working position used by SpawnBotInZone while it searches for a free spot for a plane.
    /// </summary>
    private Vector3 planeSpawnPosition;
    /// <summary>
    /// Filled by GetAllUnits with the sound type of each team 0 bot. Entries are appended, so
    /// repeated calls add duplicates.
    /// </summary>
    public List<int> typeOfAlly = new List<int>(); 
    /// <summary>
    /// Spacing between neighbouring bots in a row, in start-zone local space; its x is also the
    /// distance the second row is pushed back.
    /// </summary>
    public Vector3 deltaPosition = new Vector3(6, 0, 0);
    /// <summary>
    /// Fills every team except index 0 with vehicles from the enemy country, each at its own
    /// startPlace.
    /// </summary>
    public void SpawnBotsAtStart()
    {
        int countryId;
        for (int i = 1; i < teamsInfos.Length; i++)
        {
            countryId = PlayerData.instance.enemyCountry;
            SpawnRandomBotsInZone(teamsInfos[i], countryId, false, i, teamsInfos[i].startPlace);
        }
    }
    /// <summary>
    /// Marks team 1 as the enemy and fills it from country index 1 at the given transform rather
    /// than at its startPlace.
    /// </summary>
    public void SpawnBotOnTheWay(Transform spawnStart)
    {
        teamsInfos[1].enemy = true;
        SpawnRandomBotsInZone(teamsInfos[1], 1, false, 1,spawnStart);
    }
    public void SetTargetsAtStart(MissionType missionType)
    {
        SetRandomTargets(missionType);
    }
    /// <summary>
    /// Records the sound type of every bot currently in team 0.
    /// </summary>
    public void GetAllUnits()
    {
        for (int i = 0; i < teamsInfos[0].botsCount; i++)
        {
            typeOfAlly.Add((int)teamsInfos[0].GetBot(i).typeForSound);
        }
    }
    /// <summary>
    /// Loops while the level's pointToBot budget stays above zero: each pass picks a vehicle that
    /// fits, spawns it under startZone, places it in the row layout, applies upgrades and subtracts
    /// its cost. A -1 from GetBotToMission ends the loop early, and a budget of zero or less spawns
    /// nothing.
    /// </summary>
    public void SpawnRandomBotsInZone(TeamInfo teamInfo, int countryId, bool isToPlayer, int teamId, Transform startZone)
    {
        int points = GameController.instance.missionController.currentlevel.pointToBot;
        lines = 0;
        colums = 0;
        int vehicleId;
        int[] upgradeCounts = new int[5];
        // The cast makes this a float division: selectedLevel 10 with allBattlesCount 10 gives
        // 0.5.
        float levelProgress = ((float)PlayerData.instance.selectedLevel/(PlayerData.instance.allBattlesCount*2));
        float upgradeCount;
        for(int i = 0; i < upgradeCounts.Length;i++)
        {
            // The upgrade level for each of the five params is the truncated progress share of the
            // steps, minus 2: 0.5 × (7 + 1) = 4, giving 2. At low progress it goes negative, for
            // example 0.1 × 8 truncates to 0, giving -2. upgradeParams must have at least five
            // entries.
            upgradeCount = levelProgress * (PlayerData.instance.upgradeParams[i].stepsCount + 1);
            upgradeCounts[i] = (int)upgradeCount;
            upgradeCounts[i] -= 2;
        }
        Bot bot;
        Transform botTransform;
        RaycastHit hit;
        // Counts bots spawned so far in this call and sets each bot's slot along the row.
        var stepsCount = 0;
        while (points > 0)
        {

            vehicleId = GetBotToMission(countryId, GameController.instance.missionController.currentlevel, points);
            if (vehicleId >= 0)
            {
                bot = SpawnBotInNewZone(teamInfo, countryId, isToPlayer, teamId, vehicleId, startZone);
                botTransform = bot.transform;
                // Rotation always comes from the team's startPlace, even when startZone is another
                // transform.
                botTransform.rotation = teamInfo.startPlace.rotation;
                // With 5 per row and a spacing of (6,0,0), bots 0 to 4 sit at x = 0, 6, 12, 18 and
                // 24. Bot 5 goes back to x = 0 but is pushed 6 units back along its forward
                // direction. Bot 6 lands at x = 6, and so on, because lines is never reset inside
                // the loop.
                if (lines < maxBotsInARow)
                {
                    lines++;
                    botTransform.localPosition = stepsCount * deltaPosition;
                }
                else
                {
                    botTransform.localPosition = (stepsCount - maxBotsInARow) * deltaPosition;
                    botTransform.localPosition -= botTransform.forward * deltaPosition.x;
                }
                if (bot.botType == BotType.Fly)
                {
                    // Height is added after the row placement, so planes keep their row slot but
                    // float above it.
                    botTransform.localPosition += Vector3.up * planeHieght + Vector3.up * Random.Range(-planeHieghtRange, planeHieghtRange);
                }
                else
                {
                    if (bot.botType == BotType.Zenitk)
                    {
                        // Casts 100 units down from 50 above the bot against the Terrain layer to
                        // drop it onto the ground. If nothing is hit, the row position is kept.
                        if (Physics.Raycast(botTransform.position + Vector3.up * 50, Vector3.down, out hit, 100, 1 << LayerMask.NameToLayer("Terrain")))
                        {
                            botTransform.position = hit.point;
                        }
                    }
                }
                // Player-side spawns use the vehicle's own stored upgrades; computer spawns use
                // the level-based counts computed above.
                if (isToPlayer == true)
                {
                    bot.AddUpgrades(PlayerData.instance.countrys[countryId].possibleVehicles[vehicleId].upgrades);
                }
                else
                {
                    bot.AddUpgrades(upgradeCounts);
                }
                points -= PlayerData.instance.countrys[countryId].possibleVehicles[vehicleId].pointsCost;
                stepsCount++;
            }
            else
            {
                // Forces the loop to end when nothing affordable is left in the level's unit list.
                points = -1;
            }
        }
    }
    /// <summary>
    /// Instantiates the vehicle prefab, sets a base scale by bot type, parents it to startZone with
    /// zero local rotation and registers it with the team. It then sets ids and start params and
    /// finally multiplies the scale by the location factor. A tank set to 2 in a Bathroom therefore
    /// ends at 2 × 0.65 = 1.3. Tanks and planes also start the engine sound.
    /// </summary>
    private Bot SpawnBotInNewZone(TeamInfo teamInfo, int countryId, bool isToPlayer, int teamId, int vehicleId, Transform startZone)
    {
        GameObject go = Instantiate(PlayerData.instance.countrys[countryId].possibleVehicles[vehicleId].prefab, GameController.instance.gameObject.transform);
        Bot bot = go.GetComponent<Bot>();
        switch (bot.botType)
        {
            case BotType.Solder:
                go.transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);
                break;
            case BotType.Tank:
                go.transform.localScale = new Vector3(2f, 2f, 2f);
                AudioManager.instance.PlayEngineSound();
                break;
            case BotType.Zenitk:
                go.transform.localScale = new Vector3(2f, 2f, 2f);
                break;
            case BotType.Fly:
                go.transform.localScale = new Vector3(1f, 1f, 1f);
                AudioManager.instance.PlayEngineSound();
                break;
            case BotType.Artllery:
                go.transform.localScale = new Vector3(2f, 2f, 2f);
                break;
        }
        go.transform.SetParent(startZone);
        go.transform.localEulerAngles = Vector3.zero;
        // Zenitk and artillery bots skip the NavMeshAgent warp; the other types need that
        // component on the prefab.
        if (bot.botType != BotType.Zenitk && bot.botType != BotType.Artllery)
        {
            // Places the agent at the zone's origin; the callers then overwrite the position with
            // the row slot or clicked point.
            go.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(startZone.position);
        }
        teamInfo.AddBot(bot);
        bot.teamId = teamId;
        bot.idInCountry = vehicleId;
        bot.SetStartParams(PlayerData.instance.countrys[countryId].possibleVehicles[vehicleId].startParams);
        ChangeScale(bot.gameObject);
        // The spawn sound plays only for team 0, or for any team in sandbox mode.
        if (teamId == 0 || PlayerData.instance.gameType == GameType.Sandbox)
            AudioManager.instance.PlaySpawnSound();
        return bot;
    }
    /// <summary>
    /// Multiplies the current local scale by a factor for the selected location, so it must run
    /// after the type-based scale is set. testLocation and any type not listed keep the scale
    /// unchanged.
    /// </summary>
    private void ChangeScale(GameObject terget)
    {
        switch (GameController.instance.locationController.GetLocationType(GameController.instance.locationController.selectedLocationId))
        {
            case TypeOfMap.testLocation:
                break;
            case TypeOfMap.BackYard:
                terget.transform.localScale *= 0.6f;
                break;
            case TypeOfMap.Room:
                terget.transform.localScale *= 0.6f;
                break;
            case TypeOfMap.Kitchen:
                terget.transform.localScale *= 0.6f;
                break;
            case TypeOfMap.Bathroom:
                terget.transform.localScale *= 0.65f;
                break;
            case TypeOfMap.Bedroom:
                terget.transform.localScale *= 0.7f;
                break;
        }
    }
    /// <summary>
    /// Draws random vehicle indices until one whose bot name is in the level's availableUnits turns
    /// up, so the country needs at least one such vehicle. If that pick costs more than point, it
    /// gathers every available vehicle costing at most point and picks one of them at random, or
    /// returns -1 if there are none. For example, with 3 points and a pick costing 5, available
    /// vehicles costing 2 and 3 are the candidates.
    /// </summary>
    public int GetBotToMission(int contryID, LevelInfo levelinfo, int point)
    {
        int vehicleId = 0;
        bool selected = false;
        while (selected == false)
        {
            vehicleId = Random.Range(0, PlayerData.instance.countrys[contryID].possibleVehicles.Length);
            BotName botName = PlayerData.instance.countrys[contryID].possibleVehicles[vehicleId].
                prefab.GetComponent<Bot>().botName;
            foreach (BotName name in levelinfo.availableUnits)
            {
                if (botName == name)
                {
                    if(point<PlayerData.instance.countrys[contryID].possibleVehicles[vehicleId].pointsCost)
                    {
                        List<int> availablePointsUnits = new List<int>();
                        for(int i = 0; i< PlayerData.instance.countrys[contryID].possibleVehicles.Length; i++ )
                        {
                            if (levelinfo.availableUnits.Contains(PlayerData.instance.countrys[contryID].possibleVehicles[i].
                                prefab.GetComponent<Bot>().botName) &&
                                point >= PlayerData.instance.countrys[contryID].possibleVehicles[i].pointsCost)
                            {
                                availablePointsUnits.Add(i);
                            }
                        }
                        if (availablePointsUnits.Count == 0)
                        {
                            vehicleId = -1;
                            Debug.Log("PEREPOLNENIE");
                        }
                        else
                        {
                            vehicleId = availablePointsUnits[Random.Range(0, availablePointsUnits.Count)];
                        }
                    }
                    selected = true;
                    return vehicleId;
                }
            }
        }
        return vehicleId;
    }
    /// <summary>
    /// Sandbox placement of the menu's selected unit at a clicked point. It does nothing while no
    /// element is selected (id below 0). The cost is deducted from the menu's points before the bot
    /// is created, and the bot goes into team curSandboxPoint using the player's selected country.
    /// </summary>
    public void SpawnBotInZone(Vector3 position)
    {
        if (GameController.instance.gameMenu.chooseArmyMenu.selectedElementId >= 0)
        {
            GameController.instance.gameMenu.chooseArmyMenu.pointsCount -=
                PlayerData.instance.countrys[PlayerData.instance.selectedCountry].
                possibleVehicles[GameController.instance.gameMenu.chooseArmyMenu.selectedElementId].pointsCost;
            if (GameController.instance.gameMenu.chooseArmyMenu.selectedElementId >= 0)
            {
                Bot bot = SpawnBotInNewZone(teamsInfos[GameController.instance.curSandboxPoint], PlayerData.instance.selectedCountry, true, GameController.instance.curSandboxPoint, GameController.instance.gameMenu.chooseArmyMenu.selectedElementId, teamsInfos[GameController.instance.curSandboxPoint].startPlace);
                Transform botTransform = bot.transform;
                botTransform.position = position;
                if (bot.botType == BotType.Fly)
                {
                    // Raises the plane the same way as at start, then steps it one unit along its
                    // right direction until no Bot-layer collider lies within radius 2, so planes
                    // placed on the same spot don't overlap.
                    planeSpawnPosition = botTransform.position + Vector3.up * planeHieght + Vector3.up * Random.Range(-planeHieghtRange, planeHieghtRange);
                    while (Physics.CheckSphere(planeSpawnPosition, 2, 1 << LayerMask.NameToLayer("Bot")))
                    {
                        planeSpawnPosition += botTransform.right;
                    }
                    botTransform.position = planeSpawnPosition;
                }
                else
                {
                    if (bot.botType == BotType.Zenitk)
                    {
                        RaycastHit hit;
                        // The same 50-up, 100-long terrain cast used at start snaps anti-air units
                        // to the ground.
                        if (Physics.Raycast(botTransform.position + Vector3.up * 50, Vector3.down, out hit, 100, 1 << LayerMask.NameToLayer("Terrain")))
                        {
                            botTransform.position = hit.point;
                        }
                    }
                }
                bot.AddUpgrades(PlayerData.instance.countrys[PlayerData.instance.selectedCountry].
                    possibleVehicles[GameController.instance.gameMenu.chooseArmyMenu.selectedElementId].upgrades);
                // The count is kept per team and per country, and RemoveAllBots decrements it
                // again.
                GameController.instance.countVehicles[GameController.instance.curSandboxPoint, PlayerData.instance.selectedCountry]++;
            }
            GameController.instance.gameMenu.chooseArmyMenu.UpdateInfo();
        }
    }
    Bot tempBotSetRandomTarget;
    /// <summary>
    /// StandardFight and OnTheWay start every bot of every team with Commands.None. Assault makes
    /// team 1 Stay while team 0 gets None, and Defense does the reverse. Any other mission type
    /// starts no bots.
    /// </summary>
    public void SetRandomTargets(MissionType missionType)
    {
        switch (missionType)
        {
            case MissionType.StandardFight:
                for (int i = 0; i < teamsInfos.Length; i++)
                {
                    for (int j = 0; j < teamsInfos[i].botsCount; j++)
                    {
                        teamsInfos[i].GetBot(j).StartBot(Commands.None);
                    }
                }
                break;
            case MissionType.Assault:
                for (int i = 0; i < teamsInfos[0].botsCount; i++)
                {
                    teamsInfos[0].GetBot(i).StartBot(Commands.None);
                }
                for (int i = 0; i < teamsInfos[1].botsCount; i++)
                {
                    teamsInfos[1].GetBot(i).StartBot(Commands.Stay);
                }
                break;
            case MissionType.Defense:
                for (int i = 0; i < teamsInfos[0].botsCount; i++)
                {
                    teamsInfos[0].GetBot(i).StartBot(Commands.Stay);
                }
                for (int i = 0; i < teamsInfos[1].botsCount; i++)
                {
                    teamsInfos[1].GetBot(i).StartBot(Commands.None);
                }
                break;
            case MissionType.OnTheWay:
                for (int i = 0; i < teamsInfos.Length; i++)
                {
                    for (int j = 0; j < teamsInfos[i].botsCount; j++)
                    {
                        teamsInfos[i].GetBot(j).StartBot(Commands.None);
                    }
                }
                Debug.Log("interesting");
                break;
        }
    }

    /// <summary>
    /// Returns the nearest enemy from GetCloserTarget. When the enemy team has nothing this bot may
    /// attack, it falls back to the bot's own weapon end, or to its own transform if it has no
    /// Weapon.
    /// </summary>
    public Transform SetRandomTarget(Bot bot, TeamInfo enemyTeam, Transform tr)
    {
        Transform returnTransform;
        returnTransform = GetCloserTarget(enemyTeam, tr, bot);
        if (returnTransform!= null)
        {
            return returnTransform;
        }
        if (bot.GetComponent<Weapon>())
        {
            return bot.GetComponent<Weapon>().weaponEndTransform;
        }
        else
        {
            return bot.transform;
        }

    }

    /// <summary>
    /// Category ids follow GetFirstTarget: 0 soldiers, 1 tanks, 2 anti-air, 3 planes, 4 artillery.
    /// Anti-air targets only planes, planes target all five, and the other types target everything
    /// except planes. The GetFirstTarget calls seed target with a real bot before the distance
    /// scans, because GetTargetFromTeam reads target.position. The result is null only when every
    /// allowed category is empty.
    /// </summary>
    private Transform GetCloserTarget(TeamInfo enemyTeam, Transform tr,  Bot bot)
    {
        Transform target=null;
        switch (bot.botType)
        {
            case BotType.Solder:
                target = GetFirstTarget(target, enemyTeam, 0);
                target = GetFirstTarget(target, enemyTeam, 1);
                target = GetFirstTarget(target, enemyTeam, 2);
                target = GetFirstTarget(target, enemyTeam, 4);
                target = GetTargetFromTeam(tr, target, enemyTeam, 0);
                target = GetTargetFromTeam(tr, target, enemyTeam, 1);
                target = GetTargetFromTeam(tr, target, enemyTeam, 2);
                target = GetTargetFromTeam(tr, target, enemyTeam, 4);
                break;
            case BotType.Tank:
                target = GetFirstTarget(target, enemyTeam, 0);
                target = GetFirstTarget(target, enemyTeam, 1);
                target = GetFirstTarget(target, enemyTeam, 2);
                target = GetFirstTarget(target, enemyTeam, 4);
                target = GetTargetFromTeam(tr, target, enemyTeam, 0);
                target = GetTargetFromTeam(tr, target, enemyTeam, 1);
                target = GetTargetFromTeam(tr, target, enemyTeam, 2);
                target = GetTargetFromTeam(tr, target, enemyTeam, 4);
                break;
            case BotType.Zenitk:
                target = GetFirstTarget(target, enemyTeam, 3);
                target = GetTargetFromTeam(tr, target, enemyTeam, 3);
                break;
            case BotType.Fly:
                target = GetFirstTarget(target, enemyTeam, 0);
                target = GetFirstTarget(target, enemyTeam, 1);
                target = GetFirstTarget(target, enemyTeam, 2);
                target = GetFirstTarget(target, enemyTeam, 3);
                target = GetFirstTarget(target, enemyTeam, 4);
                target = GetTargetFromTeam(tr, target, enemyTeam, 0);
                target = GetTargetFromTeam(tr, target, enemyTeam, 1);
                target = GetTargetFromTeam(tr, target, enemyTeam, 2);
                target = GetTargetFromTeam(tr, target, enemyTeam, 3);
                target = GetTargetFromTeam(tr, target, enemyTeam, 4);
                break;
            case BotType.Artllery:
                target = GetFirstTarget(target, enemyTeam, 0);
                target = GetFirstTarget(target, enemyTeam, 1);
                target = GetFirstTarget(target, enemyTeam, 2);
                target = GetFirstTarget(target, enemyTeam, 4);
                target = GetTargetFromTeam(tr, target, enemyTeam, 0);
                target = GetTargetFromTeam(tr, target, enemyTeam, 1);
                target = GetTargetFromTeam(tr, target, enemyTeam, 2);
                target = GetTargetFromTeam(tr, target, enemyTeam, 4);
                break;
        }
        return target;

    }
    /// <summary>
    /// Keeps whichever is nearer to tr: the current target or each bot of the chosen category. Ties
    /// keep the current target, and target must already be non-null whenever the list has bots.
    /// </summary>
    private Transform GetTargetFromTeam(Transform tr, Transform target, TeamInfo enemyTeam, int id)
    {
        switch (id)
        {
            case 0:
                foreach (Bot curBot in enemyTeam.botsSolders)
                {
                    if (Vector3.Distance(tr.position, curBot.transform.position)
                          < Vector3.Distance(tr.position, target.position))
                        target = curBot.transform;
                }
                break;
            case 1:
                foreach (Bot curBot in enemyTeam.botsTanks)
                {
                    if (Vector3.Distance(tr.position, curBot.transform.position)
                        < Vector3.Distance(tr.position, target.position))
                        target = curBot.transform;
                }
                break;
            case 2:
                foreach (Bot curBot in enemyTeam.botsZenitk)
                {
                    if (Vector3.Distance(tr.position, curBot.transform.position)
                        < Vector3.Distance(tr.position, target.position))
                        target = curBot.transform;
                }
                break;
            case 3:
                foreach (Bot curBot in enemyTeam.botsFly)
                {
                    if (Vector3.Distance(tr.position, curBot.transform.position)
                        < Vector3.Distance(tr.position, target.position))
                        target = curBot.transform;
                }
                break;
            case 4:
                foreach (Bot curBot in enemyTeam.botsArts)
                {
                    if (Vector3.Distance(tr.position, curBot.transform.position)
                        < Vector3.Distance(tr.position, target.position))
                        target = curBot.transform;
                }
                break;
        }
        return target;
    }
    /// <summary>
    /// Returns the first bot of the chosen category, or passes target through unchanged when that
    /// list is empty or the id is not 0 to 4.
    /// </summary>
    private Transform GetFirstTarget(Transform target,TeamInfo enemyTeam,int id)
    {
        switch (id)
        {
            case 0:
                if (enemyTeam.botsSolders.Count > 0)
                {
                    target = enemyTeam.botsSolders[0].transform;
                }
                break;
            case 1:
                if (enemyTeam.botsTanks.Count > 0)
                {
                    target = enemyTeam.botsTanks[0].transform;
                }
                break;
            case 2:
                if (enemyTeam.botsZenitk.Count > 0)
                {
                    target = enemyTeam.botsZenitk[0].transform;
                }
                break;
            case 3:
                if (enemyTeam.botsFly.Count > 0)
                {
                    target = enemyTeam.botsFly[0].transform;
                }
                break;
            case 4:
                if (enemyTeam.botsArts.Count > 0)
                {
                    target = enemyTeam.botsArts[0].transform;
                }
                break;
        }
        return target;
    }
    /// <summary>
    /// Redraws until the chosen team is a different TeamInfo object than the bot's own, so
    /// teamsInfos needs at least two distinct teams.
    /// </summary>
    public Transform SetRandomTargetToBot(Bot bot, int teamId, Transform transf)
    {
        int rand = Random.Range(0, teamsInfos.Length);
        while (teamsInfos[rand] == teamsInfos[teamId])
        {
            rand = Random.Range(0, teamsInfos.Length);
        }
        return SetRandomTarget(bot, teamsInfos[rand], transf);
    }
    public void RemoveBot(Bot bot, int teamId)
    {
        teamsInfos[teamId].RemoveBot(bot);
    }
    /// <summary>
    /// The slider is fed with the total tank health of teams 0 and 1 only.
    /// </summary>
    public void RecalculateHealthSliderValue()
    {
        GameController.instance.gameMenu.SetHealthSliderValue(teamsInfos[0].totalTanksHealth, teamsInfos[1].totalTanksHealth);
    }
    /// <summary>
    /// Stops the battle and halts teams 0 and 1. In the default game, team 0 losing calls Lose;
    /// otherwise the level reward is added as experience before Win. In sandbox mode the sandbox
    /// experience and Win apply whichever side lost, and the text names the other side: team 0
    /// losing shows "SIDE 2 WIN!". Other game types only stop the bots.
    /// </summary>
    public void FindLoser(TeamInfo team)
    {
        GameController.instance.isStartBattle = false;
        teamsInfos[0].StopAllBot();
        teamsInfos[1].StopAllBot();
        switch (PlayerData.instance.gameType)
        {
            case GameType.Deafult:
                if (team == teamsInfos[0])
                {
                    GameController.instance.Lose();
                    
                }
                else
                {
                    PlayerData.instance.AddExp(GameController.instance.missionController.currentlevel.rewardForLevel);
                    GameController.instance.Win();
                }
                GameController.instance.gameMenu.SetWinSideText(string.Empty, false);
                break;
            case GameType.Sandbox:
                PlayerData.instance.AddExp(PlayerData.instance.winAtSandBoxExp);
                string side = team == teamsInfos[0] ? "SIDE 2" : "SIDE 1";
                GameController.instance.gameMenu.SetWinSideText(side + " WIN!", true);
                GameController.instance.Win();
                break;
        }

        
    }
    /// <summary>
    /// Clears every category of the current sandbox team. Each bot is unregistered, its cost is
    /// refunded to the menu from the player's selected country, its vehicle count is decremented
    /// and its object is destroyed. The lists are walked from the end so removing the current bot
    /// leaves the unvisited indices in place.
    /// </summary>
    public void RemoveAllBots()
    {
        for (int j = teamsInfos[GameController.instance.curSandboxPoint].botsTanks.Count - 1; j >= 0; j--)
        {
            Bot bot = teamsInfos[GameController.instance.curSandboxPoint].botsTanks[j];
            GameController.instance.botController.RemoveBot(bot, bot.teamId);
            GameController.instance.gameMenu.chooseArmyMenu.pointsCount +=
                PlayerData.instance.countrys[PlayerData.instance.selectedCountry].
                possibleVehicles[bot.idInCountry].pointsCost;
            GameController.instance.gameMenu.chooseArmyMenu.UpdateInfo();
            // The country index here is the first character of the bot's GameObject name parsed as
            // a digit; a name that doesn't start with a digit makes int.Parse throw.
            GameController.instance.countVehicles[GameController.instance.curSandboxPoint,int.Parse(bot.name[0].ToString())]--;
            Destroy(bot.gameObject);
        }
        for (int j = teamsInfos[GameController.instance.curSandboxPoint].botsFly.Count - 1; j >= 0; j--)
        {
            Bot bot = teamsInfos[GameController.instance.curSandboxPoint].botsFly[j];
            GameController.instance.botController.RemoveBot(bot, bot.teamId);
            GameController.instance.gameMenu.chooseArmyMenu.pointsCount +=
                PlayerData.instance.countrys[PlayerData.instance.selectedCountry].
                possibleVehicles[bot.idInCountry].pointsCost;
            GameController.instance.gameMenu.chooseArmyMenu.UpdateInfo();
            GameController.instance.countVehicles[GameController.instance.curSandboxPoint, int.Parse(bot.name[0].ToString())]--;
            Destroy(bot.gameObject);
        }
        for (int j = teamsInfos[GameController.instance.curSandboxPoint].botsZenitk.Count - 1; j >= 0; j--)
        {
            Bot bot = teamsInfos[GameController.instance.curSandboxPoint].botsZenitk[j];
            GameController.instance.botController.RemoveBot(bot, bot.teamId);
            GameController.instance.gameMenu.chooseArmyMenu.pointsCount +=
                PlayerData.instance.countrys[PlayerData.instance.selectedCountry].
                possibleVehicles[bot.idInCountry].pointsCost;
            GameController.instance.gameMenu.chooseArmyMenu.UpdateInfo();
            GameController.instance.countVehicles[GameController.instance.curSandboxPoint, int.Parse(bot.name[0].ToString())]--;
            Destroy(bot.gameObject);
        }
        for (int j = teamsInfos[GameController.instance.curSandboxPoint].botsSolders.Count - 1; j >= 0; j--)
        {
            Bot bot = teamsInfos[GameController.instance.curSandboxPoint].botsSolders[j];
            GameController.instance.botController.RemoveBot(bot, bot.teamId);
            GameController.instance.gameMenu.chooseArmyMenu.pointsCount +=
                PlayerData.instance.countrys[PlayerData.instance.selectedCountry].
                possibleVehicles[bot.idInCountry].pointsCost;
            GameController.instance.gameMenu.chooseArmyMenu.UpdateInfo();
            GameController.instance.countVehicles[GameController.instance.curSandboxPoint, int.Parse(bot.name[0].ToString())]--;
            Destroy(bot.gameObject);
        }
        for (int j = teamsInfos[GameController.instance.curSandboxPoint].botsArts.Count - 1; j >= 0; j--)
        {
            Bot bot = teamsInfos[GameController.instance.curSandboxPoint].botsArts[j];
            GameController.instance.botController.RemoveBot(bot, bot.teamId);
            GameController.instance.gameMenu.chooseArmyMenu.pointsCount +=
                PlayerData.instance.countrys[PlayerData.instance.selectedCountry].
                possibleVehicles[bot.idInCountry].pointsCost;
            GameController.instance.gameMenu.chooseArmyMenu.UpdateInfo();
            GameController.instance.countVehicles[GameController.instance.curSandboxPoint, int.Parse(bot.name[0].ToString())]--;
            Destroy(bot.gameObject);
        }
        // Health is reset directly once all bots are removed rather than reduced per bot.
        teamsInfos[GameController.instance.curSandboxPoint].totalTanksHealth = 0;
    }
}
