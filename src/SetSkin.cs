/*
 * Applies the skin material whose index is stored under "SelectPlayer", which is 0 when no
 * selection is saved. With isInMain set, it reapplies the material every frame so a choice made in
 * the shop shows at once.
 */
using UnityEngine;

public class SetSkin : MonoBehaviour
{
    public Renderer rendPlayer;
    public Material[] skins;
    public bool isInMain;
    void Start()
    {
        rendPlayer.sharedMaterial = skins[PlayerPrefs.GetInt("SelectPlayer")];
    }

    private void Update()
    {
        if (isInMain)
        {
            rendPlayer.sharedMaterial = skins[PlayerPrefs.GetInt("SelectPlayer")];
        }
    }
}
