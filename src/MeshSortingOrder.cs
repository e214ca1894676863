using UnityEngine;

[ExecuteInEditMode]
public class MeshSortingOrder : MonoBehaviour
{
    private MeshRenderer myMeshRenderer;
    public string SortingLayerName;
    public int SortingOrder;


    // Use this for initialization
    void Start()
    {
        myMeshRenderer = this.gameObject.GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        myMeshRenderer.sortingLayerName = SortingLayerName;
        myMeshRenderer.sortingOrder = SortingOrder;
    }
}
