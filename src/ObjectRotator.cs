using UnityEngine;

public class ObjectRotator : MonoBehaviour {

    public float RotarSpeed;
    float rotateDegree;
    Vector3 OriginalRotate;
    
	// Use this for initialization
	void Start () {
        OriginalRotate = transform.localEulerAngles;
    }

    // Update is called once per frame
    void Update()
    {

        rotateDegree += RotarSpeed * Time.deltaTime; 

        // Keeps the angle bounded during long play; only Y spins, while X and Z stay as at start.
        rotateDegree = rotateDegree % 360;

        transform.localRotation = Quaternion.Euler(OriginalRotate.x, rotateDegree, OriginalRotate.z);
    }
}
