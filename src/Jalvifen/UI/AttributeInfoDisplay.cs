/*
 * Renders one mechanism's transposition on a canvas widget: a whole number in the main text or a
 * quarter fraction in a separate pivot, an arrow turned by movement axis and sign, and a disc and
 * arrow tinted with the mechanism's colour. Clear hides the arrow and fraction and empties the
 * main text, which is why AttributeInfoItem.Init clears before it displays.
 */
using Jalvifen.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvifen.UI
{

	// Shows infotmation for mechanisms on the canvas
	public class AttributeInfoDisplay : MonoBehaviour
	{


		[SerializeField]
		private Text mainText;

		[SerializeField]
		private GameObject fractionPivot;

		[SerializeField]
		private Text numeratorText;

		[SerializeField]
		private Text denominatorText;

		[SerializeField]
		private GameObject arrowPivot;

		[SerializeField]
		private Image discImage;

		[SerializeField]
		private Image arrawImage;
		
		// Show the number of the mechanisim

		public void DisplayTranspositionNumber (TransportationMechanism mechanism)
		{
			float absTransposition = Mathf.Abs (mechanism.transposition);

			// Fractional part of the magnitude; anything under 0.001 counts as whole, so 3.0004
			// prints as "3". In the fraction branch only the fraction texts are written, and the
			// main text keeps what it held.
			float floatPart = absTransposition % 1.0f;
			if (floatPart < 0.001f) {
				mainText.text = string.Format ("{0:0}", absTransposition);
			}
			else
			{
				// Fractions are bucketed: below 0.26 shows 1/4, below 0.51 shows 1/2, anything
				// higher 3/4; e.g. 2.5 gives 0.5 and shows 1/2, 0.7 shows 3/4.
				if (floatPart < 0.26f) {
					numeratorText.text = "1";
					denominatorText.text = "4";
				}
				else if (floatPart < 0.51f) {
					numeratorText.text = "1";
					denominatorText.text = "2";
				}
				else {
					numeratorText.text = "3";
					denominatorText.text = "4";
				}
				fractionPivot.SetActive (true);
			}
		}
		
		// Show the direction of the mechanisim

		public void DisplayDirection (TransportationMechanism mechanism, bool showRealDirection = false)
		{
			TRANSPOSE_DIRECTION transportMechanismDirection = mechanism.direction;

			// Only the sign is kept: -1 for negative, +1 for positive and also for zero, as
			// Mathf.Sign returns 1 for 0.
			float transpositionNumber = Mathf.Sign (mechanism.transposition);

			// For the real direction, a mechanism that sits on a node away from its original
			// location has its sign flipped, so the arrow points the other way.
			if (showRealDirection && mechanism.node != null && !mechanism.IsOriginalLocation) {
				transpositionNumber *= -1;
			}

			// Each axis maps to a Z rotation pair 180 degrees apart, e.g. HORIZONTAL_X gives 120
			// for a positive sign and 300 for a negative one. Any other value leaves the previous
			// rotation but still activates the arrow.
			switch (transportMechanismDirection) {
			case TRANSPOSE_DIRECTION.HORIZONTAL_X:
				arrowPivot.transform.rotation = Quaternion.Euler (Vector3.forward * (transpositionNumber > 0 ? 120 : 300));
				break;
			case TRANSPOSE_DIRECTION.HORIZONTAL_Z:
				arrowPivot.transform.rotation = Quaternion.Euler (Vector3.forward * ((transpositionNumber > 0) ? 240 : 60));
				break;
			case TRANSPOSE_DIRECTION.VERTICAL:
				arrowPivot.transform.rotation = Quaternion.Euler (Vector3.forward * (transpositionNumber > 0 ? 0 : 180));
				break;
			}

			arrowPivot.SetActive (true);
		}

		//Clears the mechanisim (removes number and direction)

		public void Clear ()
		{
			arrowPivot.SetActive (false);
			fractionPivot.SetActive (false);
			mainText.text = string.Empty;
		}

		public void Show ()
		{
			gameObject.SetActive (true);
		}

		public void Hide ()
		{
			gameObject.SetActive (false);
			
		}

		public void Colorize (TransportationMechanism mechanism)
		{
			// Alpha is forced to 1 so both images are opaque whatever alpha the mechanism colour
			// has.
			discImage.color = new Color (mechanism.color.r, mechanism.color.g, mechanism.color.b, 1.0f);
			arrawImage.color = new Color (mechanism.color.r, mechanism.color.g, mechanism.color.b, 1.0f);
		}
	}
}
