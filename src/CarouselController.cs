using UnityEngine;


public class CarouselController : MonoBehaviour
{
    [SerializeField]
    private Transform[] carousels;
    [SerializeField]
    private Vector3[] shifts;


    // FixedUpdate runs at a fixed rate, so the turn speed does not depend on the frame rate
    void FixedUpdate()
    {
        // Shifts pairs with carousels by index, so it needs as many entries.
        for(int i = 0; i < carousels.Length; i++)
        {
            carousels[i].Rotate(shifts[i]);
        }
    }
}
