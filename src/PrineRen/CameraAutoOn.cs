/*
 * Runs on the bullet camera. On wake it drops the time scale to MinimumTimeScale and shows the
 * camera, then each frame raises the scale by the fixed step until it reaches 1, spinning the
 * camera faster the slower time runs. Any trigger contact ends the effect: it restores normal
 * time, hides the camera, clears BulletSearcher.SpawnedBulletCamera so another can spawn, and
 * removes this component.
 */
using System.Linq;
using BepInEx;
using UnityEngine;
using FistVR;
using Valve.VR;


namespace PrineRen
{
	public class CameraAutoOn : MonoBehaviour
	{
		public GameObject CameraGameObject;
		public float MinimumTimeScale;
		public RotateOverTime RotateOverTimeComponent;
		private Vector3 _lastBulletPosition;
		private float _currentTimeScale;
		private float _speed;
		
		private static readonly float s_fixedDeltaTime = -1f;

		static CameraAutoOn()
		{
			// Captured once, when the class is first used, so ChangeTimeScale scales every physics
			// step from the unslowed value instead of compounding earlier slowdowns.
			s_fixedDeltaTime = Time.fixedDeltaTime;
		}

		public void Awake()
		{
			ChangeTimeScale(MinimumTimeScale);
			CameraGameObject.SetActive(true);
		}
		
		private void OnTriggerEnter(Collider other)
		{
			ResetAndDestroy();
		}

		private void OnTriggerExit(Collider other)
		{
			ResetAndDestroy();
		}

		private void OnTriggerStay(Collider other)
		{
			ResetAndDestroy();
		}
		public void ResetAndDestroy()
		{
			CameraGameObject.SetActive(false);
			ChangeTimeScale(1);
			BulletSearcher.SpawnedBulletCamera = null;
			Destroy(this);
		}

		public float Speed()
		{
			// calculate the speed from last frame
			var position = transform.position;
			_speed = Vector3.Magnitude(position - _lastBulletPosition) / Time.fixedDeltaTime;
			_lastBulletPosition = position;
			return _speed;
		}
		
		public void Update()
		{
			_currentTimeScale = MinimumTimeScale = MinimumTimeScale + Time.fixedDeltaTime;
			if (_currentTimeScale > 1)
			{
				_currentTimeScale = MinimumTimeScale = 1;
			}
			
			RotateOverTimeComponent.angularVelocity.y = 1f / MinimumTimeScale * (1 - _currentTimeScale);
			ChangeTimeScale(_currentTimeScale);
		}

		public void OnDestroy()
		{
			CameraGameObject.SetActive(false);
			ChangeTimeScale(1);
			BulletSearcher.SpawnedBulletCamera = null;
		}

		private void ChangeTimeScale(float scale)
		{
			Time.timeScale = Mathf.Clamp(scale, MinimumTimeScale, 1f);
			Time.fixedDeltaTime = Time.timeScale * s_fixedDeltaTime;
			_currentTimeScale = scale;
		}
	}
}
