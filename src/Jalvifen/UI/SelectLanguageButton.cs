/*
 * Stores the serialized language in the player preferences when clicked, then runs an optional
 * callback.
 */
using System;
using Jalvifen.Framework;
using UnityEngine;

namespace Jalvifen.UI
{
  public class SelectLanguageButton : ButtonManager
  {
    [SerializeField] SystemLanguage m_SystemLanguage;
    
    Action m_OnSelectLanguage;
    
    /// <summary>
    /// Returns this so the call can be chained. The callback runs after the language has been
    /// stored.
    /// </summary>
    public SelectLanguageButton Init(Action onSelectLanguage)
    {
      m_OnSelectLanguage = onSelectLanguage;
      return this;
    }

    protected override void OnClick()
    {
      PlayerPrefsManager.Language = m_SystemLanguage;
      m_OnSelectLanguage?.Invoke();
    }
  }
}
