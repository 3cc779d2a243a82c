/*
 * Displays one FacebookPlayer as a leaderboard row. Setup stores the player and refreshes the
 * name, formatted score, rank and thumbnail. Positions 1–3 show a medal image frame instead of a
 * number; other positions show the number with the image hidden. AnimateUp and AnimateDown move
 * the row vertically by _moveByAmount over one second after the given delay.
 */
using UnityEngine;

public class FacebookPlayerView : MonoBehaviour {

    [SerializeField] SpriteText _name = null;
    [SerializeField] SpriteText _score = null;
    [SerializeField] SpriteText _position = null;
    [SerializeField] PackedSprite _thumbnail = null;
    [SerializeField] PackedSprite _positionImage = null;

    [SerializeField] int _moveByAmount = 4;

    FacebookPlayer playerInfo = null;

	public bool IsTop3{
		// False while no player is set; otherwise positions 1, 2 and 3.
		get{ return (playerInfo != null) ? playerInfo.Position < 4 : false;}
	}

    public void Setup(FacebookPlayer player){
        playerInfo = player;
        UpdateValues();
    }

    public void UpdateValues(){

        // Nothing is refreshed until Setup has supplied a player.
        if(playerInfo == null)
            return;

        SetText();
        SetImagePosition();
        SetThumbnail();
    }

    void SetText(){
        _name.Text = playerInfo.Name;
        _score.Text = playerInfo.Score.ToString("#,##0");
        _position.Text = (!IsTop3) ? "" + playerInfo.Position : string.Empty;
    }

    void SetImagePosition(){

        if(IsTop3){
            // Frame index is position minus one, so first place uses frame 0.
            _positionImage.SetFrame(0, playerInfo.Position-1);
        }

        _positionImage.transform.renderer.enabled = IsTop3;
    }

    void SetThumbnail()
    {
        Texture tmpThumb = GameData.getThumbnail(playerInfo.PlayerId);
        
        // The thumbnail is replaced only by an existing 50×50 texture; otherwise the current
        // sprite is kept.
        if(tmpThumb != null && tmpThumb.width == 50 && tmpThumb.height == 50)
        {
            _thumbnail.SetUVs(new Rect(0f, 0f, 1f, 1f));
            _thumbnail.SetTexture(tmpThumb as Texture2D);
        }
    }

    public void AnimateUp(float delay)
    {
        iTween.MoveBy(this.gameObject, iTween.Hash("amount", new Vector3(0f, _moveByAmount, 0f), "time", 1.0f, "delay", delay));
    }
     
    public void AnimateDown(float delay)
    {
        iTween.MoveBy(this.gameObject, iTween.Hash("amount", new Vector3(0f, -_moveByAmount, 0f), "time", 1.0f, "delay", delay));
    }
}
