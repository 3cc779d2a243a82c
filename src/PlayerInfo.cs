/*
 * One leaderboard row. SetInfo fills in the name, score and rank. Update then polls
 * GameData.getThumbnail every frame until a texture is returned, and after that it stops polling.
 */
using UnityEngine;
using System;

public class PlayerInfo : MonoBehaviour
{
    private string m_nId;

    private int m_nPosition;

    private String m_sName;

    public SpriteText m_PlayerName;

    public SpriteText m_PlayerScore;

    public SpriteText m_PlayerPosition;

    public PackedSprite m_PlayerPositionImage;

    public PackedSprite m_PlayerThumbnail;

    private bool m_bThumbnailSet = false;

    public void SetInfo (string id, int position, string name, int score)
    {
        m_nId = id;
        m_PlayerName.Text = name;
        // "#,##0" groups thousands, so 1234567 is shown as 1,234,567, using the current culture's
        // separators.
        m_PlayerScore.Text = score.ToString ("#,##0");
        m_nPosition = position;

        // Positions 1 to 3 show a frame from the rank image at index position minus one (position
        // 2 uses frame 1). Higher positions show text such as "#5".
        if (position < 4) {
            m_PlayerPosition.Hide (true);
            m_PlayerPositionImage.Hide (false);
            m_PlayerPositionImage.SetFrame (0, m_nPosition - 1);
        } else {
            m_PlayerPosition.Hide (false);
            m_PlayerPosition.Text = "#" + m_nPosition;
            m_PlayerPositionImage.Hide (true);
        }
    }

    void Update ()
    {
        if (!m_bThumbnailSet) {
            Texture thumb = GameData.getThumbnail (m_nId);
            if (thumb != null) {
                // Only 50×50 textures are applied. Any returned texture still sets the flag, so a
                // texture of another size ends polling and no thumbnail is shown.
                if (thumb.width == 50 && thumb.height == 50) {
                    m_PlayerThumbnail.SetUVs (new Rect (0.0f, 0.0f, 1.0f, 1.0f));
                    m_PlayerThumbnail.SetTexture ((Texture2D)thumb);
                }
                m_bThumbnailSet = true;
            }
        }    
    }
}
