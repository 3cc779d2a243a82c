/*
 * Shows a popup after the player passes a friend on the leaderboard, offered only while
 * `GameData.BeatFriend` is set. Init fills the two player views from neighbouring leaderboard
 * entries and slides them in from opposite directions, and Reset slides them back out. Post shares
 * a message to Facebook and reports the result in an info view.
 */
using UnityEngine;

public class BeatenFriendPopup : ScreenPopup
{
    [SerializeField]
    private FacebookPlayerView _playerView;
    [SerializeField]
    private FacebookPlayerView _friendView;
    [SerializeField]
    private SpriteText _message;

    public override bool CanShow {
        get { return GameData.BeatFriend; }
    }

    protected override void Init()
    {
        int pos = GameData.m_CurrentPosition;

        // The entry at pos - 1 goes to the player view as rank pos and the next one to the friend
        // view as rank pos + 1; with pos 3, entries 2 and 3 show as ranks 3 and 4, so pos must be
        // at least 1 and below the leaderboard count.
        GameData.LeaderInfo leader = GameData.m_Leaders[pos - 1];
        GameData.LeaderInfo friend = GameData.m_Leaders[pos];

        SetupPlayers(
            new FacebookPlayer(leader.m_Id, leader.m_Name, (int)leader.m_Score, pos),
            new FacebookPlayer(friend.m_Id, friend.m_Name, (int)friend.m_Score, pos + 1)
            );

        BringInPanels(.5f);
    }
    
    protected override void Reset()
    {
        DismissPanels(.5f);
    }
    
    private void SetupPlayers(FacebookPlayer player, FacebookPlayer friend)
    {
        _playerView.Setup(player);
        _friendView.Setup(friend);
        SetMessage(friend.Name);
    }
    
    private void BringInPanels(float delay)
    {
        _playerView.AnimateUp(delay);
        // The two views move in opposite directions, and DismissPanels reverses each one.
        _friendView.AnimateDown(delay);
    }
    
    private void DismissPanels(float delay)
    {
        // A missing or destroyed view tests false in Unity, so Reset skips that view instead of
        // animating it.
        if (_playerView)
            _playerView.AnimateDown(delay);

        if (_friendView)
            _friendView.AnimateUp(delay);
    }
    
    private void SetMessage(string friendName)
    {
        _message.Text = "You just beat " + friendName;
    }

    protected override void Post()
    {
        Facebook.instance.postMessageWithLinkAndLinkToImage(
            GameData.m_PlayerName + " has just outscored one of their friends in I AM PLAYR. Can you beat them?",
            "http://www.facebook.com/appcenter/iamplayr",
            "Friend beaten",
            "https://images.example/mobile/resources/images/soccerplayr.png",
            "I AM PLAYR",
            DidSucceedPosting
            );
        
        PlayerManager.SendFeedback("Hit Share leaderboard Jump", string.Empty, string.Empty);
    }
    
    protected override void DidSucceedPosting(string error, object result)
    {
        base.DidSucceedPosting(error, result);

        // handle the error and result here
        if (error != null) {
            GameData.GUIManager.ShowInfoView("FACEBOOK POST", "Failed posting to Facebook", null, "CLOSE");

        } else {
            GameData.GUIManager.ShowInfoView("FACEBOOK POST", "You have posted to Facebook succesfully", null, "CLOSE");
        }
    }
}
