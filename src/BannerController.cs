/*
 * Pops the object in each time it is enabled: scale starts at zero and grows in x and y by 4 per
 * second, reaching 1 after about 0.25 seconds.
 */
using UnityEngine;

public class BannerController : MonoBehaviour {

    Vector3 scale;
    bool bannerIsNotShowwing;
    
    void OnEnable()
    {
        scale = Vector3.zero;
        transform.localScale = scale;
        bannerIsNotShowwing = true;
    }

    // Update is called once per frame
    void Update () {
        if (scale.x < 1)
        {
            scale.x += Time.deltaTime * 4;
            scale.y = scale.x;

            if (scale.x > 1)
                scale.x = scale.y = 1;

            transform.localScale = scale;
        }
    }
}
