using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameTypeMenuManager : MonoSingleton<GameTypeMenuManager>
{
    private const string backgroundPath = "GameTypeScreens/";

	[SerializeField]
    private BackgroundMask backgroundMask;
	[SerializeField]
	private LoadGame gameToLoad;
    [SerializeField]
    private Camera bgCamera;
    [SerializeField]
    private Camera mainCamera;
    [SerializeField]
    private GUITexture currentBackground;
    [SerializeField]
    private BuyCoinsView buyCoinsView;
    [SerializeField]
    private UIButton homeButton;

    public GameTypePanel GameTypePanel { 
        get{ return gameTypePanel;}   
    }

    [SerializeField]
    private GameTypePanel gameTypePanel;

    /// <summary>
    /// A reference to the background texture resource that is currently being used for this instance. Since new 
    /// resources are loaded and unloaded in Start() every time a scene change occurs, the Unload call in OnDisable
    /// will actually be unloading the resources from the PREVIOUS scene. By holding onto a reference of the 
    /// current resource, we are able to unload the correct scene.
    /// </summary>
    UnityEngine.Object currentBackgroundObj;


    #region Unity methods	
	void Awake(){
		MonoSingleton<GameTypeMenuManager>.Instance = this;
	}

    void Start()
    {
        if (GameData.Instance!=null)
        {
            if (GameData.SelectedGameLocation == GameData.GAME_LOCATION.ClubHouse)
            {
                // The ClubHouse location reuses the PassingDrills background.
                this.currentBackgroundObj = (Resources.Load(backgroundPath + GameData.GAME_LOCATION.PassingDrills, typeof(Texture)) as Texture);
            }
            else
            {
                this.currentBackgroundObj = Resources.Load(backgroundPath + GameData.SelectedGameLocation, typeof(Texture));
            }
            currentBackground.texture = currentBackgroundObj as Texture;
        }        

        backgroundMask.UnmaskBackground();

        if (homeButton)
        {
            homeButton.AddInputDelegate(HandleHomeButtonPressed);
        }

        if (DeviceInfo.IsTablet)
        {
            // Tablets get a larger orthographic size; listeners of CamOrthgraphicSizeChanged are
            // notified to adapt.
            mainCamera.orthographicSize = 111f;
            CamOrthgraphicSizeChanged();
        }
    }
    
    void OnDisable()
    {
        // Unloads the texture this instance loaded in Start, so a scene change doesn't unload
        // another scene's background.
        Resources.UnloadAsset(currentBackgroundObj);
    }
    #endregion

    public void PlayGame(GameData.GAME_TYPE gameType)
    {
        // Appointments are saved first so their timers resume with the right time after the game
        // scene.
        gameTypePanel.SaveAppointments();

        float delayTime = backgroundMask.DefaultTransitionTime;

        // Input is blocked for the transition so no further taps reach this menu.
        UIManager.instance.blockInput = true; //just making sure no input leaks from this UI Manager

        // Depth 1 draws bgCamera after cameras of lower depth, so the mask stays visible during
        // the transition.
        this.bgCamera.depth = 1;
        backgroundMask.MaskBackground(delayTime);

		StartCoroutine( gameToLoad.PlayGame(GameData.SelectedGameLocation,gameType,delayTime) );
    }

    void HandleHomeButtonPressed(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            //save all the appointments before going back to the map. This is only necessary in 
            //GameTypeMenuManager, because of how the SongSelect logic works.
            gameTypePanel.SaveAppointments();

            // After saving, locations whose appointments are due are processed before leaving for
            // the map.
            gameTypePanel.ProcessGameLocationsWithApptsDue();

            ReturnToMap();
        }
    }



    /// <summary>
    /// The scene loads halfway through the mask transition, for example 0.5s into a 1s transition.
    /// </summary>
    IEnumerator LoadSceneDelay(float delayTime, SCENES scene)
    {
        //have to slightly speed up the load so TrueSkyManager does not have time to update its stuff.
        yield return new WaitForSeconds(delayTime*0.5f);
        //load level after delay, to prevent graphic pops
        StartCoroutine(GameData.Instance.LoadLevel(scene));
    }

    public void ReturnToMap()
    {
        float delayTime = backgroundMask.DefaultTransitionTime;

        this.bgCamera.depth = 1;
       
        // Ads are only toggled when the TapjoyManager singleton is already initialized.
        if (MonoSingleton<TapjoyManager>.IsInitialized)
        {
            MonoSingleton<TapjoyManager>.Instance.ToggleAdDisplaying(false);
        }

        backgroundMask.MaskBackground(delayTime);
        StartCoroutine(LoadSceneDelay(delayTime, SCENES.MAP));
    }


    public void DisplayCoinsView()
    {
        buyCoinsView.DisplayView(true);
    }

	
	#region delegates events

    public static event Action CamOrthgraphicSizeChanged;
    #endregion
}
