using UnityEngine;

// Owns the pools of bullets and mines: per player a few primary bullets (what oneShot limits), extra bullets
// (mine fragments, laser and spiral fire) and mines, plus the enemies' bullets (owningPlayerIdx -1).
// Instantiated from GameEngine.prefabWeaponManager and driven by GameEngine's ManualFixedUpdate.
public class WeaponManager : MonoBehaviour
{
    public Bullet prefabBullet; // scene wires: the bullet prefab (a Bullet with a SpriteRenderer showing a 1 pixel sprite)
    public Mine prefabMine; // scene wires: the mine prefab (a Mine with spriteNormal, spriteFlash, a SpriteRenderer and an AudioSource holding the explosion clip)

    GameEngine gameEngine;

    const int numBulletsPerPlayer = 16;
    const int numExtraBulletsPerPlayer = 64;
    const int numEnemyBullets = 64;
    const int numPlayers = GameData.maxPlayers;

    Bullet[][] playerBullets; // [player][bullet], bullet 0 is the one a oneShot ship waits for
    Bullet[][] playerExtraBullets; // [player][bullet]
    Bullet[] enemyBullets;
    Bullet[] allBullets;
    Mine[][] playerMines; // [player][mine]

    void Awake()
    {
        gameEngine = FindObjectOfType(typeof(GameEngine)) as GameEngine;

        allBullets = new Bullet[numPlayers * (numBulletsPerPlayer + numExtraBulletsPerPlayer) + numEnemyBullets];
        int bulletNum = 0;

        playerBullets = new Bullet[numPlayers][];
        playerExtraBullets = new Bullet[numPlayers][];
        playerMines = new Mine[numPlayers][];
        for (int playerNum = 0; playerNum < numPlayers; playerNum++)
        {
            playerBullets[playerNum] = new Bullet[numBulletsPerPlayer];
            for (int i = 0; i < numBulletsPerPlayer; i++)
            {
                playerBullets[playerNum][i] = CreateBullet(playerNum);
                allBullets[bulletNum++] = playerBullets[playerNum][i];
            }

            playerExtraBullets[playerNum] = new Bullet[numExtraBulletsPerPlayer];
            for (int i = 0; i < numExtraBulletsPerPlayer; i++)
            {
                playerExtraBullets[playerNum][i] = CreateBullet(playerNum);
                allBullets[bulletNum++] = playerExtraBullets[playerNum][i];
            }

            playerMines[playerNum] = new Mine[GameData.maxMines];
            for (int i = 0; i < GameData.maxMines; i++)
            {
                Mine mine = Instantiate(prefabMine);
                mine.name = "MineP" + (playerNum + 1);
                mine.gameEngine = gameEngine;
                mine.playerIndex = (Player.Index)playerNum;
                mine.owningPlayerIdx = playerNum;
                mine.gameObject.SetActive(false);
                playerMines[playerNum][i] = mine;
            }
        }

        enemyBullets = new Bullet[numEnemyBullets];
        for (int i = 0; i < numEnemyBullets; i++)
        {
            enemyBullets[i] = CreateBullet((int)Player.Index.Invalid);
            allBullets[bulletNum++] = enemyBullets[i];
        }
    }

    Bullet CreateBullet(int owningPlayerIdx)
    {
        Bullet bullet = Instantiate(prefabBullet);
        bullet.name = owningPlayerIdx < 0 ? "EnemyBullet" : "BulletP" + (owningPlayerIdx + 1);
        bullet.owningPlayerIdx = owningPlayerIdx;
        bullet.gameObject.SetActive(false);
        return bullet;
    }

    public void ManualFixedUpdate()
    {
        for (int i = 0; i < allBullets.Length; i++)
        {
            Bullet bullet = allBullets[i];
            if (bullet.gameObject.activeSelf)
            {
                bullet.ManualFixedUpdate();
                if (bullet.gameObject.activeSelf && gameEngine.map.HitTestOrOutOfBounds(bullet))
                {
                    bullet.Deactivate();
                }
            }
        }

        for (int playerNum = 0; playerNum < numPlayers; playerNum++)
        {
            for (int i = 0; i < playerMines[playerNum].Length; i++)
            {   // a mine counts down only while placed
                playerMines[playerNum][i].ManualFixedUpdate();
            }
        }
    }

    public bool WeaponsAreEnabledForCurrentGameMode()
    {   // GameEngine.Awake has already turned weapons on for the modes that always have them (mission co-op, dogfight)
        return gameEngine.gameSetup.weaponsOn;
    }

    public Bullet GetFreeBulletForPlayer(Player.Index playerIndex, bool fromMine = false)
    {   // Player.Index.Invalid gets an enemy bullet; fromMine takes the extra bullets (mine fragments, laser, spiral)
        Bullet[] bullets;
        if (playerIndex == Player.Index.Invalid)
        {
            bullets = enemyBullets;
        }
        else if (fromMine)
        {
            bullets = playerExtraBullets[(int)playerIndex];
        }
        else
        {
            bullets = playerBullets[(int)playerIndex];
        }

        for (int i = 0; i < bullets.Length; i++)
        {
            if (!bullets[i].gameObject.activeSelf)
            {
                return bullets[i];
            }
        }
        return null;
    }

    public bool IsFirstBulletFreeForPlayer(Player.Index playerIndex)
    {
        return !playerBullets[(int)playerIndex][0].gameObject.activeSelf;
    }

    public Mine GetFreeMineForPlayer(Player.Index playerIndex)
    {   // a mine is free once it is no longer placed (life 0), even while its explosion sound still plays,
        // so that which mines are free depends on frames only and replays at any speed match
        Mine[] mines = playerMines[(int)playerIndex];
        for (int i = 0; i < mines.Length; i++)
        {
            if (mines[i].life == 0)
            {
                return mines[i];
            }
        }
        return null;
    }

    bool CanHit(int owningPlayerIdx, Ship ship)
    {   // enemy bullets hit every ship; a player's weapons never hit that player, nor team mates in mission co-op
        if (owningPlayerIdx == (int)Player.Index.Invalid)
        {
            return true;
        }
        return owningPlayerIdx != (int)ship.playerIndex && gameEngine.gameSetup.gameMode != GameMode.MissionCoop;
    }

    public bool DoCollisionTestsAgainst(Ship ship)
    {
        bool hit = false;

        for (int i = 0; i < allBullets.Length; i++)
        {
            Bullet bullet = allBullets[i];
            if (bullet.gameObject.activeSelf && CanHit(bullet.owningPlayerIdx, ship))
            {
                if (ship.HitTest(bullet))
                {
                    bullet.Deactivate();
                    hit = true;
                }
            }
        }

        for (int playerNum = 0; playerNum < numPlayers; playerNum++)
        {
            for (int i = 0; i < playerMines[playerNum].Length; i++)
            {
                Mine mine = playerMines[playerNum][i];
                if (mine.life > 0 && CanHit(mine.owningPlayerIdx, ship))
                {
                    if (ship.HitTest(mine))
                    {
                        mine.Explode();
                        hit = true;
                    }
                }
            }
        }

        return hit;
    }

    public void DoCollisionTestsAgainstAllEnemies()
    {   // player bullets (including mine fragments) destroy enemies
        Enemy[] enemies = gameEngine.enemyManager.enemies;
        for (int i = 0; i < allBullets.Length; i++)
        {
            Bullet bullet = allBullets[i];
            if (bullet.gameObject.activeSelf && bullet.owningPlayerIdx != (int)Player.Index.Invalid)
            {
                for (int enemyNum = 0; enemyNum < enemies.Length; enemyNum++)
                {
                    Enemy enemy = enemies[enemyNum];
                    if (enemy.gameObject.activeSelf && enemy.alive && enemy.HitTest(bullet))
                    {
                        enemy.Explode();
                        bullet.Deactivate();
                        break;
                    }
                }
            }
        }
    }

    public void ResetToInitialStateForReplay()
    {
        for (int i = 0; i < allBullets.Length; i++)
        {
            allBullets[i].Deactivate();
        }

        for (int playerNum = 0; playerNum < numPlayers; playerNum++)
        {
            for (int i = 0; i < playerMines[playerNum].Length; i++)
            {
                playerMines[playerNum][i].Deactivate();
            }
        }
    }
}
