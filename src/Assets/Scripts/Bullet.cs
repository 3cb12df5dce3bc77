using UnityEngine;

// A single bullet, pooled and handed out by WeaponManager.
// Positions and velocities are in 4096ths of a map pixel (shifted 12 bits) like Ship.
public class Bullet : MonoBehaviour
{
    public int x; // integer pixel position, tested against the map and the ships' collision maps
    public int y;
    public int owningPlayerIdx; // player index of the owner, -1 for enemy bullets; set by WeaponManager
    int px; // equal to x and y but shifted left 12 bits
    int py;
    int vx;
    int vy;
    int life; // frames left before the bullet runs out of range
    GameData gameData;

    const int bulletLife = 180; // 3 seconds

    void Awake()
    {
        gameData = GameData.Instance;
    }

    public void Fire(int startPX, int startPY, int startVX, int startVY)
    {
        px = startPX;
        py = startPY;
        vx = startVX;
        vy = startVY;
        x = (px + 2047) >> 12;
        y = (py + 2047) >> 12;
        life = bulletLife;
        SetTransformPosition();
        gameObject.SetActive(true);
    }

    public void ManualFixedUpdate()
    {
        px += vx;
        py += vy;
        x = (px + 2047) >> 12;
        y = (py + 2047) >> 12;
        SetTransformPosition();

        life--;
        if (life <= 0)
        {
            Deactivate();
        }
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    void SetTransformPosition()
    {
        transform.position = gameData.GetDrawPosition(px, py, x, y, transform.position.z);
    }
}
