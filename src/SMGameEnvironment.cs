/*
 * Empty class with only a parameterless constructor.
 */
using UnityEngine;

public class SMGameEnvironment
{
	public SMGameEnvironment ()
	{
	}
}
