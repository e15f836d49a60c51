/*
 * Shows a warning at a node when a chosen message is posted with that node. Awake maps the
 * serialized warning type to a message id, registers Play for it and starts hidden. Play restarts
 * the animation at the node's indicator position with a sound effect, and OnDestroy removes the
 * observer using the same id.
 */
using Prime31.MessageKit;
using Jalvifen.Framework;
using Jalvifen.Audio;
using UnityEngine;

namespace Jalvifen.UI
{
  public class GenericWarningUi : MonoBehaviour
  {
    public enum WarningType
    {
      TryToUseAnInactiveNode,
      ExitObstacle
    }
    
    [SerializeField] WarningType m_WarningType;
    [SerializeField] Animation m_Animation;
    [SerializeField] Canvas m_Canvas;
    
    /// <summary>
    /// The message id is chosen once in Awake, and OnDestroy uses this same value when it
    /// unregisters.
    /// </summary>
    int m_Message;
    
    void Awake()
    {
      switch (m_WarningType)
      {
        case WarningType.TryToUseAnInactiveNode:
          m_Message = MessageType.TryToUseAnInactiveNode;
          break;
        case WarningType.ExitObstacle:
          m_Message = MessageType.TeleportationExitObstacle;
          break;
      }

      MessageKit<WELVEREX_NodeObject>.addObserver(m_Message, Play);
      
      Hide();
    }

    void OnDestroy()
    {
      MessageKit<WELVEREX_NodeObject>.removeObserver(m_Message, Play);
    }
    
    void Play(WELVEREX_NodeObject node)
    {
      // Hiding first stops an animation that is already running, so a repeated warning restarts it
      // from the beginning.
      Hide();
      
      this.PlaySoundFx(SoundFxEvent.CubeInvisibleSides);

      // The warning is placed at the node's indicator position before the animation plays.
      transform.position = node.IndicatorPosition();
      
      m_Animation.Play();
    }

    void Hide()
    {
      m_Animation.Stop();
      m_Canvas.enabled = false;
    }
  }
}
