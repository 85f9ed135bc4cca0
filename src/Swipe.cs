/*
 * Stores a start and end position, each with a float time, and has no logic.
 */
using UnityEngine;

public class Swipe {
	public Vector3 start;
	public Vector3 end;
	public float startTime;
	public float endTime;
}
