using UnityEngine;

/// <summary>
/// This behaviour has no logic yet; its methods are empty.
/// </summary>
public class SkillStrengthen : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
