/*
 * Floating damage number. Run sets the text, places it one unit above the given point, turns it
 * away from the main camera and makes it opaque. Update then raises it one unit per second and
 * fades the alpha linearly to zero over fadeTime. After that, IsRun reports false.
 */
using System;
using Battle;
using UnityEngine;

public class ScoreTextScript : MonoBehaviour
{
    /// <summary>
    /// Both colors start fully transparent; Run sets alpha to 1, so defaultColor chooses blue over
    /// black.
    /// </summary>
    private readonly Color color1 = new Color(0, 0, 1, 0);
    private readonly Color color2 = new Color(0, 0, 0, 0);
    public float fadeTime = 1;
    private float startTime;

    private Color currentColor;
    private TextMesh textMesh;
    private bool isRun;
    private static Vector3 vectorUp;
    private static Vector3 positionCamera;

    void Awake()
    {
        textMesh = GetComponent<TextMesh>();
        currentColor = color1;
        textMesh.color = currentColor;

        // These static values are set once, by the first instance, so the stored camera position
        // is not refreshed if the camera moves later.
        if (vectorUp.Equals(Vector3.zero))
        {
            vectorUp = Vector3.up;
            positionCamera = Camera.main.transform.position;
        }

    }

    public bool IsRun()
    {
        return isRun;
    }

    public void Run(int damage, Vector3 position, bool defaultColor = true)
    {
        textMesh.text = HashDamage.GetInstance().GetDamageString(damage);
        transform.position = position + vectorUp;
        currentColor = defaultColor ? color1 : color2;
        currentColor.a = 1f;
        textMesh.color = currentColor;
        startTime = Time.time;
        // The forward axis points away from the camera, the orientation in which a TextMesh reads
        // unmirrored.
        transform.rotation = Quaternion.LookRotation(
            transform.position - positionCamera,
            vectorUp
        );
        isRun = true;
    }

    void Update()
    {

        if (isRun)
        {
            transform.Translate(0, Time.deltaTime * 1, 0);

            // this will fade the text over a set time (fadeTime)
            var a = (1 - (Time.time - startTime) / fadeTime);
            // With fadeTime 1 and 0.25 s elapsed, alpha is 0.75; once alpha reaches 0 or less,
            // isRun turns false.
            currentColor.a = a;
            textMesh.color = currentColor;
            isRun = a > 0;
        }

    }
}
