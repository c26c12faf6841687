/*
 * Grass patch: while the player is inside its trigger it shows caoDiMaterial and calls Hid on the
 * player's BaseBody. On exit it restores the material cached in Start and calls Show.
 */
using UnityEngine;

public class CaoDi:Base
{
    public Material caoDiMaterial;
    private Material selfMaterial;
    private void Start()
    {
        // Caches the renderer's starting material so OnTriggerExit can put it back.
        selfMaterial = GetComponent<MeshRenderer>().material;
    }
    


    private void OnTriggerEnter(Collider other)
    {
        string tag = other.tag;
        switch (tag)
        {
            case TankTag.PLAYER:
                GetComponent<MeshRenderer>().material = caoDiMaterial;
                other.transform.GetComponent<BaseBody>().Hid();
                break;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        string tag = other.tag;
        switch (tag)
        {
            case TankTag.PLAYER:
                GetComponent<MeshRenderer>().material = selfMaterial;
                other.transform.GetComponent<BaseBody>().Show();
                break;
        }
    }
}
