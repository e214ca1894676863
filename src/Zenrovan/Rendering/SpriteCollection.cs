/*
 * Holds a set of sprites as an asset and hands out a random one, drawn either with Unity's random
 * generator or with a caller's System.Random, or sets one straight onto an object's
 * SpriteRenderer.
 */
namespace Zenrovan.Rendering
{
    using System;
    using UnityEngine;
    using Collections;

    public class SpriteCollection : ScriptableObject, IAssetCollection {

        [SerializeField, Tooltip("The sprites to apply")]
        private Sprite[] sprites;
        public int Count
        {
            get { return sprites.Length; }
        }

        public object GetRandom()
        {
            // The upper bound is exclusive, so indexes run from 0 to Count minus 1, and at least
            // one sprite is needed.
            return sprites[UnityEngine.Random.Range(0, sprites.Length)];
        }

        public object GetRandom(System.Random random)
        {
            return sprites[random.Next(0, sprites.Length)];
        }

        public void Apply(GameObject obj)
        {
            SpriteRenderer spr = obj.GetComponent<SpriteRenderer>();

            if (!spr)
            {
                Debug.Log(obj.name + " does not contain a sprite renderer yet is trying to apply a sprite");
                return;
            }

            spr.sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
        }
    }
}
