/*
 * Holds the title and body of one tutorial page, as entered in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class TutorialData
{
    [SerializeField] private string _title = string.Empty;
    [SerializeField] private string _content = string.Empty;

    public string Title { get { return _title; } }
    public string Content { get { return _content; } }
}
