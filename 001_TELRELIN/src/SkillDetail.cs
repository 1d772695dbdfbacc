/*
 * Fills a skill tooltip with a header, colour and range lines and up to three effect lines, then
 * sizes its background to the line count.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using TELRELIN.GameData;

public class SkillDetail : MonoBehaviour
{
    public UILabel m_Content;
    public UISprite m_Background;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void SetData(_MAGICDATA_ MagicData)
    {
        // At level 0 only the first character of text 2001 precedes the name; otherwise text 2001
        // is a format that takes name and level.
        string pShowData = MagicData.cLevel == 0 ?
            _GAMEDATA_<uint, _STRINGDATA_>.GetData(2001).pString.Substring(0, 1) + MagicData.pName + "\n"
            : string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2001).pString, MagicData.pName, MagicData.cLevel) + "\n";
        pShowData += string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData( 2044u + MagicData.cColor).pString) + "\n"
            + string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2043).pString, _MAGICDATA_.GetRangeString( MagicData.cRange)) + "\n";
        for (int cIndex = 0; cIndex < 3; cIndex++)
        {
            // A zero rule adds no line.
            if (MagicData.cRule[cIndex] != 0)
            {
                pShowData += _MAGICDATA_.GetDetailString(MagicData.cRule[cIndex], MagicData.nParam[cIndex], MagicData.nRound[cIndex], MagicData.nProb[cIndex], MagicData.Attr) + "\n";
            }
        }
        m_Content.text = pShowData;
        MatchCollection Matches = null;

        Regex r = new Regex("\n");
        Matches = r.Matches(pShowData);
        // Each newline adds 35 to the height: header, colour, range and two effects give 5 × 35 +
        // 60 = 235.
        m_Background.transform.localScale = new Vector3(594, Matches.Count * 35 + 60, 1);
    }
}
