/*
 * A MonoBehaviour whose Start and Update run no code.
 */
using UnityEngine;

public class SlideScopeH3 : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
