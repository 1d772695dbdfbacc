/*
 * Drives a scripted tutorial overlay: m_Tutorials is walked in order through m_Index, and
 * UpdateData clears the previous step's delegates and spawned objects, then starts a coroutine
 * chosen by the step's cType that builds marks, text bubbles, a guide sprite or a finger and
 * installs input delegates. This object's collider catches input, and OnHover, OnPress, OnClick
 * and OnDrag forward it to those delegates, which may relay it to a real button. NextStep sends
 * the step's pPostMsg by name to this component, and handlers that clear m_bCanNext then advance
 * the index themselves. Start resumes partway through using player flag bits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks.Base;

public class TutorialWnd : MonoBehaviour
{
    /// <summary>
    /// Screen controller used to reach the maid, battle, vestiges, adventurer and shop windows, and
    /// to swap windows through DestroyNowWnd and LoadNextWnd.
    /// </summary>
    public MainScreenControll m_MainScreen;
    /// <summary>
    /// Template widgets that the step coroutines clone with Instantiate; only the clones are
    /// tracked in m_Garbages, so the templates themselves are not destroyed between steps.
    /// </summary>
    public UISprite m_CachedBackground;
    public UISprite m_CachedMark;
    public UISprite m_CachedBlackMark;
    public UISprite m_CachedComment;
    /// <summary>
    /// Besides being cloned, this template's localScale is read directly as a spacing term when the
    /// assign steps place their comment bubbles.
    /// </summary>
    public UISprite m_CachedFinger;
    public UISprite m_CachedShadow;
    public UISprite m_CachedArrow;
    public UILabel m_CachedNormalText;
    public UILabel m_CachedAssignText;
    public UILabel m_CachedSummaryText;
    public UISpriteAnimation m_CachedAdventurer;

    /// <summary>
    /// Signatures matching the OnHover, OnPress, OnClick and OnDrag messages handled below; each
    /// step installs only the delegates it needs.
    /// </summary>
    private delegate void HoverFunc(bool isOver);
    private delegate void PressFunc(bool isPressed);
    private delegate void ClickFunc();
    private delegate void DragFunc(Vector2 delta);

    /// <summary>
    /// Per-step input handlers; null means the matching event is ignored. UpdateData and the
    /// round-waiting handlers reset all four before new handlers go in.
    /// </summary>
    private HoverFunc m_HoverFunc = null;
    private PressFunc m_PressFunc = null;
    private ClickFunc m_ClickFunc = null;
    private DragFunc m_DragFunc = null;
    /// <summary>
    /// Objects spawned for the current step. They are destroyed and the list is cleared by
    /// UpdateData, WaitRound, WaitNextRound and WaitBattleFinish, and destroyed again in OnDestroy.
    /// </summary>
    private List<GameObject> m_Garbages = new List<GameObject>();

    /// <summary>
    /// Ordered step list. The meaning of each entry's pParams depends on its cType, and pPostMsg
    /// names a method on this component that NextStep invokes by SendMessage when the step
    /// completes.
    /// </summary>
    public List<_TUTORIALDATA_> m_Tutorials;
    /// <summary>
    /// Index of the current step. It is advanced by NextStep or by a wait handler, and each advance
    /// is followed by UpdateData, or by destroying the overlay once the index reaches Count.
    /// </summary>
    private int m_Index;
    /// <summary>
    /// Set to true by NextStep before it sends pPostMsg. A handler that clears it stops NextStep
    /// from advancing, so that handler becomes responsible for moving on.
    /// </summary>
    private bool m_bCanNext;
    /// <summary>
    /// Chooses which of two guide animations is shown (1 or 2). ChangeMaidType toggles it, and
    /// Start sets it to 2 when resuming after the MaidOnClick1 or MaidOnClick3 step.
    /// </summary>
    private int m_MaidType = 1;
    
    /// <summary>
    /// The flag bits are tested in an else-if chain, so when several are set only the first match
    /// in the order 0x40, 0x80, 0x100, 0x200 decides where the tutorial resumes.
    /// </summary>
    void Start()
    {
        // 從頭開始跑
        m_Index = 0;

        // STEP64:網羅
        if ( (GData.PlayerParams.m_uFlag & 0x40) == 0x40 )
        {
            // Counts the steps up to and including the first one whose pPostMsg is MaidOnClick1.
            // For example, a match at index 5 increments six times and leaves m_Index at 6, so the
            // tutorial resumes right after that step.
            foreach( _TUTORIALDATA_ tutorial in m_Tutorials )
            {
                if( tutorial.pPostMsg == "MaidOnClick1" )
                {
                    ++m_Index;
                    // Resuming past this marker shows the second guide animation.
                    m_MaidType = 2;
                    break;
                }
                ++m_Index;
            }
        }
        // STEP128:矢口
        else if ( (GData.PlayerParams.m_uFlag & 0x80) == 0x80 )
        {
            // Same scan, resuming after the MaidOnClick2 step; m_MaidType keeps its initial value
            // of 1 here.
            foreach( _TUTORIALDATA_ tutorial in m_Tutorials )
            {
                if( tutorial.pPostMsg == "MaidOnClick2" )
                {
                    ++m_Index;
                    break;
                }
                ++m_Index;
            }
        }
        // STEP256:居住區
        else if ( (GData.PlayerParams.m_uFlag & 0x100) == 0x100 )
        {
            // Same scan, resuming after the MaidOnClick3 step, again with the second guide
            // animation.
            foreach( _TUTORIALDATA_ tutorial in m_Tutorials )
            {
                if( tutorial.pPostMsg == "MaidOnClick3" )
                {
                    ++m_Index;
                    m_MaidType = 2;
                    break;
                }
                ++m_Index;
            }
        }
        // STEP512:貨幣交換所
        else if ( (GData.PlayerParams.m_uFlag & 0x200) == 0x200 )
        {
            // Same scan, resuming after the MaidOnClick4 step, with m_MaidType left at 1.
            foreach( _TUTORIALDATA_ tutorial in m_Tutorials )
            {
                if( tutorial.pPostMsg == "MaidOnClick4" )
                {
                    ++m_Index;
                    break;
                }
                ++m_Index;
            }
        }

        // 更新資料
        UpdateData();
    }

    /// <summary>
    /// Resets the per-step state, then dispatches on the current step's type. A cType with no case
    /// below starts no coroutine and leaves all four delegates null.
    /// </summary>
    private void UpdateData()
    {
        // 先全部重置
        m_HoverFunc = null;
        m_PressFunc = null;
        m_ClickFunc = null;
        m_DragFunc = null;
        // Destroys the previous step's spawned objects so that only the new step's visuals remain
        // on screen.
        foreach( GameObject g in m_Garbages )
            Destroy( g );
        m_Garbages.Clear();

        // The coroutine started here runs until StopAllCoroutines is called when the step
        // advances, or until it ends on its own.
        switch( m_Tutorials[m_Index].cType )
        {
        case _TUTORIALDATA_.Type.SUMMARY:
            StartCoroutine( UpdateDataSummary( m_Tutorials[m_Index] ) );
            break;
        case _TUTORIALDATA_.Type.MDIALOG:
            StartCoroutine( UpdateDataMDialog( m_Tutorials[m_Index] ) );
            break;
        case _TUTORIALDATA_.Type.DELAY:
            StartCoroutine( UpdateDataDelay( m_Tutorials[m_Index] ) );
            break;
        case _TUTORIALDATA_.Type.RANDOM_CLICK:
            StartCoroutine( UpdateDataRandomClick( m_Tutorials[m_Index] ) );
            break;
        case _TUTORIALDATA_.Type.ASSIGN_CLICK:
            StartCoroutine( UpdateDataAssignClick( m_Tutorials[m_Index] ) );
            break;
        case _TUTORIALDATA_.Type.ASSIGN_DRAG:
            StartCoroutine( UpdateDataAssignDrag( m_Tutorials[m_Index] ) );
            break;
        }
    }

    /// <summary>
    /// Shows a multi-part text that reveals one segment per click. A full-screen collider of 2048
    /// units lets any click reach OnClick.
    /// </summary>
    IEnumerator UpdateDataSummary( _TUTORIALDATA_ tutorialData )
    {
        // Deactivates all five game cameras, leaving only the overlay's own view.
        SetCamera( false, false );

        (collider as BoxCollider).center = Vector3.zero;
        (collider as BoxCollider).size = new Vector3( 2048, 2048, 0 );
        collider.enabled = true;

        // pParams[0] is an atlas asset path and pParams[1] a sprite name within it; an empty path
        // means the step has no background sprite.
        if( tutorialData.pParams[0] != string.Empty )
        {
            UISprite backgroundObj = Instantiate( m_CachedBackground ) as UISprite;
            backgroundObj.atlas = GData.dataLoadManager.LoadObject( tutorialData.pParams[0] ).GetComponent<UIAtlas>();
            backgroundObj.spriteName = tutorialData.pParams[1];
            backgroundObj.transform.parent = transform;
            backgroundObj.MakePixelPerfect();
            m_Garbages.Add( backgroundObj.gameObject );
        }
        
        // Two labels overlap each other: textObj holds the segments already fully shown, and
        // textObjFade holds the segment that is currently fading in.
        UILabel textObj = Instantiate( m_CachedSummaryText ) as UILabel;
        textObj.transform.parent = transform;
        m_Garbages.Add( textObj.gameObject );
        
        UILabel textObjFade = Instantiate( m_CachedSummaryText ) as UILabel;
        textObjFade.transform.parent = transform;
        m_Garbages.Add( textObjFade.gameObject );
        
        // pParams[2] is split on the marker string, and empty pieces are dropped. If the text
        // contains nothing but markers, there are no segments, the loop never runs, and no click
        // handler is installed.
        string[] summaries = tutorialData.pParams[2].Split( new string[] { "[FFFFFF][-]" }, System.StringSplitOptions.RemoveEmptyEntries );
        for( int i = 0 ; i < summaries.Length ; ++i )
        {
            // 根據數量重新計算文字內容
            textObj.text = string.Empty;
            textObjFade.text = string.Empty;
            // Both labels are rebuilt so that their line layouts match. With the segments "A\n",
            // "B\n", "C" and i=1, textObj becomes "A\n\n" and textObjFade becomes "\nB\n", so B
            // fades in on the second line while A stays solid above it.
            for( int j = 0 ; j < i ; ++j )
            {
                textObj.text += summaries[j];
                foreach( char c in summaries[j] )
                {
                    if( c == '\n' )
                        textObjFade.text += c;
                }
            }
            textObjFade.text += summaries[i];
            foreach( char c in summaries[i] )
            {
                if( c == '\n' )
                    textObj.text += c;
            }
            for( int j = i + 1 ; j < summaries.Length ; ++j )
            {
                foreach( char c in summaries[j] )
                {
                    if( c == '\n' )
                    {
                        textObj.text += c;
                        textObjFade.text += c;
                    }
                }
            }

            // 點一下文字就完全顯示
            float now = Time.time;
            m_ClickFunc = () => {
                now = float.MinValue;
            };

            // 漸層
            while( Time.time < now + 0.3f )
            {
                // The alpha rises linearly from 0 to 1 over 0.3 seconds. For example, 0.15 s into
                // the fade the segment is at half opacity.
                textObjFade.alpha = ( Time.time - now ) / 0.3f;
                yield return null;
            }
            textObjFade.alpha = 1.0f;

            // 這是最後一句就按下一步
            if( i >= summaries.Length - 1 )
            {
                // 點一下文字就進下一步
                m_ClickFunc = NextStep;

                // After the last segment the coroutine ends, and the NextStep click handler it
                // leaves in place advances the tutorial.
                yield break;
            }

            // 否則下一句要等點了以後才會出現
            bool next = false;
            // A click now only releases the wait loop below, so every later segment needs its own
            // click before it starts fading in.
            m_ClickFunc = () => {
                next = true;
            };
            while( !next )
                yield return null;
        }
    }

    /// <summary>
    /// Shows a maid dialog group. The game cameras stay active when pParams[0] is empty and are
    /// deactivated when it names a background. The full-screen collider sits at z -210.
    /// </summary>
    IEnumerator UpdateDataMDialog( _TUTORIALDATA_ tutorialData )
    {
        SetCamera( tutorialData.pParams[0] == string.Empty, false );

        (collider as BoxCollider).center = new Vector3( 0, 0, -210 );
        (collider as BoxCollider).size = new Vector3( 2048, 2048, 0 );
        collider.enabled = true;

        if( tutorialData.pParams[0] != string.Empty )
        {
            UISprite backgroundObj = Instantiate( m_CachedBackground ) as UISprite;
            backgroundObj.atlas = GData.dataLoadManager.LoadObject( tutorialData.pParams[0] ).GetComponent<UIAtlas>();
            backgroundObj.spriteName = tutorialData.pParams[1];
            backgroundObj.transform.parent = transform;
            backgroundObj.MakePixelPerfect();
            m_Garbages.Add( backgroundObj.gameObject );
        }

        // 召出女僕
        if( m_MainScreen.m_MaidWndControll == null )
        {
            // 理論上不會出現這種狀況
            m_MainScreen.LoadNextWnd( "MaidWnd" );
            // Posts network message 20004 through the task system. The single yield gives the
            // newly loaded window one frame before TalkStart uses it.
            GData.PostMessage( TaskType.NetworkTask, 20004, null );
            yield return null;
        }
        
        // pParams[2] is parsed as the dialog group id for the player's servant; uint.Parse throws
        // if the text is not a number.
        m_MainScreen.m_MaidWndControll.TalkStart( _MDIALOGDATA_.GetGroupDialog( GData.PlayerParams.m_cServant, uint.Parse( tutorialData.pParams[2] ) ) );
        // While dialog lines remain, a click moves the dialog forward. On the last line the click
        // calls NextStep and sends DialogInner one more time, but only if the step really moved on
        // (the index changed or the tutorial ended), not when a post handler blocked the advance.
        m_ClickFunc = () => {
            if( m_MainScreen.m_MaidWndControll.RemainMDialog > 0 )
            {
                m_MainScreen.m_MaidWndControll.SendMessage( "DialogInner" );
                return;
            }
            NextStep();

            if( m_Index >= m_Tutorials.Count || m_Tutorials[m_Index] != tutorialData )
            {
                m_MainScreen.m_MaidWndControll.SendMessage( "DialogInner" );
            }
        };
    }

    /// <summary>
    /// Blocks input with a full-screen collider and advances after pParams[0] milliseconds; for
    /// example, "1500" waits 1.5 seconds.
    /// </summary>
    IEnumerator UpdateDataDelay( _TUTORIALDATA_ tutorialData )
    {
        SetCamera( true, false );

        (collider as BoxCollider).center = Vector3.zero;
        (collider as BoxCollider).size = new Vector3( 2048, 2048, 0 );
        collider.enabled = true;
        
        yield return new WaitForSeconds( (int)int.Parse( tutorialData.pParams[0] ) / 1000.0f );
        
        NextStep();
    }

    /// <summary>
    /// A click anywhere advances the step. pParams optionally describe a highlight mark and a
    /// comment bubble with a guide sprite.
    /// </summary>
    IEnumerator UpdateDataRandomClick( _TUTORIALDATA_ tutorialData )
    {
        SetCamera( true, false );

        (collider as BoxCollider).center = Vector3.zero;
        (collider as BoxCollider).size = new Vector3( 2048, 2048, 0 );
        collider.enabled = true;

        m_ClickFunc = NextStep;

        // pParams[0] holds the mark's x, y, width and height, separated by semicolons, spaces,
        // parentheses or line breaks. For example, "(100 50 40 40)" places the mark at (100,50)
        // with a scale of 73 by 73, because 33 is added to each size.
        string[] subs = tutorialData.pParams[0].Split( new[] { ';', ' ', '(' , ')', '\t', '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries );
        if( subs.Length >= 4 )
        {
            UISprite markObj = Instantiate( m_CachedMark ) as UISprite;
            markObj.transform.parent = transform;
            markObj.transform.localPosition = new Vector3( float.Parse( subs[0] ), float.Parse( subs[1] ), 0 );
            markObj.transform.localScale = new Vector3( float.Parse( subs[2] ) + 33, float.Parse( subs[3] ) + 33, 1 );
            m_Garbages.Add( markObj.gameObject );
            
            UISprite blackObj = Instantiate( m_CachedBlackMark ) as UISprite;
            blackObj.transform.parent = transform;
            // The black mark copies the mark's position and scale, offset 10 units along z.
            blackObj.transform.localPosition = markObj.transform.localPosition + new Vector3( 0, 0, 10 );
            blackObj.transform.localScale = markObj.transform.localScale;
            m_Garbages.Add( blackObj.gameObject );
        }

        // pParams[1] gives the bubble centre as x and y. With fewer than two numbers, no text,
        // bubble, guide or shadow is drawn.
        subs = tutorialData.pParams[1].Split( new[] { ';', ' ', '(' , ')', '\t', '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries );
        if( subs.Length >= 2 )
        {
            float commentX = float.Parse( subs[0] );
            float commentY = float.Parse( subs[1] );

            UILabel textObj = Instantiate( m_CachedNormalText ) as UILabel;
            textObj.text = tutorialData.pParams[2];
            textObj.transform.parent = transform;

            textObj.pivot = UIWidget.Pivot.Center;
            // The label is placed 60 units left of the bubble centre and 2 units nearer along z
            // while its pivot is centred; the pivot is then switched to left.
            textObj.transform.localPosition = new Vector3( commentX - 60, commentY, -2 );
            textObj.pivot = UIWidget.Pivot.Left;

            m_Garbages.Add( textObj.gameObject );
            
            UISprite commentObj = Instantiate( m_CachedComment ) as UISprite;
            commentObj.transform.parent = transform;
            commentObj.transform.localPosition = new Vector3( commentX, commentY, 0 );
            // The bubble's scale is the label's size (relativeSize times scale) plus padding of
            // 180 across and 60 down. For example, a 200x40 text gives a 380x100 bubble.
            commentObj.transform.localScale = new Vector3( textObj.transform.localScale.x * textObj.relativeSize.x + 180.0f, textObj.transform.localScale.y * textObj.relativeSize.y + 60.0f, 1 );
            m_Garbages.Add( commentObj.gameObject );
            
            UISpriteAnimation adventurerObj = Instantiate( m_CachedAdventurer ) as UISpriteAnimation;
            adventurerObj.transform.parent = transform;
            // The guide sits near the bubble's lower right corner, 90 units in from the right edge
            // and 30 up from the bottom. For a 380x100 bubble at (0,0), that is (100,-20).
            adventurerObj.transform.localPosition = new Vector3( commentX + commentObj.transform.localScale.x / 2.0f - 90, commentY - commentObj.transform.localScale.y / 2.0f + 30, -2 );
            // The atlas and frame prefix depend on the player's servant value and on m_MaidType;
            // any servant value other than 1 takes the else branch.
            if( GData.PlayerParams.m_cServant == 1 )
            {
                if( m_MaidType == 1 )
                {
                    adventurerObj.GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject( "Data/mon046/mon046" ).GetComponent<UIAtlas>();
                    adventurerObj.namePrefix = "143fight";
                }
                else
                {
                    adventurerObj.GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject( "Data/mon047/mon047" ).GetComponent<UIAtlas>();
                    adventurerObj.namePrefix = "144fight";
                }
            }
            else
            {
                if( m_MaidType == 1 )
                {
                    adventurerObj.GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject( "Data/mon045/mon045" ).GetComponent<UIAtlas>();
                    adventurerObj.namePrefix = "141fight";
                }
                else
                {
                    adventurerObj.GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject( "Data/mon045/mon045" ).GetComponent<UIAtlas>();
                    adventurerObj.namePrefix = "142fight";
                }
            }
            m_Garbages.Add( adventurerObj.gameObject );

            UISprite shadowObj = Instantiate( m_CachedShadow ) as UISprite;
            shadowObj.transform.parent = transform;
            // The shadow sits at the guide's position, one unit further along z.
            shadowObj.transform.localPosition = adventurerObj.transform.localPosition + new Vector3( 0, 0, 1 );
            m_Garbages.Add( shadowObj.gameObject );
        }

        // Nothing here needs to wait, because the click handler installed above drives
        // advancement.
        yield break;
    }

    /// <summary>
    /// Highlights one existing UIButtonMessage, found by a functionName equal to pParams[0], and
    /// routes input to it only through this overlay's collider.
    /// </summary>
    IEnumerator UpdateDataAssignClick( _TUTORIALDATA_ tutorialData )
    {
        SetCamera( true, false );

        // Until the button is found and has settled, the full-screen collider swallows all input.
        collider.enabled = true;

        // 先找出對應的按鈕再說
        (collider as BoxCollider).center = Vector3.zero;
        (collider as BoxCollider).size = Vector3.one * 2048;

        UIButtonMessage button = null;
        // Polls once per frame for a matching button under the main panel. The loop has no limit,
        // so the step waits as long as no such button exists.
        while( true )
        {
            yield return null;
            foreach( UIButtonMessage b in GData.m_MainPanel.GetComponentsInChildren<UIButtonMessage>() )
            {
                if( b.functionName == tutorialData.pParams[0] )
                {
                    button = b;
                    break;
                }
            }

            if( button == null )
            {
                continue;
            }
            else
            {
                break;
            }
        }

        // 等按鈕定位
        Vector3 pos = button.transform.position;
        // Waits until the button's world position is the same on two consecutive frames, so the
        // highlight is built from a position that has stopped changing.
        while( true )
        {
            yield return null;
            if( button.transform.position == pos )
                break;
            pos = button.transform.position;
        }
        
        // Hover and press are forwarded to the real button, so it shows its usual feedback while
        // the overlay holds the input.
        m_HoverFunc = isOver => {
            button.gameObject.SendMessage( "OnHover", isOver, SendMessageOptions.DontRequireReceiver );
        };

        m_PressFunc = isPressed => {
            button.gameObject.SendMessage( "OnPress", isPressed, SendMessageOptions.DontRequireReceiver );
        };

        // With an empty pPostMsg the click is relayed to the button here. Otherwise the button is
        // passed through NextStep to the post handler, which relays the click itself.
        m_ClickFunc = () => {
            if( tutorialData.pPostMsg == string.Empty )
                button.gameObject.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
            NextStep( button );
        };

        (collider as BoxCollider).center = button.transform.position + button.GetComponent<BoxCollider>().center;
        (collider as BoxCollider).size = Vector3.Scale( button.transform.lossyScale, (button.collider as BoxCollider).size );

        // The mark is placed at the hit area's centre with z dropped, 15 units larger than the hit
        // area on each axis.
        UISprite markObj = Instantiate( m_CachedMark ) as UISprite;
        markObj.transform.parent = transform;
        markObj.transform.localPosition = Vector3.Scale( (collider as BoxCollider).center, new Vector3( 1, 1, 0 ) );
        markObj.transform.localScale = (collider as BoxCollider).size + new Vector3( 15, 15, 0 );
        m_Garbages.Add( markObj.gameObject );
        
        UISprite blackObj = Instantiate( m_CachedBlackMark ) as UISprite;
        blackObj.transform.parent = transform;
        blackObj.transform.localPosition = markObj.transform.localPosition + new Vector3( 0, 0, 10 );
        blackObj.transform.localScale = markObj.transform.localScale;
        m_Garbages.Add( blackObj.gameObject );

        UILabel textObj = Instantiate( m_CachedAssignText ) as UILabel;
        textObj.text = tutorialData.pParams[2];
        textObj.transform.parent = transform;

        textObj.pivot = UIWidget.Pivot.Center;
        m_Garbages.Add( textObj.gameObject );
        
        UISprite commentObj = Instantiate( m_CachedComment ) as UISprite;
        commentObj.transform.parent = transform;
        // Here the bubble padding is 60 on both axes, smaller across than in the random-click
        // step.
        commentObj.transform.localScale = new Vector3( textObj.transform.localScale.x * textObj.relativeSize.x + 60, textObj.transform.localScale.y * textObj.relativeSize.y + 60, 1 );
        m_Garbages.Add( commentObj.gameObject );

        // 對話框放在按鈕的對面
        if( markObj.transform.localPosition.y > 0 )
        {
            // For a mark in the upper half, the bubble goes below it. Its y is the mark's bottom
            // minus half the bubble height, the finger height and 20. For example, a mark at y 200
            // with height 80, a bubble 100 tall and a finger 50 tall gives 200-40-50-50-20 = 40.
            commentObj.transform.localPosition = Vector3.up * ( markObj.transform.localPosition.y - markObj.transform.localScale.y / 2.0f - commentObj.transform.localScale.y / 2.0f - m_CachedFinger.transform.localScale.y - 20 );
        }
        else
        {
            // Mirror case: for a mark at or below centre, the bubble goes above it, with the same
            // gaps.
            commentObj.transform.localPosition = Vector3.up * ( markObj.transform.localPosition.y + markObj.transform.localScale.y / 2.0f + commentObj.transform.localScale.y / 2.0f + m_CachedFinger.transform.localScale.y + 20 );
        }

        // 根據按鈕位置往左或往右挪
        if( markObj.transform.localPosition.x - markObj.transform.localScale.x / 2.0f > commentObj.transform.localScale.x / 2.0f - m_CachedFinger.transform.localScale.x )
        {
            // When the mark's left edge lies to the right of the bubble's half-width minus the
            // finger width, the bubble shifts right so that its right edge lands one finger-width
            // past the mark's left edge.
            commentObj.transform.localPosition += Vector3.right * ( markObj.transform.localPosition.x - markObj.transform.localScale.x / 2.0f - commentObj.transform.localScale.x / 2.0f + m_CachedFinger.transform.localScale.x );
        }
        else if( markObj.transform.localPosition.x + markObj.transform.localScale.x / 2.0f < -commentObj.transform.localScale.x / 2.0f + m_CachedFinger.transform.localScale.x )
        {
            // Mirror case: the bubble shifts left so that its left edge lands one finger-width
            // before the mark's right edge.
            commentObj.transform.localPosition += Vector3.right * ( markObj.transform.localPosition.x + markObj.transform.localScale.x / 2.0f + commentObj.transform.localScale.x / 2.0f - m_CachedFinger.transform.localScale.x );
        }
        else if( commentObj.transform.localScale.x / 2.0f + 60 < GData.m_CameraTalk.camera.orthographicSize * GData.m_CameraTalk.camera.aspect )
        {
            // Otherwise, if half the bubble width plus 60 still fits inside the talk camera's
            // half-width (orthographicSize times aspect), the bubble moves 60 units left.
            commentObj.transform.localPosition -= Vector3.right * 60;
        }

        // The text is placed at the bubble centre, 2 units nearer along z, before its pivot is
        // switched to left.
        textObj.transform.localPosition = commentObj.transform.localPosition + new Vector3( 0, 0, -2 );
        textObj.pivot = UIWidget.Pivot.Left;
        
        UISpriteAnimation adventurerObj = Instantiate( m_CachedAdventurer ) as UISpriteAnimation;
        adventurerObj.transform.parent = transform;

        // The guide goes on the side of the bubble that faces the screen centre: 60 units past the
        // bubble's left edge when the bubble is right of centre, and past its right edge
        // otherwise. In both cases it sits 20 units below the bubble's bottom.
        if( commentObj.transform.localPosition.x > 0 )
        {
            adventurerObj.transform.localPosition = new Vector3( commentObj.transform.localPosition.x - commentObj.transform.localScale.x / 2.0f - 60, commentObj.transform.localPosition.y - commentObj.transform.localScale.y / 2.0f - 20, -2 );
        }
        else
        {
            adventurerObj.transform.localPosition = new Vector3( commentObj.transform.localPosition.x + commentObj.transform.localScale.x / 2.0f + 60, commentObj.transform.localPosition.y - commentObj.transform.localScale.y / 2.0f - 20, -2 );
        }
        if( commentObj.transform.localPosition.x > 0 )
        {
            adventurerObj.transform.localScale = Vector3.Scale( adventurerObj.transform.localScale, Vector3.left );
        }

        // Same atlas and prefix choice as in the random-click step.
        if( GData.PlayerParams.m_cServant == 1 )
        {
            if( m_MaidType == 1 )
            {
                adventurerObj.GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject( "Data/mon046/mon046" ).GetComponent<UIAtlas>();
                adventurerObj.namePrefix = "143fight";
            }
            else
            {
                adventurerObj.GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject( "Data/mon047/mon047" ).GetComponent<UIAtlas>();
                adventurerObj.namePrefix = "144fight";
            }
        }
        else
        {
            if( m_MaidType == 1 )
            {
                adventurerObj.GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject( "Data/mon045/mon045" ).GetComponent<UIAtlas>();
                adventurerObj.namePrefix = "141fight";
            }
            else
            {
                adventurerObj.GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject( "Data/mon045/mon045" ).GetComponent<UIAtlas>();
                adventurerObj.namePrefix = "142fight";
            }
        }
        m_Garbages.Add( adventurerObj.gameObject );

        UISprite fingerObj = Instantiate( m_CachedFinger ) as UISprite;
        fingerObj.transform.parent = transform;

        // 手指放在中間
        {
            // The finger's x is the midpoint of the two middle values among the sorted bubble and
            // mark edges. For example, a bubble spanning -100..100 and a mark spanning 50..130
            // sort to -100, 50, 100, 130, which gives 75.
            List<float> xs = new List<float>();
            xs.Add( commentObj.transform.localPosition.x + commentObj.transform.localScale.x / 2.0f );
            xs.Add( commentObj.transform.localPosition.x - commentObj.transform.localScale.x / 2.0f );
            xs.Add( markObj.transform.localPosition.x + markObj.transform.localScale.x / 2.0f );
            xs.Add( markObj.transform.localPosition.x - markObj.transform.localScale.x / 2.0f );
            xs.Sort();
            fingerObj.transform.localPosition = Vector3.right * ( xs[1] + xs[2] ) / 2.0f;
        }
        // The finger sits on the bubble edge facing the mark: the top edge when the mark is in the
        // upper half, the bottom edge otherwise.
        if( markObj.transform.localPosition.y > 0 )
        {
            fingerObj.transform.localPosition += Vector3.up * ( commentObj.transform.localPosition.y + commentObj.transform.localScale.y / 2.0f + fingerObj.transform.localScale.y / 2.0f );
        }
        else
        {
            fingerObj.transform.localPosition += Vector3.up * ( commentObj.transform.localPosition.y - commentObj.transform.localScale.y / 2.0f - fingerObj.transform.localScale.y / 2.0f );
        }
        // The finger is flipped vertically when the mark is at or below centre.
        if( markObj.transform.localPosition.y <= 0 )
        {
            fingerObj.transform.localScale = Vector3.Scale( fingerObj.transform.localScale, new Vector3( 1, -1, 1 ) );
        }

        m_Garbages.Add( fingerObj.gameObject );

        // Bobs the finger up to 20 units with a period of 0.5 s. Mathf.Sign of the y scale
        // reverses the direction for the flipped finger. The loop ends when the finger is
        // destroyed or when StopAllCoroutines runs as the step advances.
        float now = Time.time;
        pos = fingerObj.transform.localPosition;
        while( fingerObj != null )
        {
            fingerObj.transform.localPosition = pos + Vector3.up * Mathf.Abs( Mathf.Sin( ( Time.time - now ) / 0.5f * Mathf.PI ) ) * 20.0f * Mathf.Sign( fingerObj.transform.localScale.y );
            yield return null;
        }
    }

    /// <summary>
    /// Works like the click step, but the button is searched for only once, and the step completes
    /// on the release that follows a press rather than on a click.
    /// </summary>
    IEnumerator UpdateDataAssignDrag( _TUTORIALDATA_ tutorialData )
    {
        SetCamera( true, false );

        // 先找出對應的按鈕再說
        UIButtonMessage button = null;
        foreach( UIButtonMessage b in GData.m_MainPanel.GetComponentsInChildren<UIButtonMessage>() )
        {
            if( b.functionName == tutorialData.pParams[0] )
            {
                button = b;
                break;
            }
        }

        if( button == null )
        {
            // With no matching button, the step is skipped without waiting for any input.
            NextStep();
            yield break;
        }

        // A release is ignored until a press has been seen, so a release that started outside the
        // overlay cannot finish the step.
        bool canRelease = false;
        m_HoverFunc = isOver => {
            button.gameObject.SendMessage( "OnHover", isOver, SendMessageOptions.DontRequireReceiver );
        };

        m_ClickFunc = () => {
            button.gameObject.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
        };

        m_DragFunc = delta => {
            button.gameObject.SendMessage( "OnDrag", delta, SendMessageOptions.DontRequireReceiver );
        };

        m_PressFunc = isPressed => {
            if( !canRelease && !isPressed )
                return;

            canRelease = true;
            button.gameObject.SendMessage( "OnPress", isPressed, SendMessageOptions.DontRequireReceiver );
            if( !isPressed )
            {
                // A release after a press ends the drag, and the button goes to the post handler.
                // A handler such as CheckDragSkill may then clear m_bCanNext, which keeps this
                // step and its delegates active.
                NextStep( button );
            }
        };

        (collider as BoxCollider).center = button.transform.position + Vector3.Scale( button.transform.localScale, button.GetComponent<BoxCollider>().center );
        (collider as BoxCollider).size = Vector3.Scale( button.transform.lossyScale, (button.collider as BoxCollider).size );
        collider.enabled = true;

        UISprite markObj = Instantiate( m_CachedMark ) as UISprite;
        markObj.transform.parent = transform;
        markObj.transform.localPosition = Vector3.Scale( (collider as BoxCollider).center, new Vector3( 1, 1, 0 ) );
        markObj.transform.localScale = (collider as BoxCollider).size + new Vector3( 15, 15, 0 );
        m_Garbages.Add( markObj.gameObject );

        UISprite blackObj = Instantiate( m_CachedBlackMark ) as UISprite;
        blackObj.transform.parent = transform;
        blackObj.transform.localPosition = markObj.transform.localPosition + new Vector3( 0, 0, 10 );
        blackObj.transform.localScale = markObj.transform.localScale;
        m_Garbages.Add( blackObj.gameObject );
        
        // The bubble is drawn only when pParams[2] is non-empty. Its vertical gap is 20 units,
        // without the finger height used in the click step, and there is no final 60-unit nudge.
        if( tutorialData.pParams[2] != string.Empty )
        {
            UILabel textObj = Instantiate( m_CachedAssignText ) as UILabel;
            textObj.text = tutorialData.pParams[2];
            textObj.transform.parent = transform;

            textObj.pivot = UIWidget.Pivot.Center;
            m_Garbages.Add( textObj.gameObject );
            
            UISprite commentObj = Instantiate( m_CachedComment ) as UISprite;
            commentObj.transform.parent = transform;
            commentObj.transform.localScale = new Vector3( textObj.transform.localScale.x * textObj.relativeSize.x + 60, textObj.transform.localScale.y * textObj.relativeSize.y + 60, 1 );
            m_Garbages.Add( commentObj.gameObject );

            // 對話框放在按鈕的對面
            if( markObj.transform.localPosition.y > 0 )
            {
                commentObj.transform.localPosition = Vector3.up * ( markObj.transform.localPosition.y - markObj.transform.localScale.y / 2.0f - commentObj.transform.localScale.y / 2.0f - 20 );
            }
            else
            {
                commentObj.transform.localPosition = Vector3.up * ( markObj.transform.localPosition.y + markObj.transform.localScale.y / 2.0f + commentObj.transform.localScale.y / 2.0f + 20 );
            }

            // 根據按鈕位置往左或往右挪
            if( markObj.transform.localPosition.x - markObj.transform.localScale.x / 2.0f > commentObj.transform.localScale.x / 2.0f - m_CachedFinger.transform.localScale.x )
            {
                commentObj.transform.localPosition += Vector3.right * ( markObj.transform.localPosition.x - markObj.transform.localScale.x / 2.0f - commentObj.transform.localScale.x / 2.0f + m_CachedFinger.transform.localScale.x );
            }
            else if( markObj.transform.localPosition.x + markObj.transform.localScale.x / 2.0f < -commentObj.transform.localScale.x / 2.0f + m_CachedFinger.transform.localScale.x )
            {
                commentObj.transform.localPosition += Vector3.right * ( markObj.transform.localPosition.x + markObj.transform.localScale.x / 2.0f + commentObj.transform.localScale.x / 2.0f - m_CachedFinger.transform.localScale.x );
            }

            textObj.transform.localPosition = commentObj.transform.localPosition + new Vector3( 0, 0, -2 );
            textObj.pivot = UIWidget.Pivot.Left;
        }

        // pParams[1] is a drag vector given as x, y and an optional z, and the arrow is rotated to
        // its angle. For example, "0 -100" gives atan2(-100,0) = -90 degrees.
        string[] subs = tutorialData.pParams[1].Split( new[] { ';', ' ', '(' , ')', '\t', '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries );
        if( subs.Length >= 2 )
        {
            float x = float.Parse( subs[0] );
            float y = float.Parse( subs[1] );
            float z = subs.Length >= 3 ? float.Parse( subs[2] ) : 0;

            UISprite arrowObj = Instantiate( m_CachedArrow ) as UISprite;
            arrowObj.transform.parent = transform;
            arrowObj.transform.localPosition = markObj.transform.localPosition;
            arrowObj.transform.localRotation = Quaternion.Euler( 0, 0, Mathf.Atan2( y, x ) * Mathf.Rad2Deg );
            m_Garbages.Add( arrowObj.gameObject );

            float now = Time.time;
            Vector3 arrowPos = arrowObj.transform.localPosition;
            // 箭頭沿著拖曳方向來回移動
            while( arrowObj != null )
            {
                // The arrow slides out from the mark along the full drag vector and back. It
                // reaches the vector's end at 0.45 s and repeats every 0.9 s until it is
                // destroyed.
                arrowObj.transform.localPosition = arrowPos + new Vector3( x, y, z ) * Mathf.Abs( Mathf.Sin( ( Time.time - now ) / 0.9f * Mathf.PI ) );
                yield return null;
            }
        }
    }

    #region Battle

    /// <summary>
    /// active toggles the GameObjects of the five game cameras, and enable toggles their Camera
    /// components. The talk camera is not affected.
    /// </summary>
    void SetCamera( bool active, bool enable )
    {
        GData.m_CameraBackground.gameObject.SetActive( active );
        GData.m_CameraMain.gameObject.SetActive( active );
        GData.m_CameraList.gameObject.SetActive( active );
        GData.m_CameraBattle.gameObject.SetActive( active );
        GData.m_CameraForeground.gameObject.SetActive( active );
        GData.m_CameraBackground.enabled = enable;
        GData.m_CameraMain.enabled = enable;
        GData.m_CameraList.enabled = enable;
        GData.m_CameraBattle.enabled = enable;
        GData.m_CameraForeground.enabled = enable;
    }

    /// <summary>
    /// Restores all five cameras. If a battle window is open, the main and list cameras are
    /// deactivated again, and the MenuOn colliders that DisableBattleMenu turned off are
    /// re-enabled.
    /// </summary>
    void OnDestroy()
    {
        foreach( GameObject g in m_Garbages )
            Destroy( g );
        SetCamera( true, true );
        if( m_MainScreen.m_BattleWnd != null )
        {
            GData.m_CameraMain.gameObject.SetActive( false );
            GData.m_CameraList.gameObject.SetActive( false );

            foreach( UIButtonMessage button in m_MainScreen.m_BattleWnd.GetComponentsInChildren<UIButtonMessage>( true ) )
            {
                if( button.functionName == "MenuOn" )
                {
                    button.collider.enabled = true;
                }
            }

        }

        // 卸掉戰鬥引導的東西
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// These handlers receive input only through this object's collider, and each forwards to the
    /// current step's delegate when one is set.
    /// </summary>
    void OnHover( bool isOver )
    {
        if( m_HoverFunc != null )
        {
            m_HoverFunc( isOver );
        }
    }

    void OnPress( bool isPressed )
    {
        if( m_PressFunc != null )
        {
            m_PressFunc( isPressed );
        }
    }

    void OnClick()
    {
        if( m_ClickFunc != null )
        {
            m_ClickFunc();
        }
    }

    void OnDrag( Vector2 delta )
    {
        if( m_DragFunc != null )
        {
            m_DragFunc( delta );
        }
    }

    /// <summary>
    /// Disables the talk camera while the yes/no window is open. Its prompt comes from string data
    /// 211.
    /// </summary>
    void SkipTutorial()
    {
        GData.m_CameraTalk.enabled = false;
        CommonAskWnd.CreateCommonYesNoWnd(string.Empty,
            _GAMEDATA_<uint, _STRINGDATA_>.GetData( 211 ).pString, SkipTutorialOK, SkipTutorialCancel );
    }

    /// <summary>
    /// Requests that flag bit 0x02 be added and passes this component as the packet's owner. The
    /// talk camera stays disabled until M2C_ModifyFlag or OnTimeout runs.
    /// </summary>
    bool SkipTutorialOK()
    {
        C2M_ModifyFlag send = new C2M_ModifyFlag();
        send.add = 0x02;
        send.del = 0;
        NetworkTask.PostPacket( send, this );
        return true;
    }


    void OnTimeout()
    {
        GData.m_CameraTalk.enabled = true;
    }

    bool SkipTutorialCancel()
    {
        GData.m_CameraTalk.enabled = true;
        return true;
    }

    /// <summary>
    /// Does nothing unless bit 0x02 is set and the talk camera is still disabled, which is the
    /// state SkipTutorial leaves it in. A reply that arrives while the camera is enabled therefore
    /// leaves the overlay in place.
    /// </summary>
    public void M2C_ModifyFlag( uint flag )
    {
        if( ( flag & 0x02 ) == 0 )
            return;
        if( GData.m_CameraTalk.enabled )
            return;
        GData.m_CameraTalk.enabled = true;
        // Outside battle the screen switches to VestigesWnd; during a battle only the overlay is
        // removed.
        if( m_MainScreen.m_BattleWnd == null )
        {
            // 最後一步
            m_MainScreen.DestroyNowWnd();
            m_MainScreen.LoadNextWnd( "VestigesWnd" );
        }

        Destroy(gameObject);
    }

    #endregion

    #region Pre Battle

    /// <summary>
    /// Passes a plain new object as the parameter, so a post handler that casts its parameter with
    /// "as UIButtonMessage" gets null.
    /// </summary>
    void NextStep()
    {
        NextStep( new object() );
    }

    /// <summary>
    /// Unity's SendMessage also starts IEnumerator handlers as coroutines. Because those handlers
    /// clear m_bCanNext before their first yield, the check below already sees false when the call
    /// returns.
    /// </summary>
    void NextStep( object param )
    {
        m_bCanNext = true;
        if( m_Tutorials[m_Index].pPostMsg != string.Empty )
        {
            SendMessage( m_Tutorials[m_Index].pPostMsg, param );
        }

        // 如果函式內有改成不能繼續下一步的話
        // 可能是暫時需要等server回應
        if( !m_bCanNext )
            return;

        // Stops this step's coroutine, such as a finger or arrow animation loop, before the next
        // step starts its own.
        StopAllCoroutines();
        // Past the last step, the screen switches to VestigesWnd when a main screen is set, and
        // then the overlay destroys itself.
        if( ++m_Index < m_Tutorials.Count )
        {
            UpdateData();
        }
        else
        {
            if( m_MainScreen != null )
            {
                m_MainScreen.DestroyNowWnd();
                m_MainScreen.LoadNextWnd( "VestigesWnd" );
            }
            Destroy( gameObject );
        }
    }
    /// <summary>
    /// Post handler that swaps the current window for VestigesWnd; the click itself is not relayed
    /// to the button.
    /// </summary>
    void VestigesOnClick( object param )
    {
        m_MainScreen.DestroyNowWnd();
        m_MainScreen.LoadNextWnd( "VestigesWnd" );
    }

    /// <summary>
    /// Triggers the vestiges window's map effect with argument 1.
    /// </summary>
    void GoToMap( object param )
    {
        m_MainScreen.m_VestigesWndControll.goMapEffect(1);
    }

    void setTutorialMap( object param )
    {
        m_MainScreen.m_VestigesWndControll.setTutorialMap();
    }

    void GoToPVP( object param )
    {
        m_MainScreen.m_VestigesWndControll.goPVPWnd();
    }

    /// <summary>
    /// Temporarily replaces the first entry of map 1's point data with point 10, relays the click
    /// so the button acts on that data, then removes point 10 and re-adds the saved entry under its
    /// id. GotoPoint2, GotoPoint3 and GotoPoint4 do the same with points 9, 8 and 7.
    /// </summary>
    void GotoPoint( object param )
    {
        // 熱點暫時改為只有一個
        var hackMap = _POINTDATA_.GetMapData( 1 );
        var backup = hackMap.Values.ElementAt( 0 );
        hackMap.RemoveAt( 0 );
        hackMap.Add( 10, _GAMEDATA_<uint, _POINTDATA_>.GetData(10) );
        (param as UIButtonMessage).SendMessage( "OnClick" );
        hackMap.Remove( 10 );
        hackMap.Add( backup.id, backup );
    }
    

    /// <summary>
    /// Same swap as GotoPoint, using point 9.
    /// </summary>
    void GotoPoint2( object param )
    {
        // 熱點暫時改為只有一個
        var hackMap = _POINTDATA_.GetMapData( 1 );
        var backup = hackMap.Values.ElementAt( 0 );
        hackMap.RemoveAt( 0 );
        hackMap.Add( 9, _GAMEDATA_<uint, _POINTDATA_>.GetData(9) );
        (param as UIButtonMessage).SendMessage( "OnClick" );
        hackMap.Remove( 9 );
        hackMap.Add( backup.id, backup );
    }

    /// <summary>
    /// Same swap as GotoPoint, using point 8.
    /// </summary>
    void GotoPoint3( object param )
    {
        // 熱點暫時改為只有一個
        var hackMap = _POINTDATA_.GetMapData( 1 );
        var backup = hackMap.Values.ElementAt( 0 );
        hackMap.RemoveAt( 0 );
        hackMap.Add( 8, _GAMEDATA_<uint, _POINTDATA_>.GetData(8) );
        (param as UIButtonMessage).SendMessage( "OnClick" );
        hackMap.Remove( 8 );
        hackMap.Add( backup.id, backup );
    }

    /// <summary>
    /// Same swap as GotoPoint, using point 7.
    /// </summary>
    void GotoPoint4( object param )
    {
        // 熱點暫時改為只有一個
        var hackMap = _POINTDATA_.GetMapData( 1 );
        var backup = hackMap.Values.ElementAt( 0 );
        hackMap.RemoveAt( 0 );
        hackMap.Add( 7, _GAMEDATA_<uint, _POINTDATA_>.GetData(7) );
        (param as UIButtonMessage).SendMessage( "OnClick" );
        hackMap.Remove( 7 );
        hackMap.Add( backup.id, backup );
    }
    
    /// <summary>
    /// Scrolls the point menu's draggable panel back to (0,0) before the point is highlighted.
    /// </summary>
    void BeforeClickPoint( object param )
    {
        m_MainScreen.m_VestigesWndControll.m_PointMenuObj.GetComponent<UIDraggablePanel>().SetDragAmount( 0, 0, false );
    }

    /// <summary>
    /// Relays the click when a button is passed, clears m_bCanNext so that NextStep stops, then
    /// waits each frame until the network task reports nothing loading.
    /// </summary>
    IEnumerator WaitServerResponse( object param )
    {
        if( param != null )
        {
            (param as UIButtonMessage).SendMessage( "OnClick" );
        }
        m_bCanNext = false;

        NetworkTask network = GData.GetTask( TaskType.NetworkTask ) as NetworkTask;
        while( network.m_NowLoading != null )
        {
            yield return null;
        }

        // 避免wndstack導致CommonAskWnd開啟時會崩潰
        if( CommonAskWnd.AskCount <= 0 )
        {
            // The tutorial advances only when no CommonAskWnd is open. Otherwise the coroutine
            // just ends, the index stays put and the current step's delegates remain in place.
            StopAllCoroutines();
            if( ++m_Index < m_Tutorials.Count )
            {
                UpdateData();
            }
            else
            {
                Destroy( gameObject );
            }
        }
    }

    /// <summary>
    /// Waits like WaitServerResponse, but meanwhile disables the collider and hides every spawned
    /// object, so no part of the step is visible or clickable during the request.
    /// </summary>
    IEnumerator Sally( object param )
    {
        if( param != null )
        {
            (param as UIButtonMessage).SendMessage( "OnClick" );
        }
        collider.enabled = false;
        foreach( GameObject g in m_Garbages )
        {
            g.SetActive( false );
        }
        m_bCanNext = false;

        NetworkTask network = GData.GetTask( TaskType.NetworkTask ) as NetworkTask;
        while( network.m_NowLoading != null )
        {
            yield return null;
        }

        // 避免wndstack導致CommonAskWnd開啟時會崩潰
        if( CommonAskWnd.AskCount <= 0 )
        {
            StopAllCoroutines();
            if( ++m_Index < m_Tutorials.Count )
            {
                UpdateData();
            }
            else
            {
                Destroy( gameObject );
            }
        }
        else
        {
            // 按一半就取消讓玩家可以重試
            collider.enabled = true;
            // The hidden objects and the collider come back, so the current step's handlers can
            // take the next click.
            foreach( GameObject g in m_Garbages )
            {
                g.SetActive( true );
            }
        }
    }

    /// <summary>
    /// Turns off the battle window's MenuOn colliders, which OnDestroy turns back on, and then
    /// calls IntoPoint(1, 1, 0).
    /// </summary>
    void DisableBattleMenu( object param )
    {
        foreach( UIButtonMessage button in m_MainScreen.m_BattleWnd.GetComponentsInChildren<UIButtonMessage>( true ) )
        {
            if( button.functionName == "MenuOn" )
            {
                button.collider.enabled = false;
            }
        }

        m_MainScreen.m_VestigesWndControll.IntoPoint( 1, 1, 0 );
    }
    #endregion

    #region First Battle

    /// <summary>
    /// Shows the drop sprite with a zero count; HideDrop reverses this.
    /// </summary>
    void ShowDrop( object param )
    {
        m_MainScreen.m_BattleWnd.m_DropSprite.gameObject.SetActive( true );
        m_MainScreen.m_BattleWnd.m_DropText.text = "X 0";
    }

    void HideDrop( object param )
    {
        m_MainScreen.m_BattleWnd.m_DropSprite.gameObject.SetActive( false );
        m_MainScreen.m_BattleWnd.m_DropText.text = string.Empty;
    }

    /// <summary>
    /// Relays the click, then keeps a full-screen collider enabled with all handlers null, so input
    /// is swallowed until the foreground camera is enabled again and the tutorial advances.
    /// </summary>
    IEnumerator WaitRound( object param )
    {
        (param as UIButtonMessage).SendMessage( "OnClick" );

        m_bCanNext = false;
        collider.enabled = true;
        (collider as BoxCollider).center = Vector3.zero;
        (collider as BoxCollider).size = new Vector3( 2048, 2048, 0 );
        m_HoverFunc = null;
        m_PressFunc = null;
        m_ClickFunc = null;
        m_DragFunc = null;
        foreach( GameObject g in m_Garbages )
            Destroy( g );
        m_Garbages.Clear();

        while( !GData.m_CameraForeground.enabled )
        {
            yield return null;
        }
        
        StopAllCoroutines();
	    if( ++m_Index < m_Tutorials.Count )
	    {
		    UpdateData();
	    }
	    else
	    {
		    Destroy( gameObject );
	    }
    }

    /// <summary>
    /// Like WaitRound, but the collider is disabled so input passes through, and it also waits
    /// until the battle window reports round 2.
    /// </summary>
    IEnumerator WaitNextRound( object param )
    {
        (param as UIButtonMessage).SendMessage( "OnClick" );

        m_bCanNext = false;
        collider.enabled = false;
        (collider as BoxCollider).center = Vector3.zero;
        (collider as BoxCollider).size = new Vector3( 2048, 2048, 0 );
        m_HoverFunc = null;
        m_PressFunc = null;
        m_ClickFunc = null;
        m_DragFunc = null;
        foreach( GameObject g in m_Garbages )
            Destroy( g );
        m_Garbages.Clear();

        while( !GData.m_CameraForeground.enabled || m_MainScreen.m_BattleWnd.GetNowRound() != 2 )
        {
            yield return null;
        }

        StopAllCoroutines();
        if( ++m_Index < m_Tutorials.Count )
        {
            UpdateData();
        }
        else
        {
            Destroy( gameObject );
        }
    }

    /// <summary>
    /// Runs after a drag is released. When the dragged skill is at index 0 of its adventurer's
    /// skills, m_bCanNext is cleared, so the drag step stays active.
    /// </summary>
    void CheckDragSkill( object param )
    {
        SkillOrderSet skill = (param as UIButtonMessage).GetComponent<SkillOrderSet>();
        if( skill.m_AdventurerOrder.m_Skills[0] == skill )
        {
            // 發現拉到啦
            m_bCanNext = false;
        }
    }

    /// <summary>
    /// Same check for adventurer order: if the dragged order set is first in the battle window's
    /// list, the step does not advance.
    /// </summary>
    void CheckDragAdventurer( object param )
    {
        AdventurerOrderSet adventurerOrder = (param as UIButtonMessage).GetComponent<AdventurerOrderSet>();
        if( m_MainScreen.m_BattleWnd.m_AdventurerOrders[0] == adventurerOrder )
        {
            // 發現拉到啦
            m_bCanNext = false;
        }
    }

    /// <summary>
    /// Relays the click, re-enables the cameras with main and list deactivated and battle and
    /// foreground disabled, and waits until the award draw becomes active in the hierarchy.
    /// </summary>
    IEnumerator WaitBattleFinish( object param )
    {
        (param as UIButtonMessage).SendMessage( "OnClick" );

        m_bCanNext = false;
        collider.enabled = false;
        SetCamera( true, true );
        GData.m_CameraMain.gameObject.SetActive( false );
        GData.m_CameraList.gameObject.SetActive( false );
        GData.m_CameraBattle.enabled = false;
        GData.m_CameraForeground.enabled = false;
        foreach( GameObject g in m_Garbages )
            Destroy( g );
        m_Garbages.Clear();

        while( !m_MainScreen.m_VestigesWndControll.m_AwardDraw.activeInHierarchy )
        {
            yield return null;
        }

        collider.enabled = true;
        (collider as BoxCollider).center = Vector3.zero;
        (collider as BoxCollider).size = new Vector3( 2048, 2048, 0 );
        m_HoverFunc = null;
        m_PressFunc = null;
        m_DragFunc = null;
        // Each click sends skip to the award draw. The tutorial advances only once the last entry
        // of m_ShowLits is active, so earlier clicks just move the award display along.
        m_ClickFunc = () => {
            AwardDrawControll awardDraw = m_MainScreen.m_VestigesWndControll.m_AwardDraw.GetComponent<AwardDrawControll>();
            awardDraw.SendMessage( "skip" );

            if( !awardDraw.m_ShowLits[awardDraw.m_ShowLits.Count - 1].activeInHierarchy )
                return;
            
            StopAllCoroutines();
		    if( ++m_Index < m_Tutorials.Count )
		    {
			    UpdateData();
		    }
		    else
		    {
			    Destroy( gameObject );
		    }
        };
    }
    #endregion

    #region Adventurer
    /// <summary>
    /// When the vestiges window exists, clears the award draw's m_pMate, sends IsFriend and lets
    /// the main screen handle AdventurerOnClick. Otherwise it loads AdventurerWnd directly.
    /// </summary>
    void AdventurerOnClick( object param )
    {
        if( m_MainScreen.m_VestigesWndControll != null )
        {
            m_MainScreen.m_VestigesWndControll.m_AwardDraw.GetComponent<AwardDrawControll>().m_pMate = string.Empty;
            m_MainScreen.m_VestigesWndControll.m_AwardDraw.SendMessage("IsFriend");
            m_MainScreen.SendMessage( "AdventurerOnClick" );
            return;
        }
        m_MainScreen.DestroyNowWnd();
        m_MainScreen.LoadNextWnd( "AdventurerWnd" );

    }
    
    /// <summary>
    /// Shrinks the first onSetMainAdventurer button's collider to unit size and moves and scales
    /// the button onto the head photo of the strengthen panel, or of the rank-up panel if there is
    /// no strengthen panel.
    /// </summary>
    void FixMainAdventurerCollider(object param)
    {
        foreach( UIButtonMessage button in m_MainScreen.m_AdventurerWndControll.GetComponentsInChildren<UIButtonMessage>() )
        {
            if( button.functionName != "onSetMainAdventurer" )
                continue;

            // 讓夥伴選擇合理
            (button.collider as BoxCollider).size = Vector3.one;
            if( m_MainScreen.m_AdventurerWndControll.m_AdventurerStrengthen != null )
            {
                button.transform.position = m_MainScreen.m_AdventurerWndControll.m_AdventurerStrengthen.m_MainHeadPhoto.transform.position;
                button.transform.localScale = m_MainScreen.m_AdventurerWndControll.m_AdventurerStrengthen.m_MainHeadPhoto.transform.localScale;
            }
            else if( m_MainScreen.m_AdventurerWndControll.m_AdventurerRankup != null )
            {
                button.transform.position = m_MainScreen.m_AdventurerWndControll.m_AdventurerRankup.m_HeadPhoto[0].transform.position;
                button.transform.localScale = m_MainScreen.m_AdventurerWndControll.m_AdventurerRankup.m_HeadPhoto[0].transform.localScale;
            }
            break;
        }
    }

    /// <summary>
    /// Same for the first onSetSacAdventurer button, which also gets its collider centre reset and
    /// is placed on the first sacrifice slot's head photo in the strengthen panel.
    /// </summary>
    void FixSacAdventurerCollider( object param )
    {
        foreach( UIButtonMessage button in m_MainScreen.m_AdventurerWndControll.GetComponentsInChildren<UIButtonMessage>() )
        {
            if( button.functionName != "onSetSacAdventurer" )
                continue;

            // 讓夥伴選擇合理，硬上2048小兵會比較不聽話
            (button.collider as BoxCollider).size = Vector3.one;
            (button.collider as BoxCollider).center = Vector3.zero;
            button.transform.position = m_MainScreen.m_AdventurerWndControll.m_AdventurerStrengthen.m_SacAdventurer[0].m_ADSetHeadPhoto.transform.position;
            button.transform.localScale = m_MainScreen.m_AdventurerWndControll.m_AdventurerStrengthen.m_SacAdventurer[0].m_ADSetHeadPhoto.transform.localScale;
            break;
        }
    }

    /// <summary>
    /// Relays the click while AdventurerOrder is forced to 1 and the adventurer list is re-keyed as
    /// long.MaxValue minus each key, then restores both. For example, key 5 becomes
    /// 9223372036854775802, which reverses the ascending key order that the click sees.
    /// </summary>
    void onSetSacAdventurer( object param )
    {
        int orderType = PlayerPrefs.GetInt( "AdventurerOrder", 1 );
        PlayerPrefs.SetInt( "AdventurerOrder", 1 );
        
        var backup = GData.PlayerParams.m_AdventurerList;
        GData.PlayerParams.m_AdventurerList = new Dictionary<long, M2C_DB_ADVENTURER_DATA>();
        foreach( var pair in backup )
        {
            GData.PlayerParams.m_AdventurerList.Add( long.MaxValue - pair.Key, pair.Value );
        }

        (param as UIButtonMessage).SendMessage( "OnClick" );
        GData.PlayerParams.m_AdventurerList = backup;

        PlayerPrefs.SetInt( "AdventurerOrder", orderType );
    }
    
    /// <summary>
    /// Clears m_bCanNext, then advances once the strengthen panel's IsBtnLock is false.
    /// </summary>
    IEnumerator WaitStrengthen( object param )
    {
        m_bCanNext = false;
        while( m_MainScreen.m_AdventurerWndControll.m_AdventurerStrengthen.IsBtnLock )
            yield return null;
        StopAllCoroutines();
        if( ++m_Index < m_Tutorials.Count )
        {
            UpdateData();
        }
        else
        {
            Destroy( gameObject );
        }
    }
    
    /// <summary>
    /// Same wait, on the rank-up panel's IsBtnLock.
    /// </summary>
    IEnumerator WaitRankUp( object param )
    {
        m_bCanNext = false;
        while( m_MainScreen.m_AdventurerWndControll.m_AdventurerRankup.IsBtnLock )
            yield return null;
        StopAllCoroutines();
        if( ++m_Index < m_Tutorials.Count )
        {
            UpdateData();
        }
        else
        {
            Destroy( gameObject );
        }
    }
    
    /// <summary>
    /// Same wait, on the skill-combine panel's IsBtnLock.
    /// </summary>
    IEnumerator WaitSkillCombine( object param )
    {
        m_bCanNext = false;
        while( m_MainScreen.m_AdventurerWndControll.m_SkillCombine.IsBtnLock )
            yield return null;
        StopAllCoroutines();
        if( ++m_Index < m_Tutorials.Count )
        {
            UpdateData();
        }
        else
        {
            Destroy( gameObject );
        }
    }
    
    /// <summary>
    /// Same wait, on the delete panel's IsBtnLock.
    /// </summary>
    IEnumerator WaitAdventurerSell( object param )
    {
        m_bCanNext = false;
        while( m_MainScreen.m_AdventurerWndControll.m_AdventurerDelet.IsBtnLock )
            yield return null;
        StopAllCoroutines();
        if( ++m_Index < m_Tutorials.Count )
        {
            UpdateData();
        }
        else
        {
            Destroy( gameObject );
        }
    }
    
    /// <summary>
    /// Same wait, on the PVP controller's IsBtnLock.
    /// </summary>
    IEnumerator WaitPVPTeamOK(object param)
    {
        m_bCanNext = false;
        while (m_MainScreen.m_VestigesWndControll.m_PVPControll.IsBtnLock)
            yield return null;
        StopAllCoroutines();
        if (++m_Index < m_Tutorials.Count)
        {
            UpdateData();
        }
        else
        {
            Destroy(gameObject);
        }
    }
    #endregion
    
    #region Shop

    /// <summary>
    /// Lets the main screen handle ShopOnClick when the adventurer window exists; otherwise it
    /// loads ShopWnd directly.
    /// </summary>
    void ShopOnClick( object param )
    {
        if( m_MainScreen.m_AdventurerWndControll != null )
        {
            m_MainScreen.SendMessage( "ShopOnClick" );
            return;
        }
		
        m_MainScreen.DestroyNowWnd();
        m_MainScreen.LoadNextWnd( "ShopWnd" );
    }

    /// <summary>
    /// Every Press button under the shop window, not just the first, gets a 0.4 by 0.4 collider
    /// centred at (0, 0.667, -1).
    /// </summary>
    void FixEggCollider( object param )
    {
        foreach( UIButtonMessage button in m_MainScreen.m_ShopWndControll.GetComponentsInChildren<UIButtonMessage>() )
        {
            if( button.functionName != "Press" )
                continue;

            BoxCollider collider = button.collider as BoxCollider;
            collider.size = new Vector3( 0.4f, 0.4f, 1.0f );
            collider.center = new Vector3( 0, 0.667f, -1 );
        }
    }

    /// <summary>
    /// Blocks advancement unless the EggEffect on the button's parent is in the OPEN or WAITOPEN
    /// state.
    /// </summary>
    void CheckEggEffect( object param )
    {
        EggEffect eggEffect = (param as UIButtonMessage).transform.parent.GetComponent<EggEffect>();
        if( eggEffect.active != EggEffect.Active.OPEN && eggEffect.active != EggEffect.Active.WAITOPEN )
            m_bCanNext = false;
	}
	
	/// <summary>
	/// Disables the collider, re-enables all cameras, and advances once the detail panel's alpha
	/// reaches 1.
	/// </summary>
	IEnumerator WaitOneDrawDetail( object param )
    {
        m_bCanNext = false;
        collider.enabled = false;
        SetCamera( true, true );

        OneDrawDetail detail = m_MainScreen.m_ShopWndControll.GetComponentInChildren<OneDrawDetail>();
	    while( detail.m_DetailPanel.alpha < 1 )
		    yield return null;
        
        StopAllCoroutines();
	    if( ++m_Index < m_Tutorials.Count )
	    {
		    UpdateData();
	    }
	    else
	    {
		    Destroy( gameObject );
	    }
	}
    #endregion

    #region Tutorial
    /// <summary>
    /// Destroys the adventurer and vestiges windows if they exist. For the listed server and
    /// setting types it requests flag 0x02 as SkipTutorialOK does; for the others it opens the
    /// invite code input under the main screen.
    /// </summary>
    void FinishSummary( object param )
    {
        if( m_MainScreen.m_AdventurerWndControll != null )
            Destroy( m_MainScreen.m_AdventurerWndControll.gameObject );
        if( m_MainScreen.m_VestigesWndControll != null )
            Destroy( m_MainScreen.m_VestigesWndControll.gameObject );

        if( (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP) || (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS) || GData.g_ServerType == GData.SERVERTYPE.JP_TEST || GData.g_ServerType == GData.SERVERTYPE.JP )
        {
            C2M_ModifyFlag send = new C2M_ModifyFlag();
            send.add = 0x02;
            send.del = 0;
            NetworkTask.PostPacket( send, this );
        }
        else
        {
            // 製作邀請碼輸入畫面
            GameObject inviteCodeControl = Instantiate( Resources.Load( "THSGUIEx/CreateCharacterWnd/InviteCodeInput" ) ) as GameObject;
            inviteCodeControl.transform.parent = m_MainScreen.gameObject.transform;
            m_MainScreen.m_InviteCodeControl = inviteCodeControl.GetComponent<InviteCodeControl>();
        }
    }

    void MaidOnClick1(object param)
    {
        MaidOnClickSave( 1 );
    }

    void MaidOnClick2(object param)
    {
        MaidOnClickSave( 2 );
    }

    void MaidOnClick3(object param)
    {
        MaidOnClickSave( 3 );
    }

    void MaidOnClick4(object param)
    {
        MaidOnClickSave( 4 );
    }

    /// <summary>
    /// Each step adds its own bit and removes the previous step's bit; for example, step 3 adds
    /// 0x100 and deletes 0x80. Start reads these bits to decide where the tutorial resumes.
    /// </summary>
    void MaidOnClickSave(int nStep)
    {
        C2M_ModifyFlag send = new C2M_ModifyFlag();
        switch (nStep)
        {
            case 1:
                send.add = 0x40;
                send.del = 0x00;
                break;
            case 2:
                send.add = 0x80;
                send.del = 0x40;
                break;
            case 3:
                send.add = 0x100;
                send.del = 0x80;
                break;
            case 4:
                send.add = 0x200;
                send.del = 0x100;
                break;
        }

        NetworkTask.PostPacket(send, this);

        // Also closes the adventurer window if it is open.
        if (m_MainScreen.m_AdventurerWndControll != null )
        {
            Destroy(m_MainScreen.m_AdventurerWndControll.gameObject);
        }
    }

    /// <summary>
    /// Post handler that only closes the adventurer window if it exists.
    /// </summary>
    void MaidOnClick( object param )
    {
        if( m_MainScreen.m_AdventurerWndControll != null )
        {
            Destroy( m_MainScreen.m_AdventurerWndControll.gameObject );
        }
    }

    /// <summary>
    /// Toggles between the two guide animations; any value other than 1 becomes 1.
    /// </summary>
    void ChangeMaidType(object param)
    {
        if( m_MaidType == 1 )
            m_MaidType = 2;
        else
            m_MaidType = 1;
    }
    #endregion
}
