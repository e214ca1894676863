/*
 * Gives blocks below local y 0 a decal for each chapter. The scene's Chapter property picks a
 * texture and tint, and a MaterialPropertyBlock applies them with random scale, offset and
 * rotation without changing the shared material.
 */
using UnityEngine;

public class StaticBlockLoader : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Zenrovan.SceneUtility.SceneControls sceneControls;
    public Texture[] bottomDecalTextures;
    public Color[] bottomDecalTint;

    private void Awake()
    {
        Texture bottomDecalTexture = null;
        // Blocks above 0 stop here; a block at exactly 0 goes on but keeps a null texture, so only
        // blocks below 0 get a decal.
        if (transform.localPosition.y > 0)
        {
            return;
        }

        int chapter = sceneControls.GetSceneProperty<int>(sceneControls.CurrentScene, "Chapter");
        if (bottomDecalTextures.Length > chapter)
        {
            if (transform.localPosition.y < 0)
            {
                bottomDecalTexture = bottomDecalTextures[chapter];
            }
        }

        if (bottomDecalTexture != null)
        {
            MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();

            // Scale is 0.5 to 1 on both axes, the offset is random in 0 to 1, and an angle of 0 to
            // pi reaches the shader as sine and cosine.
            float xyScale = Random.Range(0.5f, 1f);
            float rand = Random.Range(0, Mathf.PI);
            materialPropertyBlock.SetTexture("_DecalTex", bottomDecalTexture);
            materialPropertyBlock.SetVector("_DecalOffset",
                new Vector4(xyScale, xyScale, Random.Range(0, 1f), Random.Range(0, 1f)));
            materialPropertyBlock.SetFloat("_DecalRotationSin", Mathf.Sin(rand));
            materialPropertyBlock.SetFloat("_DecalRotationCos", Mathf.Cos(rand));
            materialPropertyBlock.SetTexture("_MainTex", spriteRenderer.sprite.texture);
            // bottomDecalTint needs an entry for every chapter that has a texture, since the same
            // index is used.
            materialPropertyBlock.SetColor("_DecalColor", bottomDecalTint[chapter]);

            spriteRenderer.SetPropertyBlock(materialPropertyBlock);
        }
    }
}
