using UnityEngine;

/// <summary>
/// Handle the animations, movement and time active of these objects.
/// </summary>
[RequireComponent( typeof(MovePosition) )]
public class MinigameTriggerPoints : MonoBehaviour
{
    private MovePosition positionController;
    private SpriteText textLabel;

    private void Awake()
    {
        positionController = transform.GetComponent<MovePosition>();
        // SpriteText may be absent, which is why SetText checks for null. RequireComponent
        // guarantees MovePosition.
        textLabel = transform.GetComponent<SpriteText>();
    }

    /// <summary>
    /// Starts the label movement.
    /// </summary>
    public void StartAnimation()
    {
        positionController.StartMoving();
    }

    /// <summary>
    /// Sets the text for the label.
    /// </summary>
    /// <param name="points">Points.</param>
    public void SetText(int points)
    {
        if(textLabel != null)
        {
            textLabel.Text = string.Empty+points;
        }
    }
}
