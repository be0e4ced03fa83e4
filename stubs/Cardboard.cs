// Plain stand-in for the Google Cardboard SDK's head object, written from this project's calls.
// There is no headset here: the host turns the head.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
}
