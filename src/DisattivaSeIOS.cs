/*
 * Empty component with no fields or callbacks of its own.
 */
using UnityEngine;

public class DisattivaSeIOS : MonoBehaviour {
}
