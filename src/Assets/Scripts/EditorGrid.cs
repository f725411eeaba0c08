using UnityEngine;
/// <summary>
/// Runs in edit mode, so objects snap while being placed.
/// </summary>
[ExecuteInEditMode]
public class EditorGrid : MonoBehaviour
{
    float x, y, z;
    float cell_size = 1;
    // Start is called before the first frame update
    void Start()
    {
        cell_size = 0.47f;
        x = 0;
        y = 0;
        z = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Snaps to the nearest multiple of 0.47; x = 1.0 becomes 0.94.
        x = Mathf.Round(transform.position.x / cell_size) * cell_size;
        y = Mathf.Round(transform.position.y / cell_size) * cell_size;
        z = transform.position.z;

        transform.position = new Vector3(x, y, z);
    }
}
