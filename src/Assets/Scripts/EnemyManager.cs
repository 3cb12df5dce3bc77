using UnityEngine;

// Scene component whose children are the level's enemies; GameEngine drives it with ManualFixedUpdate.
// The index of an enemy in enemies is the entity index of its replay events.
public class EnemyManager : MonoBehaviour
{
    public Enemy[] enemies; // filled in Awake from the Enemy children

    EnemiesSetting enemiesSetting = EnemiesSetting.All;

    void Awake()
    {
        enemies = GetComponentsInChildren<Enemy>(true);
    }

    public void ManualFixedUpdate()
    {
        for (int i = 0; i < enemies.Length; i++)
        {
            Enemy enemy = enemies[i];
            if (enemy.gameObject.activeSelf)
            {
                enemy.ManualFixedUpdate(i);
            }
        }
    }

    bool EnemyIsEnabled(Enemy enemy)
    {   // Off: none, TurretsOnly: only the turrets, All: every enemy
        return enemiesSetting == EnemiesSetting.All ||
            (enemiesSetting == EnemiesSetting.TurretsOnly && enemy.enemyType == Enemy.EnemyType.Turret);
    }

    public void DisableEnemiesIfNeeded(EnemiesSetting setting)
    {
        enemiesSetting = setting;
        for (int i = 0; i < enemies.Length; i++)
        {
            Enemy enemy = enemies[i];
            if (!EnemyIsEnabled(enemy))
            {
                enemy.gameObject.SetActive(false);
            }
        }
    }

    public int GetNumLivingEnemies()
    {
        int numLivingEnemies = 0;
        for (int i = 0; i < enemies.Length; i++)
        {
            Enemy enemy = enemies[i];
            if (enemy.gameObject.activeSelf && enemy.alive)
            {
                numLivingEnemies++;
            }
        }
        return numLivingEnemies;
    }

    public void ResetToInitialStateForReplay()
    {
        for (int i = 0; i < enemies.Length; i++)
        {
            Enemy enemy = enemies[i];
            if (EnemyIsEnabled(enemy))
            {
                enemy.ResetToInitialStateForReplay();
            }
        }
    }
}
