/*
 * Plays a collision effect wherever a transportation mechanism collision is posted: each message
 * moves the effect transform to the point, turns it to match the movement axis and fires the
 * configured animator trigger.
 */
using Prime31.MessageKit;
using UnityEngine;

namespace Jalvifen.UI
{
	public class CollisionUI : MonoBehaviour
	{
		[SerializeField]
		private Animator m_animator = null;
		
		[SerializeField]
		private string m_animatorTriggerParamName;

		[SerializeField]
		private Transform m_transform = null;

		private int m_animatorTriggerParamHash;

		private void Awake()
		{
			MessageKit<Vector3, TRANSPOSE_DIRECTION>.addObserver(MessageType.TranspotationMechanismCollision, onCollision);
			// The trigger name is hashed once here, so changing m_animatorTriggerParamName after
			// Awake has no effect.
			m_animatorTriggerParamHash = Animator.StringToHash(m_animatorTriggerParamName);
		}

		private void OnDestroy()
		{
			MessageKit<Vector3, TRANSPOSE_DIRECTION>.removeObserver(MessageType.TranspotationMechanismCollision, onCollision);
		}

		private void onCollision(Vector3 point, TRANSPOSE_DIRECTION direction)
		{
			m_transform.position = point;

			switch (direction)
			{
				case TRANSPOSE_DIRECTION.VERTICAL: m_transform.rotation = Quaternion.Euler(90, 0, 0); break;
				case TRANSPOSE_DIRECTION.HORIZONTAL_X: m_transform.rotation = Quaternion.Euler(180, 90, 0); break;
				case TRANSPOSE_DIRECTION.HORIZONTAL_Z: m_transform.rotation = Quaternion.Euler(180, 0, 0); break;
			}

			m_animator.SetTrigger(m_animatorTriggerParamHash);
		}
	}
}
