using UnityEngine;
using UnityEngine.UI;

public class Debugging_Helper : MonoBehaviour
{
    public GameObject other;
    public GameObject text_image;
    public GameObject heart;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Recomputed every frame, so the readout follows the AR camera, the dissection table and
        // the heart as tracking moves them.
        float dis = Vector3.Distance(other.transform.position, transform.position);
        text_image.GetComponent<Text>().text = "Distanz: " + dis.ToString()+"\n ARCamera: "+transform.position.ToString()+"\n DisectionTable: "+other.transform.position.ToString() +"\n Heart: "+heart.transform.position.ToString();
    }
}
