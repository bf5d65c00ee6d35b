/*
 * Declares a component with no members that imports the com.ntt.appc namespace.
 */
using UnityEngine;
using com.ntt.appc;

public class AppCManager : MonoBehaviour 
{
}
