/*
 * Declares setting groups nested in the partial PlayerController: one for swimming, with a
 * first-person subgroup, and one for moving-platform support. Each group is marked [Serializable]
 * so Unity can serialize it, and each field has an inline default.
 */
using UnityEngine;
using System;

public partial class PlayerController : MonoBehaviour
{	
	[Serializable]
	public class Swimming
	{				
		public bool allowSwimming = true;
		public bool invertXRotation;
		public bool invertYRotation;
		public float jumpInHeight;
		public float jumpOutHeight;
		public float walkOutHeight;
		public float swimMovementSpeed = 6f;	
		public float accelerationRate = 6f;
		public float decelerationRate = 4f;
		public float swimRotationSpeed = 6f;
		public string[] scriptsToEnableOnEnter;
		public GameObject splashEffect;		
		/// <summary>
		/// The swimming and idle vertical limits are signed ranges with the minimum below the
		/// maximum. The swimming range (-80 to 70) is wider than the idle one (-50 to 40).
		/// </summary>
		public int ySwimmingRotationMaxLimit = 70;		
		public int ySwimmingRotationMinLimit = -80;			
		public int yIdleRotationMaxLimit = 40;		
		public int yIdleRotationMinLimit = -50;
		/// <summary>
		/// The default points straight up with a length of 0.2.
		/// </summary>
		public Vector3 idleFloatingDirection = new Vector3(0f, 0.2f, 0f);				
		public float angleNeededToJumpOut = 39f;
		public bool allowColliderRotationByUsingRigidbody = true;
		/// <summary>
		/// Nested objects are created inline, so they exist even before any serialized values are
		/// assigned.
		/// </summary>
		public FirstPerson firstPerson = new FirstPerson();
		/// <summary>
		/// This array starts with one entry, unlike scriptsToEnableOnEnter, which has no
		/// initializer.
		/// </summary>
		public string[] scriptsToDisableOnEnter = {"LedgeClimbController"};

		[Serializable]
		public class FirstPerson
		{
			public float cameraAngleOffset;
			public bool allowMovement = true;
			public bool allowShiftingWithJoystick = true;
			public float joystickMovementSpeed = 4f;
			public float joystickDecelerationSpeed = 3f;

			public RotationLimitsIfMovementIsNotAllowed rotationLimitsIfMovementIsNotAllowed = new RotationLimitsIfMovementIsNotAllowed();

			[Serializable]
			public class RotationLimitsIfMovementIsNotAllowed
			{
				/// <summary>
				/// By default the range is symmetric, -68 to 68, on both axes.
				/// </summary>
				public int yMinLimit = -68;
				public int yMaxLimit = 68;
				public int xMinLimit = -68;
				public int xMaxLimit = 68;
			}
		}
	}

	[Serializable]
	public class MovingPlatforms
	{
		public bool allowMovingPlatformSupport = true;
		public string movingPlatformTag = "Platform";
	}
}
