/*
 * Holds one inspector flag, IsTest, which is false by default.
 */
using UnityEngine;

public class Flag : MonoBehaviour
{
	public bool IsTest = false;
}
