/*
 * Throws a generic exception on every call to ManualException, for testing error handling.
 */
using System;
using UnityEngine;

public class ThrowException : MonoBehaviour
{
	public void ManualException()
	{
	     throw new Exception("Throw manual exception for testing.");   
	}
}
