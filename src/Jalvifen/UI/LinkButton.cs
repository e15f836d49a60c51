/*
 * Opens the URL that the serialized link type returns, in response to a click.
 */
using Jalvifen.Framework;
using Jalvifen.Settings;
using UnityEngine;

namespace Jalvifen.UI
{
  public class LinkButton : ButtonManager
  {
    [SerializeField]
    LinkType m_LinkType;
    
    /// <summary>
    /// Awake does nothing beyond the base class.
    /// </summary>
    protected override void Awake() => base.Awake();

    protected override void OnClick()
    {
      Application.OpenURL(m_LinkType.GetLink());
    }
  }
}
