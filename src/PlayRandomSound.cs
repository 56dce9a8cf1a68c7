/*
 * Declares no members, so it behaves as a bare MonoBehaviour.
 */
using UnityEngine;

public class PlayRandomSound : MonoBehaviour {
}
