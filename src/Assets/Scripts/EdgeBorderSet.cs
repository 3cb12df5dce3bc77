using UnityEngine;

// the red test border shown while the overscan option is highlighted: one bar per screen edge
// (left, right, bottom, top), drawn with a 1x1 pixel sprite, inset by the overscan compensation
public class EdgeBorderSet : MonoBehaviour
{
    public SpriteRenderer[] srBorders;

    public void Show()
    {
        Camera theCamera = Camera.main;
        float halfWidth = (int)(theCamera.orthographicSize * theCamera.aspect) - GameData.Instance.overscanCompensation;
        float halfHeight = (int)theCamera.orthographicSize - GameData.Instance.overscanCompensation;
        for (int i = 0; i < srBorders.Length; i++)
        {
            float side = (i % 2 == 0) ? -1.0f : 1.0f;
            Vector3 position = srBorders[i].transform.position;
            if (i < 2)
            {
                position.x = side * (halfWidth - 0.5f);
                position.y = 0.0f;
                srBorders[i].transform.localScale = new Vector3(1.0f, halfHeight * 2.0f, 1.0f);
            }
            else
            {
                position.x = 0.0f;
                position.y = side * (halfHeight - 0.5f);
                srBorders[i].transform.localScale = new Vector3(halfWidth * 2.0f, 1.0f, 1.0f);
            }
            srBorders[i].transform.position = position;
            if (!srBorders[i].gameObject.activeSelf)
            {
                srBorders[i].gameObject.SetActive(true);
            }
        }
    }

    public void Hide()
    {
        for (int i = 0; i < srBorders.Length; i++)
        {
            if (srBorders[i].gameObject.activeSelf)
            {
                srBorders[i].gameObject.SetActive(false);
            }
        }
    }
}
