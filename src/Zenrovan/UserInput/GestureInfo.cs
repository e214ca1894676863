/*
 * Data holder for a named gesture: whether it is being monitored, a map of extra values keyed by
 * int, and the touches taking part.
 */
using Zenrovan.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace Zenrovan.UserInput
{
	public class GestureInfo
	{
		public string name { get; set; }
		public bool monitoring;
		public Dictionary< int, object > information = new Dictionary< int, object >();

		public List< TouchInfo > touches = new List< TouchInfo >();

		public GestureInfo( string name )
		{
			this.name = name;
		}

		public void Set( params TouchInfo[] touches )
		{
			// Copies the array into a new list, which replaces the old list rather than adding to
			// it.
			this.touches = new List< TouchInfo >( touches );
		}
	}
}
