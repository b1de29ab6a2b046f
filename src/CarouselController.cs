using UnityEngine;


public class CarouselController : MonoBehaviour
{
    [SerializeField]
    private Transform[] carousels;
    [SerializeField]
    private Vector3[] shifts;


    // Update is called once per frame
    void Update()
    {
        // Shifts pairs with carousels by index, so it needs as many entries.
        for(int i = 0; i < carousels.Length; i++)
        {
            carousels[i].Rotate(shifts[i]);
        }
    }
}
