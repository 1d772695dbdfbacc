/*
 * Input states that TouchBack and DialogInner branch on.
 */
using UnityEngine;

public partial class BattleWnd
{
    public enum Scene
    {
        MAIN,
        MENU,
        STORY
    }
}
