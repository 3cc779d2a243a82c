/*
 * Shows the Facebook leaderboard in the clubhouse and records the local player's rank.
 * FillLeaderBoard walks GameData's leader list and stores the player's 1-based position. In the
 * clubhouse it also instantiates one list item per leader and adds it to the scroll list and to a
 * local list. A coroutine then downloads that leader's profile picture, caches it as a thumbnail
 * and tells the item to show it. Start decides whether the view is shown at all, and the first
 * time it puts a one-off intro notification in front.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardView : View {

    [SerializeField]
    private UIButton achievementsButton;
    [SerializeField]
    private CharacterNotificationView leaderboardIntroView;

    [SerializeField]
    private GameObject m_PrefabLeaderBoardItem;
    [SerializeField]
    private UIScrollList m_HighScoreList;

    private List<HighScoreListItem> m_highScoresItems = new List<HighScoreListItem>();
    /// <summary>
    /// Finds the item whose Id matches the logged-in Facebook user by a linear search, or returns
    /// null when that user has no row yet.
    /// </summary>
    private HighScoreListItem CurrentPlayerHighScoreItem
    {
        get
        {
            foreach(HighScoreListItem item in m_highScoresItems)
            {
                if(item.Id == GameData.facebook_userID)
                    return item;
            }
            return null;
            
        }
    }
    private void Start()
    {
        if( GameData.SelectedGameLocation == GameData.GAME_LOCATION.ClubHouse )
        {
            // The PlayerPrefs key makes the intro appear only once per install. The leaderboard
            // stays hidden until the intro's bring-in transition ends, and then the delegate shows
            // it.
            if(!PlayerPrefs.HasKey("leaderboardIntroView"))
            {
                DisplayView(false);
                leaderboardIntroView.Init("Leaderboard", string.Empty,
                                  "Leaderboard score is all your mini-game high scores added together");            
                leaderboardIntroView.DisplayView(true);
                PlayerPrefs.SetInt("leaderboardIntroView", 1);
                leaderboardIntroView.Panel.GetTransition(UIPanelManager.SHOW_MODE.BRING_IN_FROM_RIGHT).AddTransitionEndDelegate( (t) => DisplayView(true));
            }
            else
                DisplayView(true);
            
            achievementsButton.gameObject.SetActiveRecursively(false);
        }
        else
            DisplayView(false);
    }
    
    private void HandleAchievementsButtonPressed(ref POINTER_INFO ptr)
    {
        if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            if(Social.localUser.authenticated)
                Social.ShowAchievementsUI();
            else
                GameCenterManager.AuthenciateUser();
        }
    }
    public void FillLeaderBoard()
    {
        // Clearing first stops repeated calls from stacking duplicate rows.
        if(m_HighScoreList.Count != 0)
        {
            m_HighScoreList.ClearList(true);
        }
        
        for(int i = 0, count = GameData.m_Leaders.Count; i < count; i++)
        {
            GameData.LeaderInfo leader = GameData.m_Leaders[i];
            // Ranks are stored 1-based, so the leader at index 0 is saved as position 1.
            if(leader.m_Id.Equals(GameData.facebook_userID))
            {
                GameData.SetPosition(i + 1);
            }
            // Outside the clubhouse only the player's position is recorded and no rows are built.
            if( GameData.SelectedGameLocation == GameData.GAME_LOCATION.ClubHouse)
            {
                FetchAndAdd(i, leader);
            }
        }
    }
    
    
     private void FetchAndAdd(int i, GameData.LeaderInfo leaderInfo)
    {
        
        leaderInfo.m_GameObject = (GameObject)Instantiate(m_PrefabLeaderBoardItem);
        HighScoreListItem newItem = leaderInfo.m_GameObject.GetComponent<HighScoreListItem>();
        if( newItem)
        {
            newItem.PlayerName = leaderInfo.m_Name;
            newItem.Score = leaderInfo.m_Score;
            newItem.Id = leaderInfo.m_Id;
            // Unlike the stored rank, the item receives the 0-based index, so the top leader gets
            // Position 0.
            newItem.Position = i;
            
            m_HighScoreList.AddItem(leaderInfo.m_GameObject);
            m_highScoresItems.Add(newItem);

            // This check runs after every addition, so the highlight appears as soon as the
            // current player's row exists and is applied again on each later row.
            if(CurrentPlayerHighScoreItem)
                CurrentPlayerHighScoreItem.SetCurrentPlayer();
            
            
            StartCoroutine(FetchFBPic(newItem.Id, newItem));
            
        }
        
    }

    IEnumerator FetchFBPic(string id, HighScoreListItem listItem)
    {
        WWW www = new WWW("https://graph.facebook.com/" + id + "/picture?type=square");
        yield return www;
        // A failed download is only logged, and the item is left without a picture.
        if(www.error != null)
            Debug.Log( www.error );
        else
        {
            
            Texture2D texture = www.texture;
            GameData.Thumbnail thumbNail = new GameData.Thumbnail();
            thumbNail.SetValues(id, texture);
            GameData.AddThumbnail(thumbNail);
            
            
            // The player's own picture is also kept separately for use outside this list.
            if(id == GameData.facebook_userID)
            {
                GameData.m_MyPicture = www.texture;
            }
            
            listItem.ProcessPlayerImage();
        }
    }
    
    public override void HandleCloseButtonPressed(ref POINTER_INFO ptr)
    {
        if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            TapjoyPlugin.HideDisplayAd();
            MonoSingleton<GameTypeMenuManager>.Instance.ReturnToMap();
        }
    }
}
