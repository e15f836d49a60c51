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

			MessageKit<NodeMechanismBehaviour>.addObserver (MessageId.MECHANISM_PICKED_UP, FillAnimation);
			MessageKit.addObserver (MessageId.MECHANISM_PLACED, EmptyAnimation);
			MessageKit.addObserver (MessageId.PIECE_EXTRACTED_FROM_INVENTORY, EmptyAnimation);
			EmptyAnimation ();
		}

		void OnDestroy ()
		{
			MessageKit <NodeMechanismBehaviour>.removeObserver (MessageId.MECHANISM_PICKED_UP, FillAnimation);
			MessageKit.removeObserver (MessageId.MECHANISM_PLACED, EmptyAnimation);
			MessageKit.removeObserver (MessageId.PIECE_EXTRACTED_FROM_INVENTORY, EmptyAnimation);
			
		}

		void FillAnimation (NodeMechanismBehaviour nodeMechanismBehaviour)
		{
			TransportationMechanism transportationMechanism = (TransportationMechanism)nodeMechanismBehaviour;

			attributeInfoDisplay.Colorize (transportationMechanism);
			attributeInfoDisplay.DisplayTranspositionNumber (transportationMechanism);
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
