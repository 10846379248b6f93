/*
 * Holds the data for one cover position: its type, its left and right neighbors, a camera anchor
 * and a highlight particle effect. Awake caches the transform and stops the highlight, so a point
 * starts unlit until SetFreePoint marks it free, raises PointFreeEvent and plays the effect.
 */
using System;
using UnityEngine;

public class CoverPoint : MonoBehaviour {
	public bool IsFreePoint = true;

	public event Action PointFreeEvent;

	public CoverType GetCoverType() {
		return type;
	}

	private void Awake() {
		this.selfTransform = base.transform;
		this.DeactivateHighlight();
	}

	/// <summary>
	/// Subscribers to PointFreeEvent run before the highlight restarts, and IsFreePoint is already
	/// true when they run.
	/// </summary>
	public void SetFreePoint() {
		this.IsFreePoint = true;
		if (this.PointFreeEvent != null) {
			this.PointFreeEvent();
		}
		if (this.HiglightPointSystem) {
			this.HiglightPointSystem.Play(true);
		}
	}

	public void DeactivateHighlight() {
		if (this.HiglightPointSystem) {
			this.HiglightPointSystem.Stop(true);
		}
	}

	public CoverType type;

	public CoverPoint LeftNode;

	public CoverPoint RightNode;

	public bool CanReturnToParentNode;

	[HideInInspector]
	public Transform selfTransform;

	public Transform CameraPointTransform;

	public ParticleSystem HiglightPointSystem;
}
