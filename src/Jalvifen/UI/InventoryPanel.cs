/*
 * Text panel for the inventory. Adding a mechanism shows a cube in its colour with its raw
 * transposition value, and applying it resets to a placeholder. Show and Hide drive ShowBool;
 * Awake leaves it hidden and empty.
 */
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvifen.UI
{
	public class InventoryPanel : MonoBehaviour
	{
		private readonly int SHOW_BOOL_ANIM_PARAM = Animator.StringToHash ("ShowBool");

		/// <summary>
		/// Last mechanism added; it is read only inside SetAttribute and stays set after
		/// UnsetAttribute.
		/// </summary>
		private TransportationMechanism transportationMechanism;

		[SerializeField]
		private Text infoText;

		[SerializeField]
		private Image cubeImage;
		
		[SerializeField]
		private Animator animator;

		// Use this for initialization
		void Awake ()
		{
			MessageKit <NodeMechanismBehaviour>.addObserver (MessageType.AddMechanismToInventory, SetAttribute);
			MessageKit.addObserver (MessageType.ApplyMechanismFromInventory, UnsetAttribute);
			UnsetAttribute ();
			Hide ();
		}

		void OnDestroy ()
		{
			MessageKit <NodeMechanismBehaviour>.removeObserver (MessageType.AddMechanismToInventory, SetAttribute);
			MessageKit.removeObserver (MessageType.ApplyMechanismFromInventory, UnsetAttribute);
		}

		private void SetAttribute (NodeMechanismBehaviour nodeMechanismBehaviour)
		{
			transportationMechanism = (TransportationMechanism)nodeMechanismBehaviour;

			cubeImage.enabled = true;

			// The cube image keeps its own alpha.
			cubeImage.color = new Color (transportationMechanism.color.r, transportationMechanism.color.g, transportationMechanism.color.b,cubeImage.color.a);
			// Unlike AttributeInfoDisplay, the value is shown as float ToString gives it, sign and
			// decimals included, e.g. -1.5.
			infoText.text = transportationMechanism.transposition.ToString ();
		}

		private void UnsetAttribute ()
		{
			cubeImage.enabled = false;
			infoText.text = "~ no attribute ~";
		}

		public void Show ()
		{
			animator.SetBool (SHOW_BOOL_ANIM_PARAM, true);
		}

		public void Hide ()
		{
			animator.SetBool (SHOW_BOOL_ANIM_PARAM, false);

		}
	}
}
