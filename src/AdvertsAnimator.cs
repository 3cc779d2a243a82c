/*
 * Scrolls a material's texture offset to animate a grid of adverts. It alternates a horizontal
 * slide and a vertical slide, each moving one cell over its own m_anim_length duration, and starts
 * on a random row.
 */
using UnityEngine;

public class AdvertsAnimator : MonoBehaviour
{
	public Material	m_material;
	public int		m_num_rows;
	public Vector2	m_anim_length;
	public Vector2	m_size;
	
	private Vector2	m_offset;
	private float		m_timer;
	private float		m_start_offset;
	private int		m_anim_direction;
	

	
	void Start()
	{
		if( m_size.y == 0f )
			m_size.y = 1f / m_num_rows;
		
		m_offset = new Vector2( 0f , m_size.y * Random.Range(0, m_num_rows) );
		
		m_anim_direction = 0;
		
		m_start_offset = m_offset.x;
	}
	
	void Update()
	{
		m_timer += Time.deltaTime;
		
		if( m_timer >= m_anim_length[ m_anim_direction ] )
			m_timer = m_anim_length[ m_anim_direction ];
		
		// Example: with m_size.y 0.25 and m_anim_length.y 2, one second in the offset sits 0.125
		// below m_start_offset; at the clamp it is a full cell down and the direction flips.
		m_offset[m_anim_direction] = m_start_offset - m_size[m_anim_direction] * ( m_timer / m_anim_length[m_anim_direction] );

		m_material.mainTextureOffset = m_offset;
		
		if( m_timer >= m_anim_length[m_anim_direction] )
		{
			if( m_anim_direction == 0 )
				m_anim_direction = 1;
			else
				m_anim_direction = 0;
			
			m_start_offset = m_offset[m_anim_direction];
			m_timer = 0f;
		}
	}
	
	public void SetTexture(Texture text)
	{
		m_material.mainTexture = text;
	}

}
