using UnityEngine;

/// <summary>
/// Marks the rock that a volcano Custom_Trigger shows and puts back.
/// </summary>
public class Volcano_Rock : MonoBehaviour
{
}
