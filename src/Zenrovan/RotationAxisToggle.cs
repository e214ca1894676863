/*
 * Serializable flags for four rotation components x, y, z and w, all false by default.
 */
using System;
using UnityEngine;

namespace Zenrovan
{
	[Serializable]
	public struct RotationAxisToggle
	{
		public bool x;
		public bool y;
		public bool z;
		public bool w;
	}
}
