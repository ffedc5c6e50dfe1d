/*
 * Spins the object about its local up axis at 100 degrees per second while the parent Bot is
 * enabled.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
	private Bot bot;

	void Start(){
        bot = transform.parent.GetComponentInParent<Bot>();
    }
    void Update()
    {
		if(bot.enabled){
			transform.Rotate(Vector3.up * 25 * 4 * Time.deltaTime);
		}
    }
}
