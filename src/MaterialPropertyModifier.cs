using UnityEngine;

public class MaterialPropertyModifier : MonoBehaviour
{
    public Material material;
    public string propertyName;
    public float value;

    // Update is called once per frame
    void LateUpdate()
    {
        material.SetFloat(propertyName, value);
    }
}
