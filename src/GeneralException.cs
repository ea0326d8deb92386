/*
 * Plain Exception subtype that adds no members and offers only the empty and message constructors.
 */
using UnityEngine;
using System;

public class GeneralException : Exception
{
	public GeneralException() : base() { }
	public GeneralException(string message) : base(message) { }
}
