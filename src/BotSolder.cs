/*
 * Bot subclass whose Attack, Start and Update methods have empty bodies.
 */
using UnityEngine;

public class BotSolder : Bot
{
    private void Attack()
    {
     
    }
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }

}
