/*
 * Drives an egg-opening animation as a state machine that Update steps each frame. In WAITPRESS
 * the egg repeats a squash-and-hop, pausing m_fDeltaTime seconds between hops. Press switches to
 * PRESSING, a quick squeezed wobble with a repeating press sound, and Release returns to idle.
 * While pressing, Drag sums Delta.y and past 100 starts OPEN, which plays two stretch pulses, then
 * sets WAITOPEN and chains EggOpenEffect and LineEffect to lift the lid, fade in the glow, hide
 * the egg, Restore the rest pose and call m_DrawControll.EggOpenEnd. Init records that rest pose,
 * and StartDraw restarts the cycle from WAITOPEN.
 */
using UnityEngine;
using System.Collections;

public class EggEffect : MonoBehaviour 
{
	/// <summary>
	/// Animation phases that Update dispatches on; WAITOPEN does nothing per frame, leaving the
	/// opening coroutines in charge.
	/// </summary>
	public enum Active
	{
		WAITPRESS = 0,
		PRESSING,
		OPEN,
		WAITOPEN,
		End,
	};

	public GameObject m_EggUp;
	public GameObject m_EggDown;
	public GameObject m_Egg;
	public GameObject m_SmallEgg;
	public GameObject m_Floor;
	public GameObject m_Arrow;

	public UISprite m_PasteHalation;
	public UISprite m_LineHalation;
	public UISprite m_LightEgg;

	/// <summary>
	/// Rest pose captured by Init; Press, Release, Drag and Restore put the pieces back to these
	/// values.
	/// </summary>
	private Vector3 m_EggUpStartScale;
	private Vector3 m_EggDownStartScale;
	private Vector3 m_EggUpStartAngle;
	private Vector3 m_EggDownStartAngle;
	private Vector3 m_EggStartPos;
	private Vector3 m_EggUpStartPos;
	private Vector3 m_SmallEggStartPos;

	/// <summary>
	/// Duration in seconds of each tween in EggOpenEffect and LineEffect, not a speed: 0.3 gives a
	/// 0.3 s lid lift followed by a 0.3 s glow fade.
	/// </summary>
	public float m_fMoveSpeed	= 0.3f;

	/// <summary>
	/// Offset added to the sine in the idle hop, so sin + m_fRange runs from m_fRange - 1 to
	/// m_fRange + 1; the positive part lifts and stretches the egg and the negative part squashes
	/// it, which with 0.93 is only the short stretch from -0.07 to 0.
	/// </summary>
	public float m_fRange 	= 0.93f;
	public float m_fJump	= 70.0f;
	/// <summary>
	/// Pause between idle hops; with 5, each hop of m_fFinishTime seconds is followed by 5 s
	/// standing still.
	/// </summary>
	public float m_fDeltaTime = 5.0f;

	/// <summary>
	/// Base period: the idle hop takes m_fFinishTime, the press pulse m_fFinishTime / 7, the press
	/// tilt 4/7 of it, and each open pulse a quarter of it.
	/// </summary>
	public float m_fFinishTime			= 1.0f;
	public float m_fPressSoundDeltaTime	= 1.0f;

	private Color m_fPasteHalationStartColor	= Color.clear;
	private Color m_fLineHalationStartColor		= Color.clear;
	private Color m_fLightEggStartColor			= Color.clear;

	/// <summary>
	/// Phase angles in degrees. Each phase also keeps the previous frame's angle in
	/// m_fBeforeAngleAdd or m_fBeforeRotationAngleAdd, so a drop in value marks where the % cycle
	/// wrapped.
	/// </summary>
	private float m_fAngle;
	private float m_fAngleAdd;
	private float m_fStartAngle;
	private float m_fRotationAngle;
	private float m_fUpdateTime;
	private float m_fDragDis;
	private float m_StartTime;
	private float m_fBeforeAngleAdd;
	private float m_fBeforeRotationAngleAdd;
	private float m_fPressSoundStartTime;

	private Active m_NowActive;
	public Active active
	{
		get{ return m_NowActive; }
	}

	/// <summary>
	/// Lid sprite name recorded by Init; Press appends "_Pull", and Release and Restore write the
	/// recorded name back.
	/// </summary>
	private string m_pEggUpName	= string.Empty;

	/// <summary>
	/// Open pulses already finished; Drag resets it to 0 before OPEN starts.
	/// </summary>
	private int m_nShockTimes; 

	// Use this for initialization
	void Start () 
	{
		// Glow sprites stay hidden until LineEffect turns them on.
		m_LineHalation.gameObject.SetActive( false );
		m_PasteHalation.gameObject.SetActive( false );
		m_LightEgg.gameObject.SetActive( false );
		// m_NowActive starts at WAITPRESS, so the idle hop runs from here without a StartDraw
		// call.
		Init ();
	}
	
	public DrawControll m_DrawControll;
	// Update is called once per frame
	void Update () 
	{
		switch( m_NowActive )
		{
		case Active.WAITPRESS:
			{
				WaitPressEgg ();
			} break;
		case Active.PRESSING:
			{
				PressingEgg ();
			} break;
		case Active.OPEN:
			{
				OpenEgg ();
			} break;
		case Active.WAITOPEN:
			{
			} break;
		}
	}

	/// <summary>
	/// Restarts the idle cycle, including after an opening has left the state at WAITOPEN.
	/// </summary>
	public void StartDraw()
	{
		m_StartTime = Time.time;
		Init ();
		m_NowActive	= Active.WAITPRESS;
	}

	/// <summary>
	/// Must run while the pieces are in their rest pose, because the transforms, colours and lid
	/// name it records are what every later reset returns to. Backdating m_fUpdateTime by one
	/// m_fDeltaTime lets the first hop start on the next frame instead of after a pause.
	/// </summary>
	private void Init()
	{
		m_EggUpStartScale			= m_EggUp.transform.localScale;
		m_EggDownStartScale			= m_EggDown.transform.localScale;
		m_EggUpStartAngle			= m_EggUp.transform.eulerAngles;
		m_EggDownStartAngle			= m_EggDown.transform.eulerAngles;
		m_EggUpStartPos				= m_EggUp.transform.position;
		m_SmallEggStartPos			= m_SmallEgg.transform.position;
		m_EggStartPos				= m_Egg.transform.localPosition;
		m_fPasteHalationStartColor	= m_PasteHalation.color;
		m_fLineHalationStartColor	= m_LineHalation.color;
		m_fLightEggStartColor		= m_LightEgg.color;
		m_Egg.SetActive( true );
		m_Floor.SetActive( true );
		m_Arrow.SetActive( true );
		m_SmallEgg.SetActive( false );
		m_fUpdateTime				= Time.time - m_fDeltaTime;
		// Asin(-m_fRange) in degrees, about -68° for 0.93, is the angle where sin + m_fRange is 0,
		// so each hop starts at rest height and scale.
		m_fStartAngle				= Mathf.Asin( -m_fRange ) / Mathf.PI * 180.0f;
		m_fAngle					= m_fStartAngle;
		m_fBeforeAngleAdd			= 0.0f;
		UISprite pEggUpSprite		= m_EggUp.GetComponent<UISprite>();
		m_pEggUpName				= pEggUpSprite.spriteName;
	}

	/// <summary>
	/// Animates only once m_fDeltaTime has passed since m_fUpdateTime; that time moves only when a
	/// hop wraps, so hops play back to back with a pause between them.
	/// </summary>
	private void WaitPressEgg()
	{
		if( ( Time.time - m_fUpdateTime ) > m_fDeltaTime )
		{
			float factor = 1.0f + m_fRange;
			// The phase falling below last frame's value means the hop wrapped: go back to the
			// start angle, start the pause now, and put m_StartTime at the pause's end so the next
			// hop begins at phase 0.
			if( m_fAngleAdd < m_fBeforeAngleAdd )
			{
				m_fStartAngle	= Mathf.Asin( -m_fRange ) / Mathf.PI * 180.0f;
				m_fAngle		= m_fStartAngle;
				m_fAngleAdd		= 0.0f;
				m_StartTime		= Time.time + m_fDeltaTime;
				m_fUpdateTime	= Time.time;
			}

			// Negative part: the egg stays at its rest position, and dividing by 1 - m_fRange
			// makes the ratio reach -1 at the bottom, a 10% squash.
			if( ( Mathf.Sin( m_fAngle / 180.0f * Mathf.PI ) + m_fRange ) < 0.0f )
			{
				factor					= 1.0f - m_fRange;
				m_Egg.transform.localPosition	= m_EggStartPos;
			}
			else
			{
				// At angle 90° with m_fRange 0.93 the ratio is 1.93 / 1.93 = 1, so y = (startY +
				// m_fJump) - 20 and the scale is 0.9 wide and 1.1 tall.
				factor					= 1.0f + m_fRange;
				m_Egg.transform.localPosition	= new Vector3( m_EggStartPos.x, ( m_EggStartPos.y + m_fJump ) * ( ( Mathf.Sin( m_fAngle / 180.0f * Mathf.PI ) + m_fRange ) / factor ) - 20.0f, m_EggStartPos.z );
			}

			m_EggUp.transform.localScale	= new Vector3( m_EggUpStartScale.x * ( 1.0f - ( ( Mathf.Sin( m_fAngle / 180.0f * Mathf.PI ) + m_fRange ) / factor * 0.1f ) ), m_EggUpStartScale.y * ( 1.0f + ( ( Mathf.Sin( m_fAngle / 180.0f * Mathf.PI ) + m_fRange ) / factor * 0.1f ) ), m_EggUpStartScale.z );
			m_EggDown.transform.localScale	= new Vector3( m_EggDownStartScale.x * ( 1.0f - ( ( Mathf.Sin( m_fAngle / 180.0f * Mathf.PI ) + m_fRange ) / factor * 0.1f ) ), m_EggDownStartScale.y * ( 1.0f + ( ( Mathf.Sin( m_fAngle / 180.0f * Mathf.PI ) + m_fRange ) / factor * 0.1f ) ), m_EggDownStartScale.z );
			m_fBeforeAngleAdd				= m_fAngleAdd;
			// Phase from 0 to 360 over m_fFinishTime, counted from m_StartTime; it is drawn on the
			// next pass.
			m_fAngleAdd						= 360.0f * ( ( ( Time.time - m_StartTime ) % m_fFinishTime ) / m_fFinishTime );
			m_fAngle						= m_fStartAngle + m_fAngleAdd;
		}
	}

	/// <summary>
	/// Held-press pose: scale stays near 80% wide and 120% tall with a ±5% pulse, and both halves
	/// tilt up to ±5°.
	/// </summary>
	private void PressingEgg()
	{
		// A wrapped pulse is drawn at exactly 0 on the frame after the wrap.
		if( m_fAngle < m_fBeforeAngleAdd )
		{
			m_fAngle		= 0.0f;
		}

		if( m_fRotationAngle < m_fBeforeRotationAngleAdd )
		{
			m_fRotationAngle		= 0.0f;
		}

		// Replays the press sound every m_fPressSoundDeltaTime; a missing clip is skipped but
		// still restarts the interval.
		if( ( Time.time - m_fPressSoundStartTime ) > m_fPressSoundDeltaTime )
		{
			AudioClip pAudioClip	= GData.dataLoadManager.LoadAsAudioClip( "THSGUIEx/Sound/EggPress" );
			if( pAudioClip == null )
			{
			}
			else
			{
				NGUITools.PlaySound( pAudioClip );	
			}
			m_fPressSoundStartTime	= Time.time;
		}

		m_EggUp.transform.eulerAngles	= new Vector3( 0.0f, 0.0f, 5.0f * Mathf.Sin( m_fRotationAngle / 180.0f * Mathf.PI ) );
		m_EggDown.transform.eulerAngles	= new Vector3( 0.0f, 0.0f, 5.0f * Mathf.Sin( m_fRotationAngle / 180.0f * Mathf.PI ) );
		m_EggUp.transform.localScale	= new Vector3( m_EggUpStartScale.x * ( 0.8f - Mathf.Sin( m_fAngle / 180.0f * Mathf.PI ) * 0.05f ), m_EggUpStartScale.y * ( 1.2f + Mathf.Sin( m_fAngle / 180.0f * Mathf.PI ) * 0.05f ), m_EggUpStartScale.z );
		m_EggDown.transform.localScale	= new Vector3( m_EggDownStartScale.x * ( 0.8f - Mathf.Sin( m_fAngle / 180.0f * Mathf.PI ) * 0.05f ), m_EggDownStartScale.y * ( 1.2f + Mathf.Sin( m_fAngle / 180.0f * Mathf.PI ) * 0.05f ), m_EggDownStartScale.z );
		m_fBeforeAngleAdd				= m_fAngle;
		// Pulse period m_fFinishTime / 7, about 0.14 s for 1.0; the tilt below cycles over 4/7 of
		// m_fFinishTime.
		m_fAngle						= 360.0f * ( ( ( Time.time - m_StartTime ) % ( m_fFinishTime / 7 ) ) / ( m_fFinishTime / 7 ) );

		m_fBeforeRotationAngleAdd		= m_fRotationAngle;
		m_fRotationAngle				= 360.0f * ( ( ( Time.time - m_StartTime ) % ( ( m_fFinishTime / 7.0f ) * 4.0f ) ) / ( ( m_fFinishTime / 7.0f ) * 4.0f ) );
	}

	/// <summary>
	/// Stretch pulses of up to 20% every m_fFinishTime / 4 seconds. The first wrap only bumps
	/// m_nShockTimes; the second sets WAITOPEN, plays the open sound and starts EggOpenEffect, so
	/// two pulses play before the lid opens.
	/// </summary>
	private void OpenEgg()
	{
		if( m_fAngle < m_fBeforeAngleAdd )
		{
			if( m_nShockTimes < 1 )
			{
				m_fAngle = 0.0f;
				m_nShockTimes++;
			}
			else
			{
				m_NowActive	= Active.WAITOPEN;
				AudioClip pAudioClip	= GData.dataLoadManager.LoadAsAudioClip( "THSGUIEx/Sound/EggOpen" );
				if( pAudioClip == null )
				{
				}
				else
				{
					NGUITools.PlaySound( pAudioClip );	
				}
				StartCoroutine( EggOpenEffect() );
			}
		}

		// The press sound keeps repeating through the open pulses.
		if( ( Time.time - m_fPressSoundStartTime ) > m_fPressSoundDeltaTime )
		{
			AudioClip pAudioClip	= GData.dataLoadManager.LoadAsAudioClip( "THSGUIEx/Sound/EggPress" );
			if( pAudioClip == null )
			{
			}
			else
			{
				NGUITools.PlaySound( pAudioClip );	
			}
			m_fPressSoundStartTime	= Time.time;
		}

		m_EggUp.transform.localScale	= new Vector3( m_EggUpStartScale.x * ( 1.0f - Mathf.Sin( m_fAngle / 180.0f * Mathf.PI ) * 0.2f ), m_EggUpStartScale.y * ( 1.0f + Mathf.Sin( m_fAngle / 180.0f * Mathf.PI ) * 0.2f ), m_EggUpStartScale.z );
		m_EggDown.transform.localScale	= new Vector3( m_EggDownStartScale.x * ( 1.0f - Mathf.Sin( m_fAngle / 180.0f * Mathf.PI ) * 0.2f ), m_EggDownStartScale.y * ( 1.0f + Mathf.Sin( m_fAngle / 180.0f * Mathf.PI ) * 0.2f ), m_EggDownStartScale.z );

		m_fBeforeAngleAdd				= m_fAngle;
		// Half sine from 0 to 180°, so each pulse only stretches and comes back to rest.
		m_fAngle						= 180.0f * ( ( ( Time.time - m_StartTime ) % ( m_fFinishTime / 4 ) ) / ( m_fFinishTime / 4 ) );
	}

	/// <summary>
	/// Puts back everything Init recorded, but leaves the egg, floor and arrow hidden and the state
	/// at WAITOPEN; StartDraw's Init shows them again.
	/// </summary>
	private void Restore()
	{
		m_EggUp.transform.localScale		= m_EggUpStartScale;
		m_EggDown.transform.localScale		= m_EggDownStartScale;
		m_EggUp.transform.eulerAngles		= m_EggUpStartAngle;
		m_EggDown.transform.eulerAngles		= m_EggDownStartAngle;
		m_EggUp.transform.position			= m_EggUpStartPos;
		m_SmallEgg.transform.position		= m_SmallEggStartPos;
		m_Egg.transform.localPosition		= m_EggStartPos;
		m_PasteHalation.color				= m_fPasteHalationStartColor;
		m_LineHalation.color				= m_fLineHalationStartColor;
		m_LightEgg.color					= m_fLightEggStartColor;
		UISprite pEggUpSprite				= m_EggUp.GetComponent<UISprite>();
		pEggUpSprite.spriteName				= m_pEggUpName;
	}

	/// <summary>
	/// Counts only in PRESSING. Delta.y accumulates, so movement the other way lowers the total;
	/// past 100 the egg enters OPEN from its rest pose with the pulse and shock count reset.
	/// </summary>
	public void Drag( Vector2 Delta )
	{
		if( m_NowActive == Active.PRESSING )
		{
			m_fDragDis += Delta.y;
			if( m_fDragDis > 100 )
			{
				m_StartTime						= Time.time;
				m_fBeforeAngleAdd				= 0.0f;
				m_NowActive						= Active.OPEN;
				m_fDragDis						= 0.0f;
				m_EggUp.transform.localScale	= m_EggUpStartScale;
				m_EggDown.transform.localScale	= m_EggDownStartScale;
				m_EggUp.transform.eulerAngles	= m_EggUpStartAngle;
				m_EggDown.transform.eulerAngles	= m_EggDownStartAngle;
				m_Egg.transform.localPosition	= m_EggStartPos;
				m_fAngle						= 0.0f;
				m_nShockTimes					= 0;
			}
		}
	}

	/// <summary>
	/// Acts only in WAITPRESS. Backdating m_fPressSoundStartTime by one interval makes the press
	/// sound due on the first PressingEgg pass.
	/// </summary>
	private void Press()
	{
		if( m_NowActive == Active.WAITPRESS )
		{
			UISprite pEggUpSprite			= m_EggUp.GetComponent<UISprite>();
			pEggUpSprite.spriteName			= m_pEggUpName + "_Pull";

			m_EggUp.transform.localScale	= m_EggUpStartScale;
			m_EggDown.transform.localScale	= m_EggDownStartScale;
			m_EggUp.transform.eulerAngles	= m_EggUpStartAngle;
			m_EggDown.transform.eulerAngles	= m_EggDownStartAngle;
			m_Egg.transform.localPosition	= m_EggStartPos;
			m_fAngle						= 0.0f;
			m_fRotationAngle				= 0.0f;
			m_fUpdateTime					= Time.time - 0.5f;
			m_fDragDis						= 0.0f;
			m_StartTime						= Time.time;
			m_fBeforeAngleAdd				= 0.0f;
			m_fBeforeRotationAngleAdd		= 0.0f;
			m_fPressSoundStartTime			= Time.time - m_fPressSoundDeltaTime;

			m_NowActive						= Active.PRESSING;
		}
	}

	/// <summary>
	/// Acts only in PRESSING. Backdating m_fUpdateTime by 2.5 s leaves 2.5 s of the default 5 s
	/// wait, but m_fBeforeAngleAdd still holds the last pressing angle, so unless that was 0 the
	/// first WaitPressEgg pass takes its wrap branch and starts a full m_fDeltaTime pause from
	/// there.
	/// </summary>
	private void Release()
	{
		if( m_NowActive == Active.PRESSING )
		{
			UISprite pEggUpSprite			= m_EggUp.GetComponent<UISprite>();
			pEggUpSprite.spriteName			= m_pEggUpName;

			m_EggUp.transform.localScale	= m_EggUpStartScale;
			m_EggDown.transform.localScale	= m_EggDownStartScale;
			m_EggUp.transform.eulerAngles	= m_EggUpStartAngle;
			m_EggDown.transform.eulerAngles	= m_EggDownStartAngle;
			m_Egg.transform.localPosition	= m_EggStartPos;
			m_fAngle						= m_fStartAngle;
			m_fUpdateTime					= Time.time - 2.5f;
			m_fAngleAdd						= 0.0f;
			m_StartTime						= Time.time;
			m_NowActive						= Active.WAITPRESS;
		}
	}

	/// <summary>
	/// Moves the lid up 328 units and the small egg up 140 in world position, linearly over
	/// m_fMoveSpeed seconds. It snaps both to the end point in case the last frame stopped short,
	/// then hands over to LineEffect.
	/// </summary>
	private IEnumerator EggOpenEffect()
	{
		m_SmallEgg.SetActive( true );
		Vector3 EggUpMoveDis	= new Vector3( 0.0f, 328.0f, 0.0f );
		Vector3 SmallEggMoveDis	= new Vector3( 0.0f, 140.0f, 0.0f );
		float fStartTime		= Time.time;
		while( ( Time.time - fStartTime ) < m_fMoveSpeed )
		{
			float fFactor	= ( Time.time - fStartTime ) / m_fMoveSpeed;
			m_EggUp.transform.position		= m_EggUpStartPos + ( EggUpMoveDis * fFactor );
			m_SmallEgg.transform.position	= m_SmallEggStartPos + ( SmallEggMoveDis * fFactor );
			yield return new WaitForEndOfFrame();
		}

		m_EggUp.transform.position		= m_EggUpStartPos + EggUpMoveDis;
		m_SmallEgg.transform.position	= m_SmallEggStartPos + SmallEggMoveDis;
		StartCoroutine( LineEffect() );
	
		yield break;
	}

	/// <summary>
	/// Raises the glow sprites' alpha by up to 1 over their recorded colours across m_fMoveSpeed
	/// seconds, then hides them along with the egg, floor and arrow in the same frame. Restore runs
	/// before EggOpenEnd so that a later StartDraw records the rest pose and not the lifted lid.
	/// </summary>
	private IEnumerator LineEffect()
	{
		m_LineHalation.gameObject.SetActive( true );
		m_PasteHalation.gameObject.SetActive( true );
		m_LightEgg.gameObject.SetActive( true );
		float fStartTime		= Time.time;
		while( ( Time.time - fStartTime ) < m_fMoveSpeed )
		{
			float fFactor	= ( Time.time - fStartTime ) / m_fMoveSpeed;
			m_PasteHalation.color				= m_fPasteHalationStartColor + new Color( 0.0f, 0.0f, 0.0f, 1.0f * fFactor);
			m_LineHalation.color				= m_fLineHalationStartColor + new Color( 0.0f, 0.0f, 0.0f, 1.0f * fFactor);
			m_LightEgg.color					= m_fLightEggStartColor + new Color( 0.0f, 0.0f, 0.0f, 1.0f * fFactor);

			yield return new WaitForEndOfFrame();
		}
		
		m_PasteHalation.color				= m_fPasteHalationStartColor + new Color( 0.0f, 0.0f, 0.0f, 1.0f);
		m_LineHalation.color				= m_fLineHalationStartColor + new Color( 0.0f, 0.0f, 0.0f, 1.0f);
		m_LightEgg.color					= m_fLightEggStartColor + new Color( 0.0f, 0.0f, 0.0f, 1.0f );

		m_Egg.SetActive( false );
		m_Floor.SetActive( false );
		m_Arrow.SetActive( false );
		m_LineHalation.gameObject.SetActive( false );
		m_PasteHalation.gameObject.SetActive( false );
		m_LightEgg.gameObject.SetActive( false );

		Restore ();

		m_DrawControll.EggOpenEnd ();
		yield break;
	}
}
