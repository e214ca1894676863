/*
 * Runs in edit mode as well. Before each render it replaces every shared-material slot holding
 * materialToReplace with meterialIWantToUse and writes the array back.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChangeSpineMaterial : MonoBehaviour
{
    public Material materialToReplace;
    public Material meterialIWantToUse;
	public MeshRenderer meshRenderer;

    void OnWillRenderObject()
    {
        Material[] mats = this.meshRenderer.sharedMaterials;

        for (int i = 0; i < mats.Length; i++)
        {
            if (mats[i] == this.materialToReplace)//if it's the material you're looking for then
            {
                mats[i] = this.meterialIWantToUse;//replace
            }
        }

        this.meshRenderer.sharedMaterials = mats;
    }
}
