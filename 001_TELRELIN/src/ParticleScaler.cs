using UnityEngine;

// The effects' scaler component: added to particle effects; no members of it are used.
public class ParticleScaler : MonoBehaviour
{
}
