/*
 * Slides the object from its start position along its right axis, flattened to the horizontal
 * plane, at _moveSpeed units per second.
 */
using UnityEngine;


public class LightCookie : MonoBehaviour {
	public float _coockieScale = 618;
	public float _moveSpeed = 10;
	private Transform _myTransform;
	private Vector3 _moveDirection;
	private Vector3 _origion;
	private float _moveDistance;
	

	void Awake () {
		_myTransform = transform;
		_origion = _myTransform.position;
		_moveDirection = _myTransform.right;
		_moveDirection.y = 0;
		_moveDirection.Normalize();
		_moveDistance = 0;
	}

	void LateUpdate () {
		_myTransform.position = _origion + _moveDirection * _moveDistance;
		_moveDistance += _moveSpeed * Time.deltaTime;
		// The distance wraps after _coockieScale units, so the motion loops. Subtracting rather
		// than zeroing keeps any overshoot: 620 becomes 2.
		if (_moveDistance > _coockieScale) {
			_moveDistance -= _coockieScale;
		}
	}
}
