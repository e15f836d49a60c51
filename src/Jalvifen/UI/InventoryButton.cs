/*
 * Inventory slot button that mirrors the held mechanism. Adding one tints the display, shows its
 * number and direction and sets FillBool. Applying or clearing the inventory empties the display
 * and unsets FillBool. In levels without an inventory it disables itself before subscribing.
 */
using Jalvifen.Framework;
using Prime31.MessageKit;
using UnityEngine;

namespace Jalvifen.UI
{
	public class InventoryButton : MonoBehaviour
	{
		private readonly int FILL_BOOL_PARAMETER = Animator.StringToHash  ("FillBool");
		
		[SerializeField]
		private AttributeInfoDisplay attributeInfoDisplay;

		[SerializeField]
		private Animator animator;

		void Awake ()
		{
			if (!LevelManagment.LevelManager.CurrentLevel.HasInventory)
			{
				gameObject.SetActive (false);
				return;
			}

			MessageKit<NodeMechanismBehaviour>.addObserver (MessageType.AddMechanismToInventory, FillAnimation);
			MessageKit.addObserver (MessageType.ApplyMechanismFromInventory, EmptyAnimation);
			MessageKit.addObserver (MessageType.ClearInventroy, EmptyAnimation);
			// Starts empty.
			EmptyAnimation ();
		}

		void OnDestroy ()
		{
			MessageKit <NodeMechanismBehaviour>.removeObserver (MessageType.AddMechanismToInventory, FillAnimation);
			MessageKit.removeObserver (MessageType.ApplyMechanismFromInventory, EmptyAnimation);
			MessageKit.removeObserver (MessageType.ClearInventroy, EmptyAnimation);
			
		}

		void FillAnimation (NodeMechanismBehaviour nodeMechanismBehaviour)
		{
			// The explicit cast throws if the posted behaviour is not a TransportationMechanism.
			TransportationMechanism transportationMechanism = (TransportationMechanism)nodeMechanismBehaviour;

			attributeInfoDisplay.Colorize (transportationMechanism);
			attributeInfoDisplay.DisplayTranspositionNumber (transportationMechanism);
			// Called without showRealDirection, so the arrow follows only the transposition's
			// sign.
			attributeInfoDisplay.DisplayDirection (transportationMechanism);

			animator.SetBool(FILL_BOOL_PARAMETER, true);
		}

		void EmptyAnimation ()
		{
			attributeInfoDisplay.Clear ();
			animator.SetBool(FILL_BOOL_PARAMETER, false);
		}
	}
}
