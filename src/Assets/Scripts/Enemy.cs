using System;
using UnityEngine;

// An enemy placed in a level under the EnemyManager. Turrets sit still and fire at the nearest ship,
// military enemies drift about and fire from the arm on their current side, fast and slow balls drift and bounce.
// x, y is the centre pixel of the body; px, py, vx, vy are shifted 12 bits like Ship.
// Every random decision (new velocity, arm toggle, a shot) is recorded with ReplayManager while playing and
// taken back from the replay events while a replay runs, so replays reproduce the game.
public class Enemy : MonoBehaviour
{
    public enum EnemyType { Turret, Military, FastBall, SlowBall }

    [Serializable]
    public enum ArmSide { Left, Right }

    public EnemyType enemyType; // scene wires: the kind of enemy
    public int bodyExtent; // scene wires: body radius in pixels (the body is the diamond |dx| + |dy| <= bodyExtent around x, y)
    public Sprite[] spritesArmSide; // scene wires (Military only): the sprite for each ArmSide, indexed by (int)ArmSide
    public AudioClip audioFire; // scene wires: played when the enemy fires (Turret and Military)
    public AudioClip audioExplosion; // scene wires: played when a player's bullet destroys the enemy

    public bool alive;
    public int x; // integer pixel position of the centre of the body
    public int y;
    int px; // equal to x and y but shifted left 12 bits so we can do movement using integers
    int py;
    int vx;
    int vy;
    int startX; // assigned in Awake from the enemy's transform (the centre of the body)
    int startY;
    ArmSide armSide;
    int fireTimer; // frames until the next shot is considered (only counts while playing, not in a replay)
    int velocityChangeTimer; // frames until the next random change of direction (moving enemies, while playing)
    int armToggleTimer; // frames until the military enemy switches arms (while playing)

    GameData gameData;
    GameEngine gameEngine;
    SpriteRenderer spriteRenderer;
    AudioSource audioSource;
    Sprite spriteAlive; // the sprite the scene gave the enemy

    const int fireRange = 160; // pixels: ships further away are not shot at
    const int bulletSpeed = 6144; // 1.5 pixels per frame
    const int fireDelayMinimum = 60;
    const int fireDelayRandom = 120;
    const int velocityChangeDelayMinimum = 120;
    const int velocityChangeDelayRandom = 360;
    const int armToggleDelayMinimum = 60;
    const int armToggleDelayRandom = 180;

    void Awake()
    {
        gameData = GameData.Instance;
        spriteRenderer = GetComponent<SpriteRenderer>();
        audioSource = GetComponent<AudioSource>();
        spriteAlive = spriteRenderer.sprite;

        startX = (int)(transform.position.x + 0.5f);
        startY = (int)(transform.position.y + 0.5f);
        ResetToInitialStateForReplay();
    }

    void Start()
    {
        gameEngine = FindObjectOfType(typeof(GameEngine)) as GameEngine;
    }

    void Update()
    {
        Sprite sprite = null;
        if (alive)
        {
            sprite = (enemyType == EnemyType.Military) ? spritesArmSide[(int)armSide] : spriteAlive;
        }
        if (spriteRenderer.sprite != sprite)
        {
            spriteRenderer.sprite = sprite;
        }

        transform.position = gameData.GetDrawPosition(px, py, x, y, transform.position.z);
    }

    public void ResetToInitialStateForReplay()
    {
        alive = true;
        x = startX;
        y = startY;
        px = x << 12;
        py = y << 12;
        vx = 0;
        vy = 0;
        armSide = ArmSide.Left;
        fireTimer = fireDelayMinimum;
        velocityChangeTimer = 0; // moving enemies pick their first direction on frame 0
        armToggleTimer = armToggleDelayMinimum;
    }

    public void ManualFixedUpdate(int enemyIndex)
    {
        if (!alive)
        {
            return;
        }

        ReplayManager replayManager = gameEngine.replayManager;
        bool replayIsRunning = replayManager.ReplayIsRunning();

        if (enemyType != EnemyType.Turret)
        {
            if (replayIsRunning)
            {
                int numEvents = replayManager.GetNumEventsOfTypeForEntityIndex(ReplayManager.EventType.EnemyVelocityChange, enemyIndex);
                for (int i = 0; i < numEvents; i++)
                {
                    ReplayManager.EnemyVelocityChangeEventData eventData = (ReplayManager.EnemyVelocityChangeEventData)
                        replayManager.GetEventDataForTypeForEntityIndex(ReplayManager.EventType.EnemyVelocityChange, enemyIndex, i);
                    vx = eventData.vx;
                    vy = eventData.vy;
                }
            }
            else if (--velocityChangeTimer <= 0)
            {   // head off in a random direction at this enemy's speed
                int randomAngle = (int)(UnityEngine.Random.value * 36f) % 36;
                int speed = GetSpeed();
                vx = speed * GameEngine.SIN[randomAngle] >> 12;
                vy = speed * GameEngine.COS[randomAngle] >> 12;
                replayManager.AddEnemyVelocityChangeEvent(vx, vy, enemyIndex);
                velocityChangeTimer = velocityChangeDelayMinimum + (int)(UnityEngine.Random.value * velocityChangeDelayRandom);
            }

            Move();
        }

        if (enemyType == EnemyType.Military)
        {
            if (replayIsRunning)
            {
                int numEvents = replayManager.GetNumEventsOfTypeForEntityIndex(ReplayManager.EventType.EnemyArmToggle, enemyIndex);
                for (int i = 0; i < numEvents; i++)
                {
                    ReplayManager.EnemyArmToggleEventData eventData = (ReplayManager.EnemyArmToggleEventData)
                        replayManager.GetEventDataForTypeForEntityIndex(ReplayManager.EventType.EnemyArmToggle, enemyIndex, i);
                    armSide = eventData.armSide;
                }
            }
            else if (--armToggleTimer <= 0)
            {
                armSide = (armSide == ArmSide.Left) ? ArmSide.Right : ArmSide.Left;
                replayManager.AddEnemyArmToggleEvent(armSide, enemyIndex);
                armToggleTimer = armToggleDelayMinimum + (int)(UnityEngine.Random.value * armToggleDelayRandom);
            }
        }

        if (enemyType == EnemyType.Turret || enemyType == EnemyType.Military)
        {
            if (replayIsRunning)
            {
                int numEvents = replayManager.GetNumEventsOfTypeForEntityIndex(ReplayManager.EventType.EnemyBulletFire, enemyIndex);
                for (int i = 0; i < numEvents; i++)
                {
                    ReplayManager.EnemyBulletFireEventData eventData = (ReplayManager.EnemyBulletFireEventData)
                        replayManager.GetEventDataForTypeForEntityIndex(ReplayManager.EventType.EnemyBulletFire, enemyIndex, i);
                    Fire(eventData.px, eventData.py, eventData.vx, eventData.vy);
                }
            }
            else if (--fireTimer <= 0)
            {
                FireAtNearestShip(enemyIndex);
            }
        }
    }

    int GetSpeed()
    {
        switch (enemyType)
        {
            case EnemyType.FastBall:
                return 6144; // 1.5 pixels per frame
            case EnemyType.SlowBall:
                return 2048; // 0.5 pixels per frame
            default:
                return 1024; // military: 0.25 pixels per frame
        }
    }

    void Move()
    {   // move one axis at a time, bouncing off the map and its edges
        int newPX = px + vx;
        int newX = (newPX + 2047) >> 12;
        if (newX - bodyExtent < 0 || newX + bodyExtent >= gameEngine.map.width || (newX != x && gameEngine.map.HitTest(this, newX - x, 0)))
        {
            vx = -vx;
        }
        else
        {
            px = newPX;
            x = newX;
        }

        int newPY = py + vy;
        int newY = (newPY + 2047) >> 12;
        if (newY - bodyExtent < 0 || newY + bodyExtent >= gameEngine.map.height || (newY != y && gameEngine.map.HitTest(this, 0, newY - y)))
        {
            vy = -vy;
        }
        else
        {
            py = newPY;
            y = newY;
        }
    }

    void FireAtNearestShip(int enemyIndex)
    {
        Ship target = null;
        int targetDistanceSquared = fireRange * fireRange;
        Ship[] ships = gameEngine.shipManager.activeShips;
        for (int i = 0; i < ships.Length; i++)
        {
            Ship ship = ships[i];
            if (ship.alive)
            {
                int dx = ship.x + 7 - x;
                int dy = ship.y + 7 - y;
                int distanceSquared = dx * dx + dy * dy;
                if (distanceSquared < targetDistanceSquared)
                {
                    target = ship;
                    targetDistanceSquared = distanceSquared;
                }
            }
        }

        if (target == null)
        {   // nobody in range, look again shortly
            fireTimer = fireDelayMinimum / 2;
            return;
        }

        int firePX = px;
        if (enemyType == EnemyType.Military)
        {   // military enemies fire from the arm on their current side
            firePX += ((armSide == ArmSide.Left) ? -bodyExtent : bodyExtent) << 12;
        }
        int firePY = py;

        // aim at the centre of the ship, a little off at random
        float angle = Mathf.Atan2((target.py + (7 << 12) - firePY) / 4096f, (target.px + (7 << 12) - firePX) / 4096f);
        angle += (UnityEngine.Random.value - 0.5f) * 0.2f;
        int fireVX = (int)(Mathf.Cos(angle) * bulletSpeed);
        int fireVY = (int)(Mathf.Sin(angle) * bulletSpeed);

        if (Fire(firePX, firePY, fireVX, fireVY))
        {
            gameEngine.replayManager.AddEnemyBulletFireEvent(firePX, firePY, fireVX, fireVY, enemyIndex);
        }
        fireTimer = fireDelayMinimum + (int)(UnityEngine.Random.value * fireDelayRandom);
    }

    bool Fire(int firePX, int firePY, int fireVX, int fireVY)
    {
        Bullet bullet = gameEngine.weaponManager.GetFreeBulletForPlayer(Player.Index.Invalid);
        if (bullet == null)
        {
            return false;
        }

        bullet.Fire(firePX, firePY, fireVX, fireVY);
        if (!gameEngine.replayManager.skipToEnd && gameData.soundEffectsOn)
        {
            audioSource.PlayOneShot(audioFire);
        }
        return true;
    }

    bool BodyContains(int pointX, int pointY)
    {
        int ax = Mathf.Abs(pointX - x);
        int ay = Mathf.Abs(pointY - y);
        if (enemyType == EnemyType.Turret)
        {
            return ax <= bodyExtent && ay <= bodyExtent;
        }
        return ax + ay <= bodyExtent;
    }

    public bool HitTest(Ship ship)
    {
        bool hit = false;
        if (ship != null)
        {
            int dx = x - ship.x;
            int dy = y - ship.y;
            if (dx > -bodyExtent - 1 && dx < 15 + bodyExtent && dy > -bodyExtent - 1 && dy < 15 + bodyExtent)
            {   // test bounds first before looking up the collision map
                bool[] shipCollisionMap = ship.GetCollisionMap();
                if (shipCollisionMap != null)
                {
                    for (int sy = 0; sy < 15 && !hit; sy++)
                    {
                        for (int sx = 0; sx < 15 && !hit; sx++)
                        {
                            if (shipCollisionMap[sx + sy * 15] && BodyContains(ship.x + sx, ship.y + sy))
                            {
                                hit = true;
                            }
                        }
                    }
                }
            }
        }
        return hit;
    }

    public bool HitTest(Bullet bullet)
    {
        return BodyContains(bullet.x, bullet.y);
    }

    public void Explode()
    {
        alive = false;
        if (!gameEngine.replayManager.skipToEnd && gameData.soundEffectsOn)
        {
            audioSource.PlayOneShot(audioExplosion);
        }
    }
}
