/*
 * An empty MonoBehaviour: it defines nothing for the engine loop to call.
 */
using UnityEngine;

public class CarPlayer : MonoBehaviour {
}
