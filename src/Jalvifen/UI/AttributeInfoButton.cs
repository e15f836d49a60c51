/*
 * Press-and-hold control for the attribute info panel: pointer down sets the animator's
 * PressedBool and shows the panel, and both pointer up and the pointer leaving the button clear it
 * and hide the panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Jalvifen.UI
{
	public class AttributeInfoButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
	{
		private readonly int PRESSED_BOOL_ANIM_ID = Animator.StringToHash("PressedBool");
		
		[SerializeField]
		private AttributeInfoPanel panel;
		
		[SerializeField]
		private Animator animator;
		
		public void OnPointerDown (PointerEventData pointerEventData)
		{
			Pressed ();
		}

		/// <summary>
		/// Exit releases too, so dragging off the button closes the panel even though no pointer up
		/// reaches this object.
		/// </summary>
		public void OnPointerExit (PointerEventData pointerEventData)
		{
			Released ();
		}

		public void OnPointerUp (PointerEventData pointerEventData)
		{
			Released ();
		}

		private void Pressed ()
		{
			animator.SetBool (PRESSED_BOOL_ANIM_ID, true);
			panel.Show ();
		}

		private void Released ()
		{
			animator.SetBool (PRESSED_BOOL_ANIM_ID, false);
			panel.Hide ();
			
		}
	}
}
