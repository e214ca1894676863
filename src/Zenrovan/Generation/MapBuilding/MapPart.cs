/*
 * Serializable abstract base that stores a position and a rotation, and requires subclasses to
 * implement Destroy.
 */
using System;
using UnityEngine;

namespace Zenrovan.Generation.MapBuilding
{
    [Serializable]
    public abstract class MapPart
    {
	    public Vector3 position;
	    public Quaternion rotation;

        public abstract void Destroy();

	    public MapPart(Vector3 position, Quaternion rotation)
	    {
	        this.position = position;
	        this.rotation = rotation;
	    }
    }
}
