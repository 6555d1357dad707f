/*
 * Instantiates the enemy prefab, unrotated, under _spawnParent at GetPosSphere scaled by _radius.
 * It returns the new enemy so the caller can configure it.
 */
using UnityEngine;

public class EnemySpawner : SpawnerBase
{
    [SerializeField]
    private EnemyController _enemyPrefab;

    [SerializeField]
    private Transform _spawnParent;
    
    public EnemyController SpawnEnemy()
    {
        Vector3 pos = _radius * GetPosSphere();
        EnemyController newEnemy = Instantiate(_enemyPrefab, pos, Quaternion.identity, _spawnParent);
        return newEnemy;
    }
}
