/*
 * Per-car records pairing a lap count with transform and controller.
 */
using UnityEngine;

struct botCar {
	public int lap;
	public Transform tform;
	public CarAI ai;
}

struct playerCar {
	public int lap;
	public Transform tform;
	public CarPlayer cp;
}
