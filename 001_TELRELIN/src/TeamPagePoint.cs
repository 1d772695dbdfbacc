using UnityEngine;

public class TeamPagePoint : MonoBehaviour
{
    public int m_nPage;
    public AdventurerOrganize m_AdventurerOrganize;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Passes this button's page number to the organizer and does nothing if none is assigned.
    /// </summary>
    void OnClick()
    {
        if (m_AdventurerOrganize != null)
        {
            m_AdventurerOrganize.OrgPageBtnClick( m_nPage);
        }
    }
}
