// Stand-in for BlurEffect, the Unity Pro Standard Assets image effect ("Image Effects/Blur"): a component with no members, since nothing is rendered here.
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
}
