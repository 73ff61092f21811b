/*
 * Empty component base; PlayerOrAISetup enables or disables every subclass together.
 */
using UnityEngine;

public class AI : MonoBehaviour
{

}
