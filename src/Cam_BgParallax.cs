using UnityEngine;

public class Cam_BgParallax : MonoBehaviour
{
    public Transform[] backgrounds; //Arrays of all backgrounds & foregrounds to be parralaxed
    private float[] parallaxFactors; //Proportion of camera's movement to move the backgrounds by
    public float smoothing; //Amount of smoothing on the parallax

    private Vector3 previousCameraPosition;

    void Start()
    {
        previousCameraPosition = transform.position; //Store previous frame
        parallaxFactors = new float[backgrounds.Length];
        for (int i = 0; i < parallaxFactors.Length; i++) //Assigning parallax corresponding to z position
        {
            // The factor equals the layer's z. A layer at z 0 stays put, larger z moves it
            // further, and the sign of z sets the direction.
            parallaxFactors[i] = backgrounds[i].position.z;
        }
    }

    private void LateUpdate() //So that we move after movement of camera
    {
        for(int i=0; i < backgrounds.Length; i++) //For loop to iterate thru backgrounds
        {
            // Example: the camera moves +1 in x, z is 2 and smoothing is 4. That gives parallax.x
            // = -0.5, so the layer moves +0.5 and trails the camera by half. smoothing must not be
            // 0.
            Vector3 parallax = (previousCameraPosition - transform.position) * (parallaxFactors[i] / smoothing); //how far we want each bg to move
            backgrounds[i].position = new Vector3(backgrounds[i].position.x - parallax.x, backgrounds[i].position.y - parallax.y, backgrounds[i].position.z);
        }

        // This is stored after every layer has moved, so each frame applies only that frame's
        // camera movement.
        previousCameraPosition = transform.position;
    }
}
