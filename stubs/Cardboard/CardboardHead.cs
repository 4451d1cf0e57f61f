// Stand-in for the Cardboard headset SDK (a device): the component on the head camera whose
// transform is the tracked head. The host sets its rotation.
using UnityEngine;

public class CardboardHead : MonoBehaviour
{
}
