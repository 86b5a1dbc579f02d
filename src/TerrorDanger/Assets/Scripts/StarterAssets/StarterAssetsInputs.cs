/*
 * Stores the latest player input, received from Input System messages named after each action, in
 * public fields that other scripts poll. Vector values stay until the next message arrives. The
 * button flags are cleared at the end of every frame by a coroutine that restarts itself, so a
 * press reads true only during the frame it arrives in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

namespace StarterAssets
{
	public class StarterAssetsInputs : MonoBehaviour
	{
		/// <summary>
		/// Holds the first instance to wake; later ones don't replace it.
		/// </summary>
		public static StarterAssetsInputs Player1; //LO LEEN TODOS

		[Header("Character Input Values")]
		public Vector2 move;
		public Vector2 look;
		/// <summary>
		/// Pointer position as reported by the MoveMouse action, not a delta.
		/// </summary>
		public Vector2 mousePosition; //LO LEEN TODOS
		[Space]
		public bool shoot;
		public bool throws;
		public bool use;
		[Space]
		public bool pause;
		public bool info;
		[Space]
		public bool jump; //SOLO EL FPS
		public bool sprint; //SOLO EL FPS		
		public bool crouch; //SOLO EL FPS
		[Space]
		public Vector2 switche; //SOLO EL FPS

		[Header("Movement Settings")]
		public bool analogMovement;

		/// <summary>
		/// Each OnX method is reached by message name, so renaming an action or method breaks that
		/// input without an error.
		/// </summary>
		public void OnMove(InputValue value)
		{
			MoveInput(value.Get<Vector2>());
		}

		public void OnLook(InputValue value)
		{
			LookInput(value.Get<Vector2>());
		}

		public void OnMoveMouse(InputValue value)
		{
			MousePosition(value.Get<Vector2>());
		}

		public void OnShoot(InputValue value)
		{
			ShootInput(value.isPressed);
		}

		public void OnUse(InputValue value)
		{
			UseInput(value.isPressed);
		}

		public void OnThrow(InputValue value)
		{
			ThrowInput(value.isPressed);
		}

		public void OnPause(InputValue value)
		{
			PauseInput(value.isPressed);
		}

		public void OnInfo(InputValue value)
		{
			InfoInput(value.isPressed);
		}

		public void OnJump(InputValue value)
		{
			JumpInput(value.isPressed);
		}

		public void OnSprint(InputValue value)
		{
			SprintInput(value.isPressed);
		}

		public void OnCrouch(InputValue value)
		{
			CrouchInput(value.isPressed);
		}

		public void OnSwitchWeapon(InputValue value)
        {
			SwitchInput(value.Get<Vector2>());
        }

		public void Awake()
        {
			// Unity's null check lets a newly woken instance take over once the previous Player1
			// is destroyed.
			if (!Player1)
				Player1 = this;
        }

		void Start()
		{
			StartCoroutine(EndFrame());
		}

		//PROPIOS
		IEnumerator EndFrame()
		{
			// move, look, mousePosition and switche are left as they are, since they are
			// continuous values.
			yield return new WaitForEndOfFrame();
			shoot = false;
			use = false;
			throws = false;
			pause = false;
			info = false;
			jump = false;
			crouch = false;
			sprint = false;

			// Restarting a fresh coroutine takes the place of a loop and keeps clearing for the
			// object's lifetime.
			StartCoroutine(EndFrame());
		}

		/// <summary>
		/// Being public, these setters let other code inject input the same way the message
		/// handlers do.
		/// </summary>
		public void MoveInput(Vector2 newMoveDirection)
		{
			move = newMoveDirection;
		}

		public void MousePosition(Vector2 position)
		{
			mousePosition = position;
		}

		public void LookInput(Vector2 newLookDirection)
		{
			look = newLookDirection;
		}

		public void ShootInput(bool newShootState)
		{
			shoot = newShootState;
		}

		public void UseInput(bool newUseState)
		{
			use = newUseState;
		}

		public void ThrowInput(bool newThrowState)
		{
			throws = newThrowState;
		}

		public void PauseInput(bool newPauseState)
		{
			pause = newPauseState;
		}

		public void InfoInput(bool newInfoState)
		{
			info = newInfoState;
		}

		public void JumpInput(bool newJumpState)
		{
			jump = newJumpState;
		}

		public void SprintInput(bool newSprintState)
		{
			sprint = newSprintState;
		}

		public void CrouchInput(bool newCrouchState)
		{
			crouch = newCrouchState;
		}

		public void SwitchInput(Vector2 newSwitchDirection)
		{
			switche = newSwitchDirection;
		}
	}
}
