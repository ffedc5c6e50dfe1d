/*
 * Turns a click on this object's collider into a bot spawn, counting only presses that moved less
 * than 25 pixels. TrySpawn raycasts from the camera to find a terrain point inside a spawn zone.
 * It spawns there only if no obstacle or bot is in the way and the army menu reports enough money.
 * TryDestroy reverses a spawn, refunding the bot's points and decrementing its vehicle count.
 */
using UnityEngine;
using ControlFreak2;

public class SpawnSelectedBot : MonoBehaviour
{
	public bool isMouseDown;
	public bool isMouseUp = true;

	private Vector3 downPos;
	private Vector3 upPos;

	public void OnMouseDown(){
		isMouseDown = true;
		isMouseUp = false;

		downPos = Input.mousePosition;
	}

	public void OnMouseUp(){
		// While the player data is changing the release is ignored entirely, so isMouseDown stays
		// set until a later release.
		if(PlayerData.instance.isChanging){
			return;
		}
		isMouseUp = true;

		upPos = Input.mousePosition;

		if(isMouseDown){
			isMouseDown = false;
			if((downPos - upPos).magnitude < 25){
				TrySpawn();
			}
		}
	}


	private void TrySpawn(){   
		Debug.Log("trySpawn");
		// Only the left two thirds of the screen count; at a width of 1200 pixels that is x up to
		// 800.
		if (Input.mousePosition.x <= Screen.width - Screen.width / 3f){
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(ray.origin, ray.direction * 100, Color.yellow, 3f);

			RaycastHit hit;

			bool hitSpawnZone = false;
			bool hitTerrain = false;
			bool hitWater = false;

			Vector3 hitTerrainPos = Vector3.zero;

			// The first ray sees only layers 8, 9 and 10, and must land on the SpawnZone layer to
			// continue.
			int layerMask = 1 << 8 | 1 << 9 | 1 << 10;

            if (Physics.Raycast(ray.origin, ray.direction, out hit, 100f, layerMask))
            {
				Debug.Log("ray " + hit.collider.name);
				//если по спавн зоне
				if (hit.collider.gameObject.layer == LayerMask.NameToLayer("SpawnZone")){
					hitSpawnZone = true;
					Debug.Log("hitSpawnZone");

					// Recasts from 0.01 past the zone surface with no mask, to find what lies
					// behind the zone along the same ray.
					if(Physics.Raycast(hit.point + ray.direction * 0.01f, ray.direction, out hit, 100f)){
                        Debug.Log(hit.collider.gameObject.name);
						if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Terrain") || hit.collider.gameObject.layer == LayerMask.NameToLayer("RaycastObjects")){
							Debug.Log("hitTerrain");
							if(hitWater == false){
								hitTerrain = true;
							
								hitTerrainPos = hit.point;
							}
						}
						else if(hit.collider.gameObject.layer == LayerMask.NameToLayer("Water")){
							if(hitTerrain == false){
								hitWater = true;
							}
						}
						else {
							// When neither terrain nor water is found, up to 12 parallel rays are
							// tried; each must meet terrain as the second surface it hits, and the
							// first success wins.
							bool foundTerrain = false;
							int i = 0;
							Vector3 offset = new Vector3();
							while(foundTerrain == false && i < 12){
				

								// Integer division widens the ring every four tries: i 0 to 3
								// offset by 0.1, 4 to 7 by 1.85, 8 to 11 by 3.6, cycling +x, +z,
								// -x, -z.
								switch(i % 4){
									case 0: offset = new Vector3(i / 4 * 1.75f + 0.1f, 0f,0f);
										break;
									case 1: offset = new Vector3(0f, 0f ,i / 4 * 1.75f + 0.1f);
										break;
									case 2: offset = new Vector3(-i / 4 * 1.75f - 0.1f, 0f, 0f);
										break;
									case 3: offset = new Vector3(0f, 0f ,-i / 4 * 1.75f - 0.1f);
										break;
								}

								Ray aroundRay = new Ray(ray.origin + offset, ray.direction);
								RaycastHit aroundHit;
								if (Physics.Raycast(aroundRay.origin, aroundRay.direction, out aroundHit, 100f)){
									if(Physics.Raycast(aroundHit.point + ray.direction * 0.01f, ray.direction, out aroundHit, 100f)){
										if (aroundHit.collider.gameObject.layer == LayerMask.NameToLayer("Terrain") || aroundHit.collider.gameObject.layer == LayerMask.NameToLayer("RaycastObjects")){
											foundTerrain = true;
											
											hitTerrain = true;
							
											hitTerrainPos = aroundHit.point;
										}
									}

								}
								i++;
							}


						}
					}
				}

				if(hitSpawnZone && hitTerrain && hitWater == false){
					// A 0.01-radius sphere test against the Obstacle and Bot layers rejects points
					// already occupied.
					if (!Physics.CheckSphere(hitTerrainPos, 0.01f, 1 << LayerMask.NameToLayer("Obstacle") | 1 << LayerMask.NameToLayer("Bot")))
					{
						if (GameController.instance.gameMenu.chooseArmyMenu.CheckIsHaveMoneyToSeletItem())
                        {
                          	GameController.instance.botController.SpawnBotInZone(hitTerrainPos);
							Debug.Log("spawn");
						}  
					}
					else{
						Debug.Log("place is busy");
					}
				}
            }
		}
	}

	public void TryDestroy(Collider col){
		Bot bot = col.GetComponentInParent<Bot>();
		
		GameController.instance.botController.RemoveBot(bot, bot.teamId);
		
		// Refunds the bot's cost, looked up by the player's selected country and the bot's
		// idInCountry.
		GameController.instance.gameMenu.chooseArmyMenu.pointsCount += PlayerData.instance.countrys[PlayerData.instance.selectedCountry].possibleVehicles[bot.idInCountry].pointsCost;
		GameController.instance.gameMenu.chooseArmyMenu.UpdateInfo();

		// The first character of the bot's name is parsed as the column of the count grid for the
		// current sandbox point.
		GameController.instance.countVehicles[GameController.instance.curSandboxPoint, int.Parse(bot.name[0].ToString())] -- ;
		
		Destroy(bot.gameObject);
	}
}
