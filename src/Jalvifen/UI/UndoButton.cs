/*
 * Undo control fired by click or the Z key. It posts UndoEvent only when an undo exists and
 * neither the player nor a mechanism is moving, and the ShowBool animation mirrors that condition
 * every frame.
 */
using Jalvifen.Framework;
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Jalvifen.UI
{
	public class UndoButton : ButtonManager
	{
		private readonly int SHOW_BOOL_ANIM_ID = Animator.StringToHash ("ShowBool");

		[SerializeField]
		private Animator animator;
		
		private bool m_CanInteract;

		private bool m_HasUndoAction;

		private bool active { get { return m_CanInteract && m_HasUndoAction; } }

		protected override void Awake ()
		{
			base.Awake ();
			// Starts without an undo until SolutionRecorder reports one.
			OnUndoExists (false);
			SolutionRecorder.onUndoExistsChanged += OnUndoExists;
		}

		void Update ()
		{
			if (Input.GetKeyDown (KeyCode.Z))
			{
				// The key is checked before m_CanInteract is recomputed, so a Z press uses the
				// previous frame's state.
				UndoAction ();
			}
			
			m_CanInteract = m_HasUndoAction && !PlayerAgent.IsMoving && !TransportationMechanism.isInProgress;
			UpdateUi ();
		}
		
		void OnDestroy ()
		{
			SolutionRecorder.onUndoExistsChanged -= OnUndoExists;
		}

		void OnUndoExists (bool value)
		{
			m_HasUndoAction = value;
		}

		private void UpdateUi ()
		{
			animator.SetBool (SHOW_BOOL_ANIM_ID, active);
		}
		
		private void UndoAction ()
		{
			if (!active)
			{
				return;
			}

			MessageKit.post(MessageType.UndoEvent);
		}

		protected override void OnClick()
		{
			UndoAction ();
		}
	}
}
