/*
 * Trigger volume that sets the player as the target of every enemy in the serialized list while
 * the player is inside and clears it on exit. Both handlers do nothing while the game is paused.
 */
using System.Collections.Generic;
using UnityEngine;

public class AngryArea : GameEntity
{
    [SerializeField]
    private List<EnemyController> _enemyController = new List<EnemyController>();

    private void OnTriggerEnter(Collider other)
    {
        if(_isPaused)
        {
            return;
        }

        if(other.CompareTag("Player") == false)
        {
            return;
        }

        foreach(EnemyController enemy in _enemyController)
        {
            enemy.target = other.transform;
        }
    }
    
    private void OnTriggerExit(Collider other)
    {
        if(_isPaused)
        {
            return;
        }

        if(other.CompareTag("Player") == false)
        {
            return;
        }

        // If the game is paused when the player leaves, the exit is dropped and the enemies keep
        // the player as target.
        foreach(EnemyController enemy in _enemyController)
        {
            enemy.target = null;
        }
    }
}
