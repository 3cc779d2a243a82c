/*
 * Drives a tip panel. Each setter fills in the title text, the description text or the background
 * animation on its assigned component, and logs a warning instead if that component is unassigned.
 * Show and Dismiss bring the panel in and out.
 */
using UnityEngine;

public class GameTip : MonoBehaviour 
{
    // Members
    public MINIGAME_TYPE type;
    public UIPanel m_tipPanel = null;
    public PackedSprite m_background = null;
    public SpriteText m_tipDescription = null;
    public SpriteText m_tipTitle = null;
    public bool genericType;

    #region Unity Methods
    /// <summary>
    /// If no panel was assigned in the inspector, uses the first UIPanel found on this object or
    /// its children.
    /// </summary>
    void Start()
    {
        if (m_tipPanel == null)
        {
            m_tipPanel = transform.GetComponentInChildren<UIPanel>();
        }
    }
    #endregion

    public void SetDescription(string description)
    {
        if (m_tipDescription != null)
        {
            m_tipDescription.Text = description;
        }
        else
        {
            Debug.LogWarning("No tip description SpriteText has been added to " + gameObject.name);
        }
    }

    public void SetTitle(string title)
    {
        if (m_tipTitle != null)
        {
            m_tipTitle.Text = title;
        }
        else
        {
            Debug.LogWarning("No tip title SpriteText has been added to " + gameObject.name);
        }
    }

    public void SetBackgroundFrame(string animName)
    {
        if (m_background != null)
        {
            m_background.PlayAnim(animName);
        }
        else
        {
            Debug.LogWarning("No tip background PackedSprite has been added to " + gameObject.name);
        }
    }

    /// <summary>
    /// There is no null check here, so this relies on the panel being set by the inspector or by
    /// Start.
    /// </summary>
    public void Show()
    {
        m_tipPanel.BringIn();
    }

    public void Dismiss()
    {
        m_tipPanel.Dismiss();
    }
}
