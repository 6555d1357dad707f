/*
 * Scene-wide singleton that owns the feature registry and the pause and message events. Awake
 * registers seven features, each with maximum 50 and amount 0; Love and Stress are blocked, so
 * their amounts never change. Start then waits until the end of the first frame, raises every
 * feature's OnInit, and spawns the starting cells, enemies and parasites.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public UnityEvent<bool> OnGamePaused = new UnityEvent<bool>();
    
    public UnityEvent<Message> OnMessageReceived = new UnityEvent<Message>();

    private bool _isPaused;
    
    private Features _features;
    
    public Features Features => _features;

    [SerializeField]
    private CellSpawner[] _cellSpawners;
    
    [SerializeField]
    private EnemySpawner _enemySpawner;

    [SerializeField]
    private EnemySpawner _parasiteSpawner;

    private void Awake() 
    {
        // Set in Awake so that the Start methods of other objects, which read instance, find it.
        instance = this;
        _features = new Features();
        _features.RegisterFeature(new FeatureData(FeatureType.Health, false, 50, 0));
        _features.RegisterFeature(new FeatureData(FeatureType.Intelligence, false, 50, 0));
        _features.RegisterFeature(new FeatureData(FeatureType.Happiness, false, 50, 0));
        _features.RegisterFeature(new FeatureData(FeatureType.Food, false, 50, 0));
        _features.RegisterFeature(new FeatureData(FeatureType.Angry, false, 50, 0));
        _features.RegisterFeature(new FeatureData(FeatureType.Love, true, 50, 0));
        _features.RegisterFeature(new FeatureData(FeatureType.Stress, true, 50, 0));
    }

    private void Start()
    {
        StartCoroutine(StartGame());
    }

    public IEnumerator StartGame()
    {
        // Waiting lets every Start subscribe to OnInit first. Cells spawned after Init count
        // themselves through later change events.
        yield return new WaitForEndOfFrame();
        _features.Init();
        
        foreach(var cellSpawner in _cellSpawners)
        {
            // Each cell spawner makes 20 cells; then 10 enemies and 10 parasites are spawned, each
            // at a random scale between 0.2 and 0.8.
            for(int i=0; i<20; i++)
            {
                cellSpawner.SpawnCell();
            }
        }

        for(int i=0; i<10; i++)
        {
            EnemyController enemy = _enemySpawner.SpawnEnemy();
            enemy.moveEntity.scale = Random.Range(0.2f, 0.8f);
        }

        for(int i=0; i<10; i++)
        {
            EnemyController parasite = _parasiteSpawner.SpawnEnemy();
            parasite.moveEntity.scale = Random.Range(0.2f, 0.8f);
        }
    }
}
