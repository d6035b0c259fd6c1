/*
 * Starts a coroutine that, for forceTime seconds, sets a rigidbody's velocity every frame. The new
 * velocity is the velocity it had at the start, plus the normalized forceDirection times
 * forcePower times the curve evaluated at the elapsed time. Any other change to the velocity in
 * between is replaced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ForceArea : MonoBehaviour {

	[Range(0,120)]
	public int forcePower;

	public Vector3 forceDirection;

	public AnimationCurve forceCurve;

	public float forceTime;

	public void AddForceToPlayer(Rigidbody rigid){
		StartCoroutine (StartForce (rigid));
	}

	IEnumerator StartForce(Rigidbody rigid){
		float timer = 0;

		Vector3 startVel = rigid.velocity;
		while (timer < forceTime) {
			float addVelocity = forceCurve.Evaluate (timer) * this.forcePower;

			Vector3 addVector = forceDirection.normalized * addVelocity;

			rigid.velocity = startVel + addVector;

			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
	}
}
