using UnityEngine;

internal class SpriteSheet : MonoBehaviour
{
    public int num_images_on_u;
    public int num_images_on_v;
    public int fps;

    void Start()
    {
        initUV(num_images_on_u, num_images_on_v);
    }

    // Update is called once per frame
    void Update()
    {
        updateUV(num_images_on_u, num_images_on_v, fps);
    }

    void initUV(int _niu, int _niv)
    {
        // size of each image
        float size_u = 1f / _niu;
        float size_v = 1f / _niv;

        Material[] mat = GetComponent<MeshRenderer>().materials;
    }

    void updateUV(int _niu, int _niv, int _fps)
    {
        // num images
        int num_images = _niu * _niv;

        // current num of images
        float index = Time.time * _fps;

        // start from zero
        index = index % num_images;

        // column and line number
        int cn_u = (int)(index % _niu);
        int cn_v = (int)(index / _niu);

        float spacing_u = (float)cn_u / _niu;
        float spacing_v = 1.0f - (float)cn_v / _niv;


        Material[] mat = GetComponent<MeshRenderer>().materials;
        foreach (Material m in mat)
            m.SetTextureOffset("_MainTex", new Vector2(spacing_u, spacing_v));
    }
}
