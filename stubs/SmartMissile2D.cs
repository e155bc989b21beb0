// Stand-in for the SmartMissile2D guided-missile asset: the two fields the game sets; it steers nothing here.
using UnityEngine;

public class SmartMissile2D : MonoBehaviour
{
	public float m_guidanceIntensity;
	public string TargetTag;
}
