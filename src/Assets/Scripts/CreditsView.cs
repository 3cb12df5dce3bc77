using UnityEngine;

// the credits panel of the front end, shown while the Credits menu is open; laid out for the screen's
// aspect ratio as HelpView lays out its panels
public class CreditsView : MonoBehaviour
{
    private Vector3 posCredits;

    public Vector3 posPortraitCredits;

    public GameObject goCredits;

    void Start()
    {
        posCredits = goCredits.transform.localPosition;

        UpdateForAspectRatio();
    }

    void Update()
    {
        UpdateForAspectRatio();
    }

    void UpdateForAspectRatio()
    {
        if (Camera.main.aspect >= 1.0f)
        {
            goCredits.transform.localPosition = posCredits;
        }
        else
        {
            goCredits.transform.localPosition = posPortraitCredits;
        }
    }
};
