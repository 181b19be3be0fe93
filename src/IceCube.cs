/*
 * Clickable ice block that counts down clicksToCrack clicks, showing a damage sprite and spawning
 * particles on each click. On the last click it shows the break model, shrinks its collider to a
 * 0.01 cube, raises CubeCracked and destroys itself four seconds later. Clicks after cracking are
 * ignored.
 */
using System;
using UnityEngine;

public class IceCube : MonoBehaviour
{
    public event CudeHandler CubeCracked;

    private int clicksLeft;

    public int clicksToCrack = 5;
    public PackedSprite[] cubes;
    public GameObject cubeModel;
    private bool alreadyCracked = false;
    public GameObject iceCubeParticles;

    public float crackAnimationSpeed = 1.3f;
   

    void Start()
    {
        clicksLeft = clicksToCrack;
        AppleCubeSprite();
        // Speeds up the break clip, then hides the model until Crack shows it.
        cubeModel.animation["break"].speed = crackAnimationSpeed;
        cubeModel.SetActiveRecursively(false);
    }

    private void ModelClicked()
    {
        if (alreadyCracked)
            return;

        clicksLeft--;       

        CreateIceCubeParticles();

        if (clicksLeft == 0)
            Crack();
        else
            AppleCubeSprite();
    }

    private void Crack()
    {
        alreadyCracked = true;

        // Index -1 matches no sprite, so all sprites are hidden.
        AppleCubeSprite(-1);
        cubeModel.SetActiveRecursively(true);

        this.GetComponentInChildren<BoxCollider>().size = new Vector3(0.01f, 0.01f, 0.01f);

        if (CubeCracked != null)
            CubeCracked();

        Destroy(this.gameObject, 4);
    }

    /// <summary>
    /// The sprite index grows as clicks are used. With 3 sprites, 5 clicks left gives -2, clamped
    /// to 0; 2 left gives 1; 1 left gives 2.
    /// </summary>
    private void AppleCubeSprite()
    {
        int index = cubes.Length - clicksLeft;
        index = Mathf.Clamp(index, 0, cubes.Length-1);
        AppleCubeSprite(index);
    }

    private void AppleCubeSprite(int index)
    {
        for (int i = 0; i < cubes.Length; i++)
            cubes[i].Hide(i != index);
    }

    private void CreateIceCubeParticles()
    {
        GameObject newParticles = (GameObject)Instantiate(iceCubeParticles);
        newParticles.transform.parent = this.transform;
        // Integer Random.Range excludes its upper bound, so the x and y offsets are -1 or 0, with
        // y then raised by 3.
        newParticles.transform.localPosition = new Vector3(UnityEngine.Random.Range(-1, 1), UnityEngine.Random.Range(-1, 1) + 3, -2);
    }

    public delegate void CudeHandler();
}
