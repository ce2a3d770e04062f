using UnityEngine;

/// <summary>
/// The menu's Unity Ads object; the menu keeps a reference to it and calls none of its members.
/// </summary>
public class Unity_Ads_Manager : MonoBehaviour
{
}
