/*
 * Spawns the cell prefab at GetPosSphere scaled by _radius. It then tilts the cell so its up axis
 * points away from the world origin, along the sphere's normal at that point.
 */
using UnityEngine;

public class CellSpawner : SpawnerBase
{
    [SerializeField]
    private Cell _cellPrefab;

    [SerializeField]
    private Transform _spawnParent;

    public Cell SpawnCell()
    {
        Vector3 pos = _radius * GetPosSphere();
        Cell newCell = Instantiate(_cellPrefab, pos, Quaternion.identity, _spawnParent);
        Vector3 normal = pos.normalized;
        Quaternion rot = Quaternion.FromToRotation(Vector3.up, normal);
        newCell.transform.rotation = rot;
        return newCell;
    }
}
