using UnityEngine;

// Scene component whose children are the level's enemies; GameEngine drives it with ManualFixedUpdate.
// The index of an enemy in enemies is the entity index of its replay events.
public class EnemyManager : MonoBehaviour
{
    public Enemy[] enemies; // filled in Awake from the Enemy children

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

    public void DisableEnemiesIfNeeded(EnemiesSetting enemiesSetting)
    {   // Off: none, TurretsOnly: only the turrets, All: every enemy
        for (int i = 0; i < enemies.Length; i++)
        {
            Enemy enemy = enemies[i];
            if (enemiesSetting == EnemiesSetting.Off || (enemiesSetting == EnemiesSetting.TurretsOnly && enemy.enemyType != Enemy.EnemyType.Turret))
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
        {   // the disabled enemies are inactive, so resetting them too changes nothing
            enemies[i].ResetToInitialStateForReplay();
        }
    }
}
