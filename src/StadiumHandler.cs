/*
 * Holds the scene-side stadium setup and registers itself as GameData.Stadium on Awake. SetStadium
 * attaches a loaded stadium object: it removes the crowd for an empty stadium or gives it camera
 * flashes, and it picks home or away hoardings. Until then IsLoading stays true. The scoreboard,
 * colour and shading members forward to the attached Stadium component, and only GetShading guards
 * against being called while loading. The crowd audio getters pick a random clip and return null
 * for an empty stadium.
 */
using System;
using UnityEngine;


public class StadiumHandler : MonoBehaviour
{
    private Stadium m_stadium_cmp;
    private GameObject m_stadium;
    public GameObject m_bounding;
    public GameObject m_shadow;
    public bool m_empty;
    public Material m_crowd_riverpark;
    public GameObject m_camera_flash;
    public Texture m_hoarding_home;
    public Texture m_hoarding_away;

    public AudioClip[] m_audio_goal;
    public AudioClip[] m_audio_miss;
    public AudioClip m_audio_foul;

    public float m_camera_flash_delay = 0.08f;
    public STADIUM_ID m_stadium_debug = STADIUM_ID.N_STADIUMS;

    /// <summary>
    /// True until SetStadium has stored an object that carries a Stadium component.
    /// </summary>
    public bool IsLoading
    {
        get
        {
            return this.m_stadium == null || this.m_stadium.GetComponent<Stadium>() == null;
        }
    }

    /// <summary>
    /// Looked up on every access; callers must wait for IsLoading to turn false, since m_stadium is
    /// null before then.
    /// </summary>
    private Stadium StadiumData
    {
        get
        {
            return this.m_stadium.GetComponent<Stadium>();
        }
    }

    public GameObject Bounding
    {
        get
        {
            return this.m_bounding;
        }
    }

    public GameObject PlayerShadow
    {
        get
        {
            return this.m_shadow;
        }
    }

    public AudioSource[] Audio
    {
        get
        {
            return base.GetComponents<AudioSource>();
        }
    }

    public bool IsEmpty
    {
        get
        {
            return this.m_empty;
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so every clip can be picked; the result is
    /// null when there are no clips or the stadium is empty.
    /// </summary>
    public AudioClip AudioGoal
    {
        get
        {
            return (this.m_audio_goal.Length <= 0 || this.IsEmpty) ? null : this.m_audio_goal[UnityEngine.Random.Range(0, this.m_audio_goal.Length)];
        }
    }

    public AudioClip AudioMiss
    {
        get
        {
            return (this.m_audio_miss.Length <= 0 || this.IsEmpty) ? null : this.m_audio_miss[UnityEngine.Random.Range(0, this.m_audio_miss.Length)];
        }
    }

    public AudioClip AudioFoul
    {
        get
        {
            return this.m_audio_foul;
        }
    }

    public Material Scoreboard_Screen
    {
        get
        {
            return this.StadiumData.Scoreboard_Screen;
        }
    }

    public Vector3 Scoreboard_FocusPoint
    {
        get
        {
            return this.StadiumData.Scoreboard_FocusPoint;
        }
    }

    public Vector3 Scoreboard_CameraTarget
    {
        get
        {
            return this.StadiumData.Scoreboard_CameraTarget;
        }
    }

    public Texture2D CrowdColor
    {
        set
        {
            this.StadiumData.CrowdColor = value;
        }
    }

    public Texture2D CrowdFlatColor
    {
        set
        {
            this.StadiumData.CrowdFlatColor = value;
        }
    }

    public Texture2D StadiumColor
    {
        set
        {
            this.StadiumData.StadiumColor = value;
        }
    }
    /// <summary>
    /// While loading, this logs an error and returns white, so early callers get neutral shading.
    /// </summary>
    public Color GetShading(Vector3 pos)
    {
        if (this.IsLoading)
        {
            Debug.LogError("call to GetShading before the stadium is loaded");
            return Color.white;
        }
        return this.StadiumData.GetShading(pos);
    }

    private void Awake()
    {
        GameData.CheckInstance();
        GameData.Stadium = this;
    }

    /// <summary>
    /// The stadium is stored last, so IsLoading stays true until the crowd and hoardings are set
    /// up. GameData.IsHomeMatch selects the home hoarding texture, otherwise the away one.
    /// </summary>
    public void SetStadium(GameObject stadium_obj)
    {
        stadium_obj.transform.parent = base.transform;
        CrowdHandler crowd = stadium_obj.GetComponent<CrowdHandler>();
        if (crowd != null)
        {
            if (this.IsEmpty)
            {
                crowd.DestroyCrowd();
            }
            else
            {
                crowd.SetCameraFlash(this.m_camera_flash, this.m_camera_flash_delay);
            }
        }
        AdvertsAnimator adverts = stadium_obj.GetComponent<AdvertsAnimator>();
        if (adverts != null)
        {
            adverts.SetTexture((!GameData.IsHomeMatch) ? this.m_hoarding_away : this.m_hoarding_home);
            adverts.m_anim_length = new Vector2(4f, 1f);
        }
        this.m_stadium = stadium_obj;
    }
}
