/* 
 * class that handles parts of the character not handled by the animator,
 * mainly face camera, adding physics and extra shadow
 */


using System;
using System.Collections;
using UnityEngine;

public class SoccerPlayer_Sprite : MonoBehaviour
{
	private const float PHYSICS_BOX_DEPTH = 0.05f;

	protected PhysicMaterial m_phy_material;
	protected BoxCollider m_collider;

	private PackedSprite m_sprite;
	private Transform m_sprite_transform;

	private float m_anim_time;
	public SuperSprite m_super_sprite;

	private Transform m_face_camera_transform;
	private Transform m_face_camera_target;

	protected bool m_generate_shadow = true;
	/// <summary>
	/// Supplies the shadow's local x and z; its y is added to the shadow prefab's own local height.
	/// </summary>
	private Vector3 m_shadow_center = new Vector3(0.426f, 0f, -0.31f);

	protected bool m_face_camera = true;
	protected bool m_phy_xy = true;
	private bool m_apply_half_time_rotation = true;

	private Color m_shading = new Color(1f, 1f, 1f, 1f);

	public SuperSprite Sprite
	{
		get
		{
			return this.m_super_sprite;
		}
	}

	/// <summary>
	/// Only takes effect when called before Start, which is where the rotation is applied.
	/// </summary>
	public void SkipHalfTimeRotation()
	{
		this.m_apply_half_time_rotation = false;
	}

	/// <summary>
	/// Keeps the sprite now shown and applies the stored shading to it, so shading reaches the
	/// sprite whether the animation or SetupShading comes first.
	/// </summary>
	public void OnAnimPlay(SuperSpriteAnim anim)
	{
		this.m_sprite = (PackedSprite)anim.CurrentSprite;
		this.m_sprite_transform = this.m_sprite.gameObject.transform;
		this.m_sprite.SetColor(this.m_shading);
	}

	public virtual void Awake()
	{
		if (this.m_super_sprite)
		{
			this.SetSuperSprite(this.m_super_sprite);
		}
	}

	/// <summary>
	/// Waits frame by frame until a stadium exists and has finished loading, then parents a copy of
	/// its shadow prefab to this character. Nothing is created when the stadium has no shadow
	/// prefab.
	/// </summary>
	private IEnumerator GenerateShadow()
	{
		while (GameData.Stadium == null || GameData.Stadium.IsLoading)
		{
			yield return false;
		}
		GameObject go = GameData.Stadium.PlayerShadow;
		if (go != null)
		{
			go = (GameObject)UnityEngine.Object.Instantiate(go);
			go.transform.parent = base.transform;
			go.transform.localPosition = new Vector3(this.m_shadow_center.x, this.m_shadow_center.y + go.transform.localPosition.y, this.m_shadow_center.z);
		}
		yield return true;
	}

	public virtual void Start()
	{
		if (this.m_apply_half_time_rotation)
		{
			base.transform.position = GameData.HalfTimeRotation(base.transform.position);
		}
		this.m_face_camera_transform = GameData.CameraTransform;
		base.StartCoroutine(this.SetupShading());
		if (this.m_generate_shadow)
		{
			base.StartCoroutine(this.GenerateShadow());
		}
	}

	/// <summary>
	/// Unlike GenerateShadow, this assumes GameData.Stadium is already set and only waits for
	/// loading; the colour is sampled once at this character's position.
	/// </summary>
	private IEnumerator SetupShading()
	{
		while (GameData.Stadium.IsLoading)
		{
			yield return false;
		}
		this.m_shading = GameData.Stadium.GetShading(base.transform.position);
		if (this.m_sprite != null)
		{
			this.m_sprite.SetColor(this.m_shading);
		}
		yield return true;
	}

	/// <summary>
	/// The sprite's world position before reparenting is reused as its local position, so its
	/// placement becomes an offset from this object. A zero-size physics box is added only when
	/// m_phy_material is set, and it starts as a trigger.
	/// </summary>
	public virtual void SetSuperSprite(SuperSprite sprite)
	{
		this.m_super_sprite = sprite;
		Transform transform = sprite.gameObject.transform;
		Vector3 position = transform.position;
		transform.parent = base.transform;
		transform.localPosition = position;
		if (this.m_phy_material)
		{
			this.m_collider = sprite.gameObject.AddComponent<BoxCollider>();
			this.m_collider.size = Vector3.zero;
			this.m_collider.material = this.m_phy_material;
		}
		this.m_face_camera_target = sprite.gameObject.transform;
		if (this.m_collider)
		{
			this.m_collider.isTrigger = true;
		}
	}

	/// <summary>
	/// Does nothing until OnAnimPlay supplies a sprite. The box stays a trigger until the player
	/// has kicked. After that it is resized each frame to the current frame's bounds: flat in x-y,
	/// or with m_phy_xy off, in z-y with the sprite width along z.
	/// </summary>
	public virtual void Update()
	{
		if (!this.m_sprite)
		{
			return;
		}
		if (this.m_collider)
		{
			if (!this.m_collider.isTrigger)
			{
				this.m_collider.center = this.m_sprite.GetCenterPoint() + this.m_sprite_transform.localPosition;
				if (this.m_phy_xy)
				{
					this.m_collider.size = new Vector3(this.m_sprite.width, this.m_sprite.height, PHYSICS_BOX_DEPTH);
				}
				else
				{
					this.m_collider.size = new Vector3(PHYSICS_BOX_DEPTH, this.m_sprite.height, this.m_sprite.width);
				}
			}
			else if (GameData.PlayerControl && GameData.PlayerControl.HasKicked())
			{
				this.m_collider.isTrigger = false;
			}
		}
		if (this.m_anim_time != 0f && this.m_super_sprite.IsAnimating())
		{
			if (this.m_anim_time < 0f)
			{
				this.m_anim_time += Time.deltaTime;
			}
			else
			{
				this.m_anim_time -= Time.deltaTime;
				Vector3 dir;
				if (this.m_face_camera)
				{
					dir = (this.m_sprite_transform.position - this.m_face_camera_transform.position).normalized;
					dir.y = 0f;
				}
				else
				{
					dir = this.m_sprite_transform.forward;
				}
				base.transform.localPosition += dir * Time.deltaTime;
				if (this.m_anim_time < 0f)
				{
					this.m_anim_time = 0f;
				}
			}
		}
	}

	/// <summary>
	/// Billboards the sprite by looking at a point one unit along the camera's forward, at the
	/// sprite's own height. It therefore turns only about y and stays parallel to the camera's view
	/// rather than pointing at the camera.
	/// </summary>
	private void LateUpdate()
	{
		if (this.m_face_camera_target && this.m_face_camera)
		{
			Vector3 position = this.m_face_camera_target.position + this.m_face_camera_transform.forward;
			this.m_face_camera_target.LookAt(new Vector3(position.x, this.m_face_camera_target.position.y, position.z));
		}
	}
}
