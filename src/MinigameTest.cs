/*
 * Holds one wall, one passing and one shooting challenge, and m_test_type selects which of them
 * CurrentTest returns. OnDrawGizmos forwards to all three regardless of the selected type.
 */
using UnityEngine;

/// <summary>
/// MinigameTest - Test throughout each kind of test/minigame available in a game
/// </summary>
[System.Serializable]
public class MinigameTest
{
    public MINIGAME_TYPE m_test_type;

    public MinigameWall m_test_wall = new MinigameWall();
    public MinigamePassing m_test_passing = new MinigamePassing();
    public MinigameShooting m_test_shooting = new MinigameShooting();

    public MinigameChallenge CurrentTest
    {
        get
        {
            switch (m_test_type)
            {
                case MINIGAME_TYPE.WALL:
                    return m_test_wall;

                case MINIGAME_TYPE.PASSING:
                    return m_test_passing;

                case MINIGAME_TYPE.SHOOTING:
                    return m_test_shooting;

                // Any other type value falls back to the wall challenge, so a type without its own
                // case still gets a challenge.
                default:
                    return m_test_wall;
            }
        }
    }

    public void OnDrawGizmos(Minigame minigame)
    {
        m_test_wall.OnDrawGizmos(minigame);
        m_test_passing.OnDrawGizmos(minigame);
        m_test_shooting.OnDrawGizmos(minigame);
    }
}
