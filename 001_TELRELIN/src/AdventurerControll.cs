/*
 * Shows one adventurer in battle: an HP bar whose horizontal scale is the health fraction, and a
 * sprite animation that Idle loops over frames named m_pPrefix plus "fight".
 */
using UnityEngine;

public class AdventurerControll : MonoBehaviour
{
    public const int DEFAULT_FPS = 9;

    public UISpriteAnimation m_Animation;
    public UISprite m_AdventurerType;
    public UISprite m_HP;
    public UISprite m_Shadow;

    public string m_pPrefix = string.Empty;

    private float m_fScale;

    public bool m_bBoss;

    // Use this for initialization
    void Awake()
    {
        // Full-health width; SetHP and GetHP scale against it, so SetHP(0.5f) halves the bar and
        // GetHP then returns 0.5.
        m_fScale = m_HP.transform.localScale.x;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetHP(float rate)
    {
        m_HP.transform.localScale = new Vector3(rate * m_fScale, m_HP.transform.localScale.y, m_HP.transform.localScale.z);
    }

    public float GetHP()
    {
        return m_HP.transform.localScale.x / m_fScale;
    }

    public void Idle()
    {
        m_Animation.namePrefix = m_pPrefix + "fight";
        m_Animation.loop = true;
        m_Animation.framesPerSecond = DEFAULT_FPS;
        m_Animation.enabled = true;
    }
}
