using UnityEngine;

// the credits panel of the front end, shown while the Credits menu is open
public class CreditsView : MonoBehaviour
{
}
