using UnityEngine;

/// <summary>
/// The town upgrade effect: a particle with a label, kept in DataManager's pool.
/// </summary>
public class ParticleLabelScript : MonoBehaviour
{
}
